/*
 * Scrolling credits screen: Awake hides the roller and placement containers and stores the
 * roller's start position. Init hooks the back button and the panel's drag. CreditsUpdate, called
 * each frame by its owner, scrolls the roller and returns Credits until the back button or back
 * key selects MainMenu. Hide toggles visibility and resets the returned state to Credits.
 */
using UnityEngine;

public class EZCreditsMenu : MonoBehaviour
{
	private const float CreditsFinalSpeed = 4.0f;
	EZMainMenuController.MainMenuState current;
	public UIPanel creditsPanel;
	
	public UIButton backButton;
	public Transform creditsRoller;
	private Vector3 creditsRollerStartPosition;
	
	private bool creditsGrabbed;
	private float grabOffset;
	private float startPositionY;
	
	public GameObject[] PlacementContainers;
	
	private AndroidInputManager androidInputManager;
	
	public void Awake()
	{
		androidInputManager = LevelSpawnController.AndroidInputManagerInstance;
		creditsRoller.gameObject.SetActiveRecursively(false);
		creditsRollerStartPosition = creditsRoller.transform.position;
		for(int i = 0; i < PlacementContainers.Length; i++) {
			PlacementContainers[i].active = false;
		}
	}
	
	private void CreditsGrab(ref POINTER_INFO ptr)
	{
		
		// Any event other than a drag releases the grab.
		creditsGrabbed = false;
		
		grabOffset = 0.0f;
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG) {
			creditsGrabbed = true;
			
			// The offset is the pointer's y distance from where the drag began. CreditsUpdate adds
			// it on every call while grabbed, so the roller keeps moving for as long as the
			// pointer stays displaced.
			grabOffset = ptr.origPos.y - ptr.devicePos.y;
		}
	}
	
	private void ClickBackCredits(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
		    ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			current = EZMainMenuController.MainMenuState.MainMenu;
		}
	}
	
	public void Init()
	{
		backButton.AddInputDelegate(new EZInputDelegate(ClickBackCredits));
		creditsPanel.AddInputDelegate(new EZInputDelegate(CreditsGrab));
		startPositionY = creditsRoller.transform.position.y;
	}
	public EZMainMenuController.MainMenuState CreditsUpdate(float timeDelta) 
	{
		// Scrolling credits
		
		Vector3 creditsRollerPosition = creditsRoller.transform.position;
		
		if(!creditsGrabbed) {
			float distance = CreditsFinalSpeed*timeDelta;
			
			creditsRollerPosition.y += distance;
			// Reset the credits when it hits
			// the end
			if (creditsRoller.localPosition.y + distance > 20)
			{
				// Wraps to the y recorded in Init once the local y plus this step passes 20; at 4
				// units per second, a 0.02 s call moves 0.08.
				creditsRollerPosition.y = startPositionY;
			}
		}
		else
		{
			creditsRollerPosition.y += grabOffset;
		}
		
		creditsRoller.transform.position = creditsRollerPosition;
		
		if (androidInputManager.BackDown)
		{
			current = EZMainMenuController.MainMenuState.MainMenu;
		}
		return current;
	}
	
	public void Hide(bool status)
	{
		current = EZMainMenuController.MainMenuState.Credits;
		for(int i = 0; i < PlacementContainers.Length; i++) {
			PlacementContainers[i].active = !status;
		}
		backButton.gameObject.SetActiveRecursively(!status);
		creditsRoller.gameObject.SetActiveRecursively(!status);
		if (status == true)
		{
			// Hiding puts the roller back at the position recorded in Awake, so the next showing
			// starts from there.
			creditsRoller.transform.position = creditsRollerStartPosition;
		}
	}
}
