/*
 * Drives the how-to-play screen for the main menu controller. HowToPlayUpdate keeps reporting
 * HowToPlay until the back button is tapped or released or the Android back key is down, then it
 * reports MainMenu. Hide resets that state and toggles the screen's containers, background and
 * back button.
 */
using UnityEngine;

public class EZHowToPlay : MonoBehaviour 
{
	EZMainMenuController.MainMenuState current;
	
	public UIButton backButton;
	
	public SimpleSprite background;
	public SimpleSprite androidBackground;
	
	public GameObject[] PlacementContainers;
	
	AndroidInputManager androidInputManager;
	
	public void Awake()
	{
		androidInputManager = LevelSpawnController.AndroidInputManagerInstance;
		
		for (int i = 0; i < PlacementContainers.Length; ++i)
		{
			PlacementContainers[i].active = false;
		}
		
		background.gameObject.SetActiveRecursively(false);
		androidBackground.gameObject.SetActiveRecursively(false);
	}
	
	public void Init()
	{
		// Each call adds the delegate again, so Init is meant to run once.
		backButton.AddInputDelegate(ClickBackHowToPlay);
		
		current = EZMainMenuController.MainMenuState.HowToPlay;
	}
	
	void ClickBackHowToPlay(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			current = EZMainMenuController.MainMenuState.MainMenu;
		}
	}
	
	public EZMainMenuController.MainMenuState HowToPlayUpdate(float timeDelta)
	{
		if (androidInputManager.BackDown)
		{
			current = EZMainMenuController.MainMenuState.MainMenu;
		}
		
		return current;
	}
	
	public void Hide(bool status)
	{
		// Resetting here keeps a finished visit from sending the next one straight back to the
		// main menu.
		current = EZMainMenuController.MainMenuState.HowToPlay;
		
		for (int i = 0; i < PlacementContainers.Length; ++i)
		{
			PlacementContainers[i].active = !status;
		}
		
		// Only the Android background is toggled; the plain background stays off from Awake.
		androidBackground.gameObject.SetActiveRecursively(!status);
		backButton.gameObject.SetActiveRecursively(!status);
	}
}
