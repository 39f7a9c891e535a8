/*
 * Shows the options screen and walks back through a chain of EZOptionsPage nodes, reporting
 * MainMenu once the first page is left. The back button and the device back key share the same
 * steps. Back is called on the current page, and PageNode moves to the returned node unless that
 * page has no Parent.
 */
using UnityEngine;

public class EZOptions : MonoBehaviour 
{
	public EZMainMenuController.MainMenuState current;
	
	public UIButton backButton;
	
	public SimpleSprite background;
    
	public GameObject[] PlacementContainers;
	
	public EZOptionsPage PageNode;
	
	AndroidInputManager androidInputManager;
	
	public void Awake()
	{
		androidInputManager = LevelSpawnController.AndroidInputManagerInstance;
		
		for ( int i = 0; i < PlacementContainers.Length; ++i )
		{
			PlacementContainers[i].active = false;
		}
		
		background.gameObject.SetActiveRecursively( false );
	}
	
	public void Init()
	{
		(backButton as AutoSpriteControlBase).AddInputDelegate(ClickBackOptions);
		
		current = EZMainMenuController.MainMenuState.Options;
		
		PageNode.Init( null, this );
	}
	
	private void ClickBackOptions( ref POINTER_INFO ptr )
	{
		// If page is null, or current state is in the main menu, exit out of the method
		if ( PageNode == null || current == EZMainMenuController.MainMenuState.MainMenu )
			return;
		
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
			 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE )
		{
			// Back runs even on the first page, before the Parent check decides to leave the
			// screen.
			EZOptionsPage node = PageNode.Back();
			
			if ( PageNode.Parent == null )
			{
				// This means this is page one
				current = EZMainMenuController.MainMenuState.MainMenu;
			}
			else
			{
				PageNode = node;
			}
		}
	}
	
	public EZMainMenuController.MainMenuState OptionsUpdate( float timeDelta )
	{
		if ( androidInputManager.BackDown )
		{
			EZOptionsPage node = PageNode.Back();
			
			if ( PageNode.Parent == null )
			{
				// This means this is page one
				current = EZMainMenuController.MainMenuState.MainMenu;
			}
			else
			{
				PageNode = node;
			}
		}
		
		
		return current;
	}
	
	public void Hide( bool status )
	{
		// Showing or hiding resets the state to Options, so a MainMenu left over from the last
		// exit is not returned straight away.
		current = EZMainMenuController.MainMenuState.Options;
		
		for ( int i = 0; i < PlacementContainers.Length; ++i )
		{
			PlacementContainers[i].active = !status;
		}
		
		background.gameObject.SetActiveRecursively( !status );
		backButton.gameObject.SetActiveRecursively( !status );
		
		// If there is no PageNode, return out of method
		if ( !PageNode ) return;
		
		PageNode.gameObject.SetActiveRecursively( !status );

		if ( !status ) PageNode.Show();
	}
}
