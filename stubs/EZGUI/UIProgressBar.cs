// Small working replacement for the EZ GUI package: the progress bar control.
using UnityEngine;

/// <summary>
/// A bar that shows a value from 0 (empty) to 1 (full).
/// </summary>
public class UIProgressBar : AutoSpriteControlBase
{
	private float barValue;

	/// <summary>
	/// How full the bar is, kept between 0 and 1.
	/// </summary>
	public float Value
	{
		get
		{
			return barValue;
		}
		set
		{
			barValue = Mathf.Clamp01(value);
		}
	}
}
