/*
 * Static lookup point for the level's managers. Each property builds or finds its object on first
 * access and caches it in a static field, and some of them also call Init once. Scene components
 * are found with FindObjectOfType, while AudioController, PauseController, Options and
 * AndroidInputManager are built with new. ResetSingleTons drops the cached references so that the
 * next access looks them up and initialises them again, and RestartSingeltons calls Restart on the
 * cached ones. The component's own Update pumps the Android input manager each frame.
 */
using UnityEngine;

public class LevelSpawnController : MonoBehaviour 
{
	static private EnemyManager enemyManager= null;
	static private DropManager dropManager = null;
	static private LevelGlobalSettings globalManager= null;
	
	static private BulletManager bulletManager;
	static private NavigationScript navigation;
	static private AudioController audioController;
	static private AudioManager audioManager;
	static private PlayerInformation playerInformation;
	static private EZGuiContentLoader ezContentLoader = null;
	static private WaveController waveController = null;
	static private PauseController pauseController = null;
	static private Options options;
	
	static private AndroidInputManager androidInputManager = null;
	
	/// <summary>
	/// Options is not cleared here, so its instance and its earlier Init carry over.
	/// </summary>
	public static void ResetSingleTons()
	{
		enemyManager= null;
		dropManager = null;
		globalManager= null;
	
		bulletManager= null;
		navigation=null;
		audioController=null;
		audioManager=null;
		playerInformation=null;
		ezContentLoader = null;
		waveController = null;
		pauseController = null;
		androidInputManager = null;
	}
	
	/// <summary>
	/// Uses the fields directly rather than the properties, so every manager listed must already
	/// have been fetched; a call on a null field throws. The pause controller restarts first and
	/// the wave controller last.
	/// </summary>
	public static void RestartSingeltons()
	{
		pauseController.Restart();
		enemyManager.Restart();
		dropManager.Restart();
		globalManager.Restart();
	
		bulletManager.Restart();
		navigation.Restart();
		audioController.Restart();
		audioManager.Restart();
		playerInformation.Restart();
		
		waveController.Restart();
	}
	//------------------------------------------
	public static void Start()
	{
		// Called by LevelGlobalSettings once the loading screen finishes. It starts waves only if
		// WaveControllerInstance has already been read, and never looks the controller up itself.
		if(waveController != null)
			waveController.StartWaves();
	}
	
	public static EZGuiContentLoader EZContentLoader
	{
		get
		{
			if(ezContentLoader == null)
			{
				// FindObjectOfType returns only an active object. If none exists, this property
				// keeps returning null and repeats the search on every access.
				ezContentLoader = Object.FindObjectOfType(typeof(EZGuiContentLoader)) as EZGuiContentLoader;
			}
			return ezContentLoader;
		}
	}
	
	public static PlayerInformation PlayerInformationInstance
	{
		get
		{
			if(playerInformation == null)
			{
				playerInformation = Object.FindObjectOfType(typeof(PlayerInformation)) as PlayerInformation;
				// Init runs once, on the first lookup, so the scene must contain an active
				// PlayerInformation for it to be called on.
				playerInformation.Init();
			}
			
			return playerInformation;
		}
	}
	
	public static EnemyManager EnemyManagerInstance
	{
		get
		{
			if(enemyManager == null)
			{
				enemyManager = Object.FindObjectOfType(typeof(EnemyManager)) as EnemyManager;
				enemyManager.Init();
			}
			
			return enemyManager;
		}
	}
	
	public static AudioController AudioControllerInstance
	{
		get
		{
			if(audioController == null)
			{
				audioController = new AudioController();
				audioController.Init();
			}
			
			return audioController;
		}
	}
	
	public static AudioManager AudioManagerInstance
	{
		get
		{
			if(audioManager == null)
			{
				audioManager = Object.FindObjectOfType(typeof(AudioManager)) as AudioManager;
			}
			
			return audioManager;
		}
	}
	
	public static DropManager DropManagerInstance
	{
		get
		{
			if(dropManager == null)
			{
				dropManager = Object.FindObjectOfType(typeof(DropManager)) as DropManager;
			}
			
			return dropManager;
		}
	}
	
	public static LevelGlobalSettings GlobalLevelInstance
	{
		get
		{
			if(globalManager == null)
			{
				globalManager = Object.FindObjectOfType(typeof(LevelGlobalSettings)) as LevelGlobalSettings;
				// The first access also runs Init, which goes through Restart and resets the level
				// flags and counters.
				globalManager.Init();
			}
			
			return globalManager;
		}
	}
	
	public static BulletManager BulletManagerInstance
	{
		get
		{
			if(bulletManager == null)
			{
				bulletManager = Object.FindObjectOfType(typeof(BulletManager)) as BulletManager;
			}
			
			return bulletManager;
		}
	}

	public static NavigationScript NavigationInstance
	{
		get
		{
			if(navigation == null)
			{
				navigation = Object.FindObjectOfType(typeof(NavigationScript)) as NavigationScript;
			}
			
			return navigation;
		}
	}

    //wavecontrooller 
	//-----------------------------------------------------------------
	public static WaveController WaveControllerInstance
	{
		get
		{
			if(waveController == null)
			{
				waveController = Object.FindObjectOfType(typeof(WaveController)) as WaveController;
				waveController.Init();
			}
			
			return waveController;
		}
	}
	
	public static PauseController PauseControllerInstance
	{
		get
		{
			if(pauseController == null)
			{
				// Built with new and given no Init call, unlike the other managers built this way.
				pauseController = new PauseController();
			}
			
			return pauseController;
		}
	}
	
	public static Options OptionsInstance
	{
		get
		{
			if(options == null)
			{
				options = new Options();
				options.Init();
			}
			
			return options;
		}
	}
	
	public static AndroidInputManager AndroidInputManagerInstance
	{
		get
		{
			if(androidInputManager == null)
			{
				androidInputManager = new AndroidInputManager();
				androidInputManager.Init();
			}
			
			return androidInputManager;
		}
	}
	
	void Update()
	{
		// Input is only updated once AndroidInputManagerInstance has been read, and only while
		// this component is in the scene.
		if(androidInputManager != null)
			androidInputManager.Update();
	}
}
