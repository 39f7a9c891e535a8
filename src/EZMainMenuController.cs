/*
 * Runs the front-end menus as a state machine: each screen's update returns the next
 * MainMenuState, and Update swaps panels whenever that value changes. Start finds each screen by
 * scene object name and initializes it. It then fills a table of hide/show delegates indexed by
 * state and hides every screen once. Count serves both as the array size and as a "no previous
 * state" marker.
 */
using System;
using UnityEngine;

public class EZMainMenuController : MonoBehaviour
{
	public enum MainMenuState
	{
		MainMenu,
		StartGame,
		Options,
		HowToPlay,
		Credits,
		Count
	}
	
	delegate void Active( bool status );
	
	private EZMainMenu mainmenu;
	private EZStartGame startGame;
	private EZOptions optionsMenu;
	private EZHowToPlay howToPlayMenu;
	private EZCreditsMenu creditsMenu;
	
	public string ApplicationName = string.Empty;
	/// <summary>
	/// Indexed by MainMenuState, so the inspector needs one panel per state in enum order.
	/// </summary>
	public UIPanel[] panels = new UIPanel[(int)MainMenuState.Count];
	
	public AudioSource MainMenuMusic;
	
	private Active[] menuActivations = new Active[(int)MainMenuState.Count];
	private MainMenuState currentState;
	private MainMenuState previousState;
	
	private bool preload;
	
	void OnApplicationPause() 
	{
	
	}
	
	void Start()
	{
		// The first frame opens on StartGame with previousState at Count, so Update brings that
		// panel in without dismissing anything.
		currentState = MainMenuState.StartGame;
		previousState = MainMenuState.Count;

		mainmenu = GameObject.Find("Main").GetComponent<EZMainMenu>();
		mainmenu.Init();
		
		startGame = GameObject.Find("StartGame").GetComponent<EZStartGame>();
		startGame.Init( MainMenuMusic );
		
		optionsMenu = GameObject.Find("OptionsMenu").GetComponent<EZOptions>();
		optionsMenu.Init();
		
		howToPlayMenu = GameObject.Find("HowToPlayMenu").GetComponent<EZHowToPlay>();
		howToPlayMenu.Init();
		
		creditsMenu = GameObject.Find("CreditsMenu").GetComponent<EZCreditsMenu>();
		creditsMenu.Init();
		
		menuActivations[(int)MainMenuState.MainMenu] = ActivateMain;
		menuActivations[(int)MainMenuState.StartGame] = ActivateStartGame;
		menuActivations[(int)MainMenuState.Options] = ActivateOptions;
		menuActivations[(int)MainMenuState.HowToPlay] = ActivateHowToPlay;
		menuActivations[(int)MainMenuState.Credits] = ActivateCredits;
		
		for ( int i = 0; i < menuActivations.Length; ++i )
		{
			menuActivations[i](true);
		}
		
		// Set after the hide-all loop, so only the first showing of StartGame gets an empty level
		// name. That first pass waits out its timer and returns to MainMenu, while later showings
		// load ApplicationName.
		preload = true;
	}
	
	private void ActivateMain( bool status )
	{
		mainmenu.Hide( status );
	}
	
	private void ActivateStartGame( bool status )
	{
		if ( preload )
		{
			startGame.Hide( status, string.Empty );
			preload = false;
		}
		else
		{
			startGame.Hide( status, ApplicationName );
		}
	}
	
	private void ActivateOptions( bool status )
	{
		optionsMenu.Hide( status );
	}
	
	private void ActivateHowToPlay( bool status )
	{
		howToPlayMenu.Hide( status );
	}
	
	private void ActivateCredits( bool status )
	{
		creditsMenu.Hide( status );
	}
	
	void Update()
	{
		// On a change, the old panel is dismissed and its screen hidden, then the new one is
		// brought in and shown. The Count checks skip the old side on the first frame.
		if ( previousState != currentState )
		{
			if ( previousState != MainMenuState.Count )
			{
				panels[(int)previousState].StartTransition( UIPanelManager.SHOW_MODE.DismissBack );
			}
			
			panels[(int)currentState].StartTransition( UIPanelManager.SHOW_MODE.BringInForward );
			
			if ( previousState != MainMenuState.Count )
			{
				menuActivations[(int)previousState](true);
			}
			
			menuActivations[(int)currentState](false);
		}
		
		// Restarted whenever it has stopped, so the music loops while this component updates.
		if ( !MainMenuMusic.isPlaying ) MainMenuMusic.Play();
		previousState = currentState;
		
		switch( currentState )
		{
		case MainMenuState.MainMenu:
			UpdateMainMenu();
			break;
		case MainMenuState.StartGame:
			UpdateStartGame();
			break;
		case MainMenuState.Options:
			UpdateOptions();
			break;
		case MainMenuState.HowToPlay:
			UpdateHowToPlay();
			break;
		case MainMenuState.Credits:
			UpdateCredits();
			break;
		}
	}
	
	private void UpdateMainMenu()
	{
		// Each screen is advanced by fixedDeltaTime once per rendered frame, not by the frame's
		// own delta.
		currentState = mainmenu.MainUpdate( Time.fixedDeltaTime );
	}
	
	private void UpdateStartGame()
	{
		currentState = startGame.StartGameUpdate( Time.fixedDeltaTime );
	}
	
	private void UpdateOptions()
	{
		currentState = optionsMenu.OptionsUpdate( Time.fixedDeltaTime );
	}
	
	private void UpdateHowToPlay()
	{
		currentState = howToPlayMenu.HowToPlayUpdate( Time.fixedDeltaTime );
	}
	
	private void UpdateCredits()
	{
		currentState = creditsMenu.CreditsUpdate( Time.fixedDeltaTime );
	}
}
