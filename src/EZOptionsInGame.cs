using UnityEngine;

/// <summary>
/// In-game variant. Its members are hidden with new, not overridden, so calls through an EZOptions
/// reference run the base versions.
/// </summary>
public class EZOptionsInGame : EZOptions 
{	
	/// <summary>
	/// A separate field from the base one, because the base field is private. It is set by this
	/// class's Awake.
	/// </summary>
	AndroidInputManager androidInputManager;
	
	public new void Awake()
	{
		androidInputManager = LevelSpawnController.AndroidInputManagerInstance;
		
		for ( int i = 0; i < PlacementContainers.Length; ++i )
		{
			PlacementContainers[i].active = false;
		}
		
		background.gameObject.SetActiveRecursively( false );
	}
	
	/// <summary>
	/// Unlike the base, this does not set current, so the base ClickBackOptions guard depends on
	/// its default value.
	/// </summary>
	public new void Init()
	{
		(backButton as AutoSpriteControlBase).AddInputDelegate(ClickBackOptions);
		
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
			EZOptionsPage node = PageNode.Back();
			
			// In game, leaving the first page just hides the screen instead of changing menu
			// state.
			if ( PageNode.Parent == null )
			{
				// Turn off options menu, since we're at the first page
				Hide( true );
			}
			else
			{
				PageNode = node;
			}
		}
	}
	
	/// <summary>
	/// Reacts to the back key only while shown, so each press calls Back on the page.
	/// </summary>
	public void Update()
	{
		if ( androidInputManager.BackDown && background.gameObject.active )
		{
			EZOptionsPage node = PageNode.Back();
			
			if ( PageNode.Parent == null )
			{
				// Turn off options menu, since we're at the first page
				Hide( true );
			}
			else
			{
				PageNode = node;
			}
		}
	}
	
	public new void Hide( bool status )
	{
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
