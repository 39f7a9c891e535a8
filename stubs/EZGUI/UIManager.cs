// Small working replacement for the EZ GUI package: the input manager that turns the host's pointer actions into control events.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands pointer input to controls. It is a plain object, made the first time instance is read.
/// The host calls Press, Drag, Release and Tap; each builds a POINTER_INFO and gives it to the
/// control's OnInput. Every control can hold its own pointer, so two sticks can be held at once.
/// </summary>
public class UIManager
{
	private static UIManager manager;

	/// <summary>
	/// How far, in pixels, a held pointer must move from where it was pressed before letting go
	/// counts as a RELEASE instead of a TAP.
	/// </summary>
	public float dragThreshold = 8f;

	private class Pointer
	{
		public Vector3 origPos;
		public Vector3 devicePos;
		public bool dragged;
	}

	private Dictionary<IUIObject, Pointer> pointers = new Dictionary<IUIObject, Pointer>();

	public static UIManager instance
	{
		get
		{
			if (manager == null)
			{
				manager = new UIManager();
			}
			return manager;
		}
	}

	/// <summary>
	/// The screen point where the host's pointer meets a control: the middle of the screen.
	/// </summary>
	private static Vector3 ScreenPoint(IUIObject c)
	{
		return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
	}

	/// <summary>
	/// Puts a pointer down on the control: a PRESS at its screen point. Returns whether the control
	/// took the event (active, shown and enabled).
	/// </summary>
	public bool Press(IUIObject c)
	{
		Pointer p = new Pointer();
		p.origPos = ScreenPoint(c);
		p.devicePos = p.origPos;
		pointers[c] = p;
		return Send(c, POINTER_INFO.INPUT_EVENT.PRESS, p, Vector3.zero);
	}

	/// <summary>
	/// Moves the control's held pointer by (dx, dy) pixels: a DRAG with that inputDelta. Moving
	/// farther than dragThreshold from the press point marks the touch as dragged. Presses first
	/// when no pointer is held on the control.
	/// </summary>
	public bool Drag(IUIObject c, float dx, float dy)
	{
		Pointer p;
		if (!pointers.TryGetValue(c, out p))
		{
			Press(c);
			p = pointers[c];
		}
		Vector3 delta = new Vector3(dx, dy, 0f);
		p.devicePos = p.devicePos + delta;
		if (Vector3.Distance(p.devicePos, p.origPos) > dragThreshold)
		{
			p.dragged = true;
		}
		return Send(c, POINTER_INFO.INPUT_EVENT.DRAG, p, delta);
	}

	/// <summary>
	/// Lets go of the control's pointer: a TAP when it was never dragged past dragThreshold, else a
	/// RELEASE. Presses first when no pointer is held on the control.
	/// </summary>
	public bool Release(IUIObject c)
	{
		Pointer p;
		if (!pointers.TryGetValue(c, out p))
		{
			Press(c);
			p = pointers[c];
		}
		pointers.Remove(c);
		POINTER_INFO.INPUT_EVENT evt = p.dragged ? POINTER_INFO.INPUT_EVENT.RELEASE : POINTER_INFO.INPUT_EVENT.TAP;
		return Send(c, evt, p, Vector3.zero);
	}

	/// <summary>
	/// Press then Release: a PRESS and a TAP.
	/// </summary>
	public bool Tap(IUIObject c)
	{
		Press(c);
		return Release(c);
	}

	/// <summary>
	/// True while the component is on screen: its object is active in the hierarchy, it is not
	/// hidden (for controls, texts and sprites) and no UIPanel on its object or above it is
	/// dismissed.
	/// </summary>
	public static bool IsShown(Component c)
	{
		if (c == null || !c.gameObject.activeInHierarchy)
		{
			return false;
		}
		AutoSpriteControlBase control = c as AutoSpriteControlBase;
		SpriteText text = c as SpriteText;
		SimpleSprite sprite = c as SimpleSprite;
		if ((control != null && control.IsHidden()) || (text != null && text.IsHidden()) || (sprite != null && sprite.IsHidden()))
		{
			return false;
		}
		for (Transform t = c.transform; t != null; t = t.parent)
		{
			UIPanel panel = t.GetComponent<UIPanel>();
			if (panel != null && !panel.IsShown)
			{
				return false;
			}
		}
		return true;
	}

	private bool Send(IUIObject c, POINTER_INFO.INPUT_EVENT evt, Pointer p, Vector3 delta)
	{
		if (c == null)
		{
			return false;
		}
		AutoSpriteControlBase control = c as AutoSpriteControlBase;
		bool accepted = control == null ? UIManager.IsShown((Component)c) : control.AcceptsInput();
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		ptr.devicePos = p.devicePos;
		ptr.origPos = p.origPos;
		ptr.inputDelta = delta;
		ptr.targetObj = control;
		c.OnInput(ref ptr);
		return accepted;
	}
}
