/*
 * Game-over screen held as a plain class, so its owner calls Init once and then Update each frame.
 * Init takes widgets from the content loader, hooks the restart and main-menu buttons and seeds
 * placeholder text. Show pauses the game, fades the audio, unloads any loaded save and fills in
 * kills, wave and score. Hide dismisses the panel and hides every widget. Restart starts a loading
 * screen with null and main menu with "MainMenu", and both ignore input while a loading screen is
 * already showing.
 */
using UnityEngine;
public class EZGameOverMenu
{
	private EZGuiContentLoader contentLoader;
	private UIButton restart;
	private UIButton mainMenu;
	
	private UIPanel gameOverPanel;
	
	private UIButton gameOverButton;
	
	private SpriteText pointText;
	private SpriteText killsText;
	private SpriteText playerName;
	private SpriteText roundText;
	private LevelGlobalSettings globalSettings;
	
	private AudioSource clickButton;
	
	private bool visible;
	
	public bool Visible
	{
		get
		{ 
			return visible;
		}
	}

	
	private AndroidInputManager androidInputManager;
	public void Init()
	{
		androidInputManager = LevelSpawnController.AndroidInputManagerInstance;
		contentLoader = LevelSpawnController.EZContentLoader;
		clickButton = contentLoader.ButtonClick;
		globalSettings = LevelSpawnController.GlobalLevelInstance;
		
		gameOverPanel = contentLoader.GameOverPanel;
		restart = contentLoader.RestartGameOver;
		mainMenu = contentLoader.QuitToMainGameOver;
		pointText = contentLoader.PointText;
		killsText = contentLoader.KillsText;
		playerName = contentLoader.PlayerName;
		roundText = contentLoader.RoundText;
		gameOverButton = contentLoader.GameOverButton;
		
		// To disable the ability to click on the button
		gameOverButton.controlIsEnabled = false;
		
		restart.AddInputDelegate(new EZInputDelegate(PressedRestart));
		mainMenu.AddInputDelegate(new EZInputDelegate(PressedMainMenu));
		// Placeholder values; Show overwrites the kills and score texts.
		playerName.Text = "Private Higgins";
		pointText.Text = "00000000";
		killsText.Text = "60000";
		
	}
	public void Hide()
	{
		gameOverPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
		visible = false;
		// Disabling the controls as well as hiding them stops taps on buttons that are no longer
		// visible.
		restart.controlIsEnabled = false;
		mainMenu.controlIsEnabled = false;
		restart.Hide(true);
		mainMenu.Hide(true);
		playerName.Hide(true);
		pointText.Hide(true);
		killsText.Hide(true);
		roundText.Hide(true);
		gameOverButton.Hide(true);
	}
	public void Show()
	{
		if (SaveData.SaveOK())
		{
			SaveData.UnloadSave();
		}
		LevelSpawnController.PauseControllerInstance.Pause(true);
		LevelSpawnController.AudioControllerInstance.StartFade(false, 0.33f);
		gameOverPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
		visible = true;
		restart.controlIsEnabled = true;
		mainMenu.controlIsEnabled = true;
		restart.Hide(false);
		mainMenu.Hide(false);
		roundText.Hide(false);
		playerName.Hide(false);
		pointText.Hide(false);
		killsText.Hide(false);
		
		gameOverButton.Hide(false);
		killsText.Text = globalSettings.PlayerKills.ToString();
		// The parentheses make the addition numeric: wave index 2 shows "WAVE 3", whereas without
		// them the text would read "WAVE 21".
		roundText.Text = "YOU MADE IT TO WAVE " + (globalSettings.CurrentWave + 1);
		pointText.Text = LevelSpawnController.PlayerInformationInstance.CurrentScore.ToString();
	}
	
	private void PressedRestart(ref POINTER_INFO ptr)
	{
		// Ignoring taps while a loading screen runs keeps a second tap from starting another load.
		if (LevelSpawnController.GlobalLevelInstance.ShowLoadingScreen)
		{
			return;
		}
		if ( (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
		    ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ))
		{
			clickButton.Play();
			LevelSpawnController.GlobalLevelInstance.StartLoadingScreen(null);
		}
	}
	private void PressedMainMenu(ref POINTER_INFO ptr)
	{
		if (LevelSpawnController.GlobalLevelInstance.ShowLoadingScreen)
		{
			return;
		}
		if ( (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
		    ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ))
		{
			clickButton.Play();
			if(SaveData.SaveOK())
			{
				SaveData.UnloadSave();
			}
			LevelSpawnController.GlobalLevelInstance.StartLoadingScreen("MainMenu");
		}
	}
	public void Update()
	{
		if (visible)
		{
			if (androidInputManager.BackDown)
			{
				// Clearing visible first means a held back key starts only one load.
				visible = false;
				LevelSpawnController.GlobalLevelInstance.StartLoadingScreen("MainMenu");
			}
		}
	}
		
}
