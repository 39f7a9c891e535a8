// Small working replacement for the EZ GUI package: the base of the animations, their modes, easing functions and completion delegate.
using UnityEngine;

/// <summary>
/// An animation of a GUI value over time (FadeText is the one the scripts use).
/// </summary>
public class EZAnimation
{
	public enum ANIM_MODE
	{
		LoopPingPong
	}

	public enum EASING_TYPE
	{
		Linear,
		SinusoidalInOut
	}

	/// <summary>
	/// Called with the animation when it starts (after its delay) or ends.
	/// </summary>
	public delegate void CompletionDelegate(EZAnimation anim);

	/// <summary>
	/// An easing function: the value at time (0..duration) going from start to start + delta.
	/// </summary>
	public delegate float Interpolator(float time, float start, float delta, float duration);

	public static Interpolator GetInterpolator(EASING_TYPE type)
	{
		switch (type)
		{
		case EASING_TYPE.SinusoidalInOut:
			return SinusoidalInOut;
		default:
			return Linear;
		}
	}

	private static float Linear(float time, float start, float delta, float duration)
	{
		if (duration <= 0f)
		{
			return start + delta;
		}
		return start + delta * (time / duration);
	}

	// Slow at both ends, fastest in the middle: half a cosine wave from start to start + delta.
	private static float SinusoidalInOut(float time, float start, float delta, float duration)
	{
		if (duration <= 0f)
		{
			return start + delta;
		}
		return start - delta * 0.5f * (Mathf.Cos(Mathf.PI * time / duration) - 1f);
	}
}
