/*
 * Pause menu for a level; it is a plain class that needs Init and then an Update call from its
 * owner each frame. Init takes its panel, buttons and click sound from the shared content loader
 * and creates its own confirmation dialog. Use toggles pause by switching the player, the pause
 * controller and an audio fade together. Restart and Quit to Main go through the dialog, with
 * stateChange recording which one asked, before a loading screen starts.
 */
using System;
using UnityEngine;

public class EZPauseMenu
{
	// Keep the definition for content loader
	private EZGuiContentLoader contentLoader;
	
	// Sprite Containers
	private UIPanel containerPauseMenu;
	private UIButton container;
	private UIButton restart;
	private UIButton quitToMain;
	private UIButton resume;
	
	// Other stuff
	private GameObject player;
	
	// Global variables
	private AudioSource clickButton;
	private bool paused;
	private bool visible;
	
	/// <summary>
	/// 0 means restart and 1 means quit to the main menu; the button handler sets it just before
	/// the dialog is shown.
	/// </summary>
	private int stateChange;
	
	private float lastTime;
	private EZConfirmationWindow confirmationWindow;
	
	AndroidInputManager androidInputManager;
	
	//-----------------------------------------------------------------
	
	// Start
	public void Init( GameObject ConfirmationWindow )
	{
		androidInputManager = LevelSpawnController.AndroidInputManagerInstance;
		
		// Player
		player = GameObject.FindGameObjectWithTag("Player");
		
		// Set up content loader definition
		contentLoader = LevelSpawnController.EZContentLoader;
		
		// Get a reference of the audio for button clicking
		clickButton = contentLoader.ButtonClick;
		
		// Set up pointers to what is in the content loader
		containerPauseMenu = contentLoader.PauseMenuPanel;
		container = contentLoader.PauseContainer;
		restart = contentLoader.RestartButton;
		quitToMain = contentLoader.QuitToMainButton;
		resume = contentLoader.ResumeButton;
		
		container.Hide( true );
		restart.Hide( true );
		quitToMain.Hide( true );
		resume.Hide( true );
		
		restart.AddInputDelegate( AddRestartPress );
		quitToMain.AddInputDelegate( AddQuitToMainPress );
		resume.AddInputDelegate( AddResumePress );
		
		GameObject temp = UnityEngine.Object.Instantiate(ConfirmationWindow) as GameObject;
		confirmationWindow = temp.GetComponent<EZConfirmationWindow>();
		confirmationWindow.Init( ConfirmationResult );
		
		visible = false;
	}
	
	/// <summary>
	/// Forces the unpaused, hidden state directly, without the panel transition or audio fade that
	/// Use performs, and disables the panel component.
	/// </summary>
	public void Restart()
	{
		paused = false;
		player.active = true;
		LevelSpawnController.PauseControllerInstance.Pause( false );
		containerPauseMenu.enabled = false;
		container.Hide( true );
		restart.Hide( true );
		quitToMain.Hide( true );
		resume.Hide( true );
		
		restart.controlIsEnabled = false;
		quitToMain.controlIsEnabled = false;
		resume.controlIsEnabled = false;
		
		visible = false;
	}
	
	public void ConfirmationResult( int result )
	{
		// Result 0 is the confirmation: any save is unloaded before the chosen loading screen
		// starts. Other results leave the menu as it is.
		if ( result == 0 )
		{
			if ( SaveData.SaveOK() ) SaveData.UnloadSave();
			
			if (stateChange == 0)
			{
				RestartGame();
			}
			else if (stateChange == 1)
			{
				MainMenu();
			}
		}
	}
	
	private void AddResumePress( ref POINTER_INFO ptr )
	{
		if ( confirmationWindow.Visible() )
			return;
		
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
			 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE )
		{
			clickButton.Play();
			Use();
		}
	}
	
	private void AddRestartPress( ref POINTER_INFO ptr )
	{
		if ( confirmationWindow.Visible() )
			return;
		
		
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
			 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE )
		{
			stateChange = 0;
			clickButton.Play();
			confirmationWindow.Show("RESTART GAME. ARE YOU SURE?");
		}
	}
	
	private void AddQuitToMainPress( ref POINTER_INFO ptr )
	{
		if ( confirmationWindow.Visible() )
			return;
		
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
			 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE )
		{
			stateChange = 1;
			clickButton.Play();
			confirmationWindow.Show("END GAME. ARE YOU SURE?");
		}
	}
	
	public void RestartGame()
	{
		// Passes a null scene name for a restart, whereas MainMenu passes the menu scene's name.
		LevelSpawnController.GlobalLevelInstance.StartLoadingScreen( null );
	}
	
	public void MainMenu()
	{
		LevelSpawnController.GlobalLevelInstance.StartLoadingScreen( "MainMenu" );
	}
	
	/// <summary>
	/// Toggles pause. The paused flag, not visibility, decides the direction.
	/// </summary>
	public void Use()
	{
		if ( paused )
		{
			// End pause, clear pause, etc
			paused = false;
			player.active = true;
			LevelSpawnController.PauseControllerInstance.Pause( false );
			
			Hide( true );
			LevelSpawnController.AudioControllerInstance.StartFade( true, 0.33f );
		}
		// Start pause, set pause, etc
		else
		{
			containerPauseMenu.enabled = true;
			paused = true;
			player.active = false;
			LevelSpawnController.PauseControllerInstance.Pause( true );
			LevelSpawnController.AudioControllerInstance.StartFade( false, 0.33f );
			
			Hide( false );
			
			// If the player is dead, then hide the resume button
			if ( LevelSpawnController.GlobalLevelInstance.PlayerIsDead )
			{
				// Applied after Hide(false) has enabled every button, so a dead player cannot
				// resume but can still restart or quit.
				resume.controlIsEnabled = false;
				resume.Hide( true );
			}
		}
	}
	
	private void SetActive()
	{		
		containerPauseMenu.StartTransition( UIPanelManager.SHOW_MODE.BringInForward );
		
		container.Hide( false );
		
		restart.controlIsEnabled = true;
		quitToMain.controlIsEnabled = true;
		resume.controlIsEnabled = true;

		container.Hide( false );
		restart.Hide( false );
		quitToMain.Hide( false );
		resume.Hide( false );
		
		visible = true;
	}
	
	/// <summary>
	/// Hides only the container and turns off the buttons' input; unlike Restart, it does not call
	/// Hide on each button.
	/// </summary>
	private void Dismiss()
	{
		containerPauseMenu.StartTransition( UIPanelManager.SHOW_MODE.DismissBack );
		
		container.Hide( true );
		
		restart.controlIsEnabled = false;
		quitToMain.controlIsEnabled = false;
		resume.controlIsEnabled = false;
		
		visible = false;
	}
	
	public void Hide( bool status )
	{
		if ( status )
		{
			Dismiss();
		}
		else
		{
			SetActive();
		}
	}
	
	public bool Visible
	{
		get { return visible; }
	}
	
	public void Update()
	{
		// While the dialog is open, the back key is ignored here, so it cannot act on the menu
		// under the dialog.
		if ( confirmationWindow.Visible() )
			return;
		
		// Only a visible menu reacts, so the back key here only unpauses and never opens the menu.
		if ( visible && androidInputManager.BackDown )
		{
			Use();
		}
	}
}
