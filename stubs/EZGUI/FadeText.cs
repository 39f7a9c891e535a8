// Small working replacement for the EZ GUI package: the animation that fades a SpriteText's colour.
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves a SpriteText's colour to a target colour over time. It runs as a coroutine on the text,
/// so the text's StopAllCoroutines stops it.
/// </summary>
public class FadeText : EZAnimation
{
	private SpriteText text;
	private Color dest;
	private Interpolator interp;
	private float duration;
	private float delay;
	private CompletionDelegate startDel;
	private CompletionDelegate endDel;

	/// <summary>
	/// Waits delay seconds, calls startDel, moves the text's colour from its colour at that moment to
	/// dest over duration seconds with interp, sets dest and calls endDel. The fade runs once
	/// whatever the mode.
	/// </summary>
	public static FadeText Do(SpriteText text, ANIM_MODE mode, Color dest, Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		FadeText fade = new FadeText();
		fade.text = text;
		fade.dest = dest;
		fade.interp = interp != null ? interp : GetInterpolator(EASING_TYPE.Linear);
		fade.duration = duration;
		fade.delay = delay;
		fade.startDel = startDel;
		fade.endDel = endDel;
		text.StartCoroutine(fade.Run());
		return fade;
	}

	private IEnumerator Run()
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		if (startDel != null)
		{
			startDel(this);
		}
		Color start = text.color;
		float elapsed = 0f;
		while (elapsed < duration)
		{
			yield return null;
			elapsed += Time.deltaTime;
			if (elapsed >= duration)
			{
				break;
			}
			text.SetColor(new Color(
				interp(elapsed, start.r, dest.r - start.r, duration),
				interp(elapsed, start.g, dest.g - start.g, duration),
				interp(elapsed, start.b, dest.b - start.b, duration),
				interp(elapsed, start.a, dest.a - start.a, duration)));
		}
		text.SetColor(dest);
		if (endDel != null)
		{
			endDel(this);
		}
	}
}
