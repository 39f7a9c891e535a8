// Small working replacement for the EZ GUI package: the plain picture component.
using UnityEngine;

/// <summary>
/// A picture on screen with a colour; it can be hidden. It takes no input.
/// </summary>
public class SimpleSprite : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);

	private bool hidden;

	public void SetColor(Color c)
	{
		color = c;
	}

	public void Hide(bool tf)
	{
		hidden = tf;
	}

	public bool IsHidden()
	{
		return hidden;
	}
}
