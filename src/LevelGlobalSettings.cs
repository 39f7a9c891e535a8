/*
 * Holds the level's shared state, such as wave and kill counters and the pause, game-over and
 * death flags, and drives the intro story, the loading screen and the pause and game-over menus.
 * Awake wires up the loading screen and the story, and Start creates the two menus. While the
 * loading screen is active, Update runs only that screen; otherwise it runs the story, then any
 * pending game-over or pause request, then the menu key. Restart is reached through Init when
 * LevelSpawnController first hands out this instance. It resets the flags and reloads the counters
 * from SaveData, or zeroes them when no valid save exists.
 */
using UnityEngine;
public class LevelGlobalSettings : MonoBehaviour 
{
	
	public int CurrentWave, MaxWave;
	public int TotalSpawned, TotalKilled;
	public int PlayerKills;
	public bool PlayerIsDead;
	public bool PauseGame;
	public bool ShowStory, ShowLoadingScreen, ShowGameOver;
	public bool MooseHeadUsed;
	public const bool DEBUG = true;
	
	public GameObject ConfirmationWindow;
	
	/// <summary>
	/// Static, so every instance shares it and Restart leaves it alone. Once the story finishes it
	/// stays true, and later Awakes go straight to the end of the loading screen.
	/// </summary>
	static public bool SeenIntro = false;
	
	public int CurrentRound;
	
	
	private EZGameOverMenu gameOverMenu;
	private EZPauseMenu pauseMenu;
	private EZGuiStory story;
	private EZLoadingScreen loadingScreen;

	private AndroidInputManager androidInputManager;
	private XperiaPlay xperiaPlay;
		
	public void Init()
	{
		Restart ();
	}
	
	public void Restart()
	{
		androidInputManager = LevelSpawnController.AndroidInputManagerInstance;
		xperiaPlay = androidInputManager.XperiaPlayInstace;
		
		// Puts the game back at normal speed in case a menu left time slowed or stopped.
		Time.timeScale = 1;
		PlayerIsDead = false;
		ShowGameOver = false;
		PauseGame = false;
		
		// The menus are only created in Start, so a Restart that runs before Start finds them null
		// and skips them.
		if(gameOverMenu != null)
			gameOverMenu.Hide();
		
		if(pauseMenu != null && pauseMenu.Visible)
			pauseMenu.Restart();
			

		//load saved data if we have any
		if(SaveData.SaveOK())
		{
			GetDataFromSave();
		}
		else
		{
			CurrentRound = 0;
			TotalSpawned = 0;
			TotalKilled = 0;
			CurrentWave= 0;
		}

		MooseHeadUsed = false;

		GameObject safeObject = GameObject.Find ("LivingRoomSafe");
		if(safeObject != null)
		{
		    safeObject.GetComponent<SafeOpenYourself>().Restart ();
		}

		LevelSpawnController.AudioControllerInstance.StartFade(true, .33f);

	}
	
	
	public void StartLoadingScreen(string nextLevel)
	{
		loadingScreen.gameObject.SetActiveRecursively(true);
		loadingScreen.ShowPreLoad(nextLevel);
	}
	
	/// <summary>
	/// Writes the same four counters that GetDataFromSave reads back, so the two methods must
	/// change together.
	/// </summary>
	public void StoreDataInSave()
	{
		SaveData.levelCurrentRound = CurrentRound;
		SaveData.levelTotalSpawned = TotalSpawned;
		SaveData.levelTotalKilled = TotalKilled;
		SaveData.levelCurrentWave = CurrentWave;
	}
			
	public void GetDataFromSave()
	{
		// The save check is repeated here so the method can also be called on its own.
		if(!SaveData.SaveOK())
			return;
			
		CurrentRound = SaveData.levelCurrentRound;
		TotalSpawned = SaveData.levelTotalSpawned;
		TotalKilled = SaveData.levelTotalKilled;
		CurrentWave = SaveData.levelCurrentWave;
	}
	
	void Awake()
	{
		PlayerIsDead = false;
		
		androidInputManager = LevelSpawnController.AndroidInputManagerInstance;
		xperiaPlay = androidInputManager.XperiaPlayInstace;
		
		loadingScreen = GameObject.Find ("LoadingScreen").GetComponent<EZLoadingScreen>();
		loadingScreen.Init();
		
		ShowStory = false;
		ShowLoadingScreen = false;
		story= GameObject.Find("EZGuiStory").GetComponent<EZGuiStory>();
		story.Init(loadingScreen);
		
		if(!SeenIntro)
		{
			ShowStory = true;
			story.Activate();
		}
		else
		{
			loadingScreen.ShowEndLoad();
			ShowLoadingScreen = true;
			ShowStory = false;
		}
	}
	
	public void DropLargeHealth()
	{
		LevelSpawnController.DropManagerInstance.ForceDrop(DropTypes.LargeHealth, Vector3.zero);
	}
	
	void Start () 
	{
		// PauseIsVisible reads pauseMenu, so it must not be queried before this Start has run.
		pauseMenu = new EZPauseMenu();
		pauseMenu.Init(ConfirmationWindow);
		pauseMenu.Hide (true);

		gameOverMenu = new EZGameOverMenu();
		gameOverMenu.Init ();
		gameOverMenu.Hide ();
	}
	
	void Update () 
	{
		// While the loading screen is up, nothing else in Update runs. When UpdateLoadingScreen
		// reports it has finished, LevelSpawnController.Start begins the waves.
		ShowLoadingScreen = loadingScreen.IsActive();
		if(ShowLoadingScreen)
		{
			if(loadingScreen.UpdateLoadingScreen(Time.deltaTime))
			{
				ShowLoadingScreen = false;
				LevelSpawnController.Start();
			}
			return;
		}
		
		if(ShowStory)
		{
			if(story.StoryUpdate(Time.deltaTime))
			{
				ShowStory = false;
				SeenIntro = true;
			}
		}

		// ShowGameOver and PauseGame are one-shot requests: other code sets them, and they are
		// cleared here on the next frame as they are acted on.
		if(ShowGameOver)
		{
			ShowGameOver = false;
			gameOverMenu.Show ();
		}
		
		//input 
		
	    if(PauseGame)
		{
			PauseGame = false;
			pauseMenu.Use();
		}
				
		gameOverMenu.Update();
		pauseMenu.Update ();
		
		// The menu key, or StartDown on the XperiaPlay pad, opens the pause menu only while
		// neither menu is showing.
		if(!PauseIsVisible && !gameOverMenu.Visible && 
			(androidInputManager.MenuDown || (androidInputManager.IsXperiaPlay && xperiaPlay.StartDown)))
		{
			PauseGame = false;
			pauseMenu.Use ();
		}
		
	}
	
	
	public bool PauseIsVisible
	{
	 	get{ return pauseMenu.Visible;	}	
	}
	
	


}
