/*
 * Drives the title menu's five buttons and a confirmation dialog, and reports the next menu state
 * through MainUpdate. Init must run before any click or update, since it wires the button
 * delegates by index and creates the dialog. Click handlers only write the shared current field,
 * which the controller polls each frame. New Game and the back key go through the dialog when a
 * save exists, and ConfirmationResult uses quitGame to tell quitting from starting.
 */
using UnityEngine;

public class EZMainMenu : MonoBehaviour
{
	//---------------------------------------------
	
	private const int MaxButtons = 5;
	public SpriteText version;
 	
	/// <summary>
	/// Init fixes the slots: 0 Continue, 1 New Game, 2 Options, 3 How To Play, 4 Credits. Awake and
	/// Hide touch all five, so each slot must be filled.
	/// </summary>
	public UIButton[] buttons = new UIButton[MaxButtons];							// Array of buttons
	
	private EZConfirmationWindow confirmationWindow;
	public GameObject ConfirmationWindow;
	
	private EZMainMenuController.MainMenuState current;
	
	public GameObject[] PlacementContainers;										// Placement Node
	
	AndroidInputManager androidInputManager;
	private bool quitGame;
	
	//---------------------------------------------
	
	// Initialize Awake()
	public void Awake()
	{
		androidInputManager = LevelSpawnController.AndroidInputManagerInstance;
		
		quitGame = false;
		
		for ( int i = 0; i < PlacementContainers.Length; ++i )
		{
			PlacementContainers[i].active = false;
		}
		
		for ( int i = 0; i < MaxButtons; ++i )
		{
			buttons[i].gameObject.SetActiveRecursively( false );
		}
	}
	
	public void Init()
	{
		SaveData.Init();
		
		(buttons[0] as AutoSpriteControlBase).AddInputDelegate(ClickContinue);
		(buttons[1] as AutoSpriteControlBase).AddInputDelegate(ClickNewGame);
		(buttons[2] as AutoSpriteControlBase).AddInputDelegate(ClickOptions);
		(buttons[3] as AutoSpriteControlBase).AddInputDelegate(ClickHowToPlay);
		(buttons[4] as AutoSpriteControlBase).AddInputDelegate(ClickCredits);
		
		GameObject temp = Instantiate(ConfirmationWindow) as GameObject;
		confirmationWindow = temp.GetComponent<EZConfirmationWindow>();
		confirmationWindow.Init(ConfirmationResult);
		
		current = EZMainMenuController.MainMenuState.MainMenu;
		quitGame = false;
	}
	
	/// <summary>
	/// A result of 0 counts as confirmation: any save is unloaded, then the app quits if the back
	/// key opened the dialog, otherwise a new game starts. Any other result only clears quitGame.
	/// </summary>
	public void ConfirmationResult( int result )
	{
		if ( result == 0 )
		{
			if ( SaveData.SaveOK() ) SaveData.UnloadSave();

			if ( quitGame )
			{
				Application.Quit();
			}
			else
			{
				current = EZMainMenuController.MainMenuState.StartGame;
			}
		}
		else
		{
			quitGame = false;
		}
	}
	
	private void ClickNewGame( ref POINTER_INFO ptr )
	{
		if ( confirmationWindow.Visible() )
			return;
		
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
			 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE )
		{
			// With an existing save the choice is deferred to the dialog, and with none the game
			// starts at once. SeenIntro is cleared either way.
			if ( SaveData.SaveOK() )
			{
				confirmationWindow.Show("ARE YOU SURE? THIS ACTION WILL \nDELETE PREVIOUSLY SAVED DATA.");
			}
			else
			{
				current = EZMainMenuController.MainMenuState.StartGame;
			}
			
			LevelGlobalSettings.SeenIntro = false;
		}
	}
	
	private void ClickHowToPlay( ref POINTER_INFO ptr )
	{
		if ( confirmationWindow.Visible() )
			return;
		
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
			 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE )
		{
			current = EZMainMenuController.MainMenuState.HowToPlay;
		}
	}
	
	private void ClickOptions( ref POINTER_INFO ptr )
	{
		if ( confirmationWindow.Visible() )
			return;
		
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
			 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE )
		{
			current = EZMainMenuController.MainMenuState.Options;
		}
	}
	
	private void ClickCredits( ref POINTER_INFO ptr )
	{
		if ( confirmationWindow.Visible() )
			return;
		
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
			 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE )
		{
			current = EZMainMenuController.MainMenuState.Credits;
		}
	}
	
	private void ClickContinue( ref POINTER_INFO ptr )
	{
		if ( confirmationWindow.Visible() )
			return;
		
		// Continue reacts only to TAP, while the other buttons also accept RELEASE. It marks the
		// intro as already seen.
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			current = EZMainMenuController.MainMenuState.StartGame;
			LevelGlobalSettings.SeenIntro = true;
		}
	}
	
	public EZMainMenuController.MainMenuState MainUpdate( float timeDelta )
	{
		if ( !confirmationWindow.Visible() && androidInputManager.BackDown )
		{
			if ( SaveData.SaveOK() )
			{
				confirmationWindow.Show("ARE YOU SURE? THIS ACTION WILL \nDELETE PREVIOUSLY SAVED DATA.");
			}
			else
			{
				confirmationWindow.Show("ARE YOU SURE?");
			}

			// Set after showing the dialog, so a confirming answer in ConfirmationResult quits the
			// application instead of starting a game.
			quitGame = true;
		}
		
		return current;
	}
	
	public void Hide( bool status )
	{
		// Resetting here stops a state chosen on the last visit from being returned again on the
		// next poll.
		current = EZMainMenuController.MainMenuState.MainMenu;
		
		for ( int i = 0; i < PlacementContainers.Length; ++i )
		{
			PlacementContainers[i].active = !status;
		}
		
		if ( !status ) version.gameObject.active = true;
		
		for ( int i = 0; i < MaxButtons; ++i )
		{
			buttons[i].gameObject.SetActiveRecursively( !status );
		}
		
		// Continue stays hidden whenever there is no usable save, even while the rest of the menu
		// is shown.
		if ( !SaveData.SaveOK() )
		{
			buttons[0].gameObject.SetActiveRecursively(false);
		}
	}
}
