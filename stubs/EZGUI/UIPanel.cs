// Small working replacement for the EZ GUI package: the panel that shows or dismisses a group of controls.
using UnityEngine;

/// <summary>
/// A group of controls (this object and its children) that is brought in or dismissed as one.
/// Controls under a dismissed panel are not shown and take no input.
/// </summary>
public class UIPanel : MonoBehaviour, IUIObject
{
	/// <summary>True while the panel is brought in; a panel starts shown.</summary>
	public bool IsShown = true;

	private EZInputDelegate inputDelegate;

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	/// <summary>The delegates run only while the panel is on screen.</summary>
	public void OnInput(ref POINTER_INFO ptr)
	{
		if (inputDelegate != null && UIManager.IsShown(this))
		{
			inputDelegate(ref ptr);
		}
	}

	/// <summary>
	/// BringInForward shows the panel, DismissBack dismisses it. The change is immediate.
	/// </summary>
	public void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		switch (mode)
		{
		case UIPanelManager.SHOW_MODE.BringInForward:
			IsShown = true;
			break;
		case UIPanelManager.SHOW_MODE.DismissBack:
			IsShown = false;
			break;
		}
	}
}
