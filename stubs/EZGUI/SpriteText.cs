// Small working replacement for the EZ GUI package: the text component.
using UnityEngine;

/// <summary>
/// A line (or lines) of text on screen with a colour; it can be hidden.
/// </summary>
public class SpriteText : MonoBehaviour
{
	/// <summary>The text shown; Text reads and writes it.</summary>
	public string text = string.Empty;

	/// <summary>The text's colour; SetColor or a plain assignment changes it.</summary>
	public Color color = new Color(1f, 1f, 1f, 1f);

	// How wide one character is in world units (there is no font here).
	private const float CharacterWidth = 0.5f;

	private bool hidden;

	public string Text
	{
		get
		{
			return text;
		}
		set
		{
			text = value == null ? string.Empty : value;
		}
	}

	/// <summary>
	/// The width of the widest line in world units: its character count times half a unit.
	/// </summary>
	public float TotalWidth
	{
		get
		{
			int widest = 0;
			foreach (string line in text.Split('\n'))
			{
				if (line.Length > widest)
				{
					widest = line.Length;
				}
			}
			return widest * CharacterWidth;
		}
	}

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
