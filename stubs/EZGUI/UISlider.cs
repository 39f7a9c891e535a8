// Small working replacement for the EZ GUI package: the slider control.
using UnityEngine;

/// <summary>
/// A slider with a value from 0 to 1 that a drag along its track moves.
/// </summary>
public class UISlider : AutoSpriteControlBase
{
	/// <summary>The track's length in screen pixels: a drag this long moves the value from 0 to 1.</summary>
	public float width = 200f;

	private float sliderValue;

	/// <summary>
	/// The slider's position, kept between 0 and 1.
	/// </summary>
	public float Value
	{
		get
		{
			return sliderValue;
		}
		set
		{
			sliderValue = Mathf.Clamp01(value);
		}
	}

	/// <summary>
	/// An accepted DRAG moves the value by inputDelta.x / width before the delegates run.
	/// </summary>
	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG && AcceptsInput() && width > 0f)
		{
			Value = sliderValue + ptr.inputDelta.x / width;
		}
		base.OnInput(ref ptr);
	}
}
