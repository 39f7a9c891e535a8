// Small working replacement for the EZ GUI package: the pointer event a control receives, and the input delegate type.
using UnityEngine;

/// <summary>
/// One pointer event as a control's input delegates see it. Positions are screen pixels.
/// </summary>
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE,
		MOVE_OFF,
		RELEASE_OFF,
		DRAG
	}

	/// <summary>What happened to the pointer.</summary>
	public INPUT_EVENT evt;

	/// <summary>Where the pointer is now.</summary>
	public Vector3 devicePos;

	/// <summary>Where the pointer was pressed.</summary>
	public Vector3 origPos;

	/// <summary>How far the pointer moved since the previous event.</summary>
	public Vector3 inputDelta;

	/// <summary>The control the event is for.</summary>
	public AutoSpriteControlBase targetObj;
}

/// <summary>
/// Called with each pointer event a control accepts.
/// </summary>
public delegate void EZInputDelegate(ref POINTER_INFO ptr);

// What the host's pointer can act on: a control, or a panel that takes input delegates.
public interface IUIObject
{
	void OnInput(ref POINTER_INFO ptr);
}
