/*
 * Base for a menu panel that holds a set of thumbsticks. Init caches the UIPanel and starts
 * hidden, and Hide toggles the object tree and placement containers, playing the bring-in
 * transition only when showing. ResetToDefault passes ID to each thumbstick's Default.
 */
using UnityEngine;

public class EZControllerBase : MonoBehaviour
{
	public GameObject[] PlacementContainers;
	
	protected UIPanel _panel;
	
	protected Options.Controls.Thumbstick[] Thumbsticks;
	
	protected int ID;
	
	public virtual void Init( Options.Controls.Thumbstick[] thumbsticks )
	{
		_panel = gameObject.GetComponent<UIPanel>();
		
		Thumbsticks = thumbsticks;
		gameObject.SetActiveRecursively( false );
	}
	
	public virtual void Hide( bool hide )
	{
		gameObject.SetActiveRecursively( !hide );
		
		for ( int i = 0; i < PlacementContainers.Length; ++i )
		{
			PlacementContainers[i].active = !hide;
		}
		
		if ( !hide )
		{
			_panel.StartTransition( UIPanelManager.SHOW_MODE.BringInForward );
		}
	}

	public virtual void SaveData()
	{		
	}
	
	public virtual void ResetToDefault()
	{
		for ( int i = 0; i < Thumbsticks.Length; ++i )
		{
			Thumbsticks[i].Default( ID );
		}
	}
}
