// Small working replacement for the EZ GUI package: the base of the controls (input delegates, enabled and hidden state, colour, text).
using UnityEngine;

/// <summary>
/// A control: a component that takes pointer input through its input delegates, can be hidden and
/// disabled, has a colour and may carry a SpriteText child for its text.
/// </summary>
public class AutoSpriteControlBase : MonoBehaviour, IUIObject
{
	/// <summary>While false the control ignores pointer input.</summary>
	public bool controlIsEnabled = true;

	/// <summary>The control's tint; SetColor or a plain assignment changes it.</summary>
	public Color color = new Color(1f, 1f, 1f, 1f);

	private EZInputDelegate inputDelegate;
	private bool hidden;
	private SpriteText text;
	private string ownText = string.Empty;

	protected virtual void Awake()
	{
		FindSpriteText();
	}

	/// <summary>
	/// The first SpriteText on this object or below it, active or not; null when there is none.
	/// </summary>
	public SpriteText spriteText
	{
		get
		{
			if (text == null)
			{
				FindSpriteText();
			}
			return text;
		}
	}

	/// <summary>
	/// The text of the spriteText child; a control without one keeps the string itself.
	/// </summary>
	public string Text
	{
		get
		{
			SpriteText t = spriteText;
			return t != null ? t.Text : ownText;
		}
		set
		{
			SpriteText t = spriteText;
			if (t != null)
			{
				t.Text = value;
			}
			else
			{
				ownText = value == null ? string.Empty : value;
			}
		}
	}

	/// <summary>The control's tint, read-only; the same as color.</summary>
	public Color Color
	{
		get
		{
			return color;
		}
	}

	public virtual void SetColor(Color c)
	{
		color = c;
	}

	/// <summary>
	/// Hides (true) or shows (false) the control and its text. A hidden control takes no input.
	/// </summary>
	public virtual void Hide(bool tf)
	{
		hidden = tf;
		SpriteText t = spriteText;
		if (t != null)
		{
			t.Hide(tf);
		}
	}

	public bool IsHidden()
	{
		return hidden;
	}

	/// <summary>
	/// Adds a delegate that is called with every pointer event the control accepts.
	/// </summary>
	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	/// <summary>
	/// The sprite has nothing to free here; the control is hidden and drops its input delegates.
	/// </summary>
	public void Delete()
	{
		Hide(true);
		inputDelegate = null;
	}

	/// <summary>
	/// True while the control takes input: its object is active in the hierarchy, it is shown (not
	/// hidden, no dismissed UIPanel on it or above it) and controlIsEnabled.
	/// </summary>
	internal bool AcceptsInput()
	{
		return controlIsEnabled && UIManager.IsShown(this);
	}

	/// <summary>
	/// Hands a pointer event to the input delegates, only while the control accepts input.
	/// </summary>
	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (!AcceptsInput())
		{
			return;
		}
		ptr.targetObj = this;
		if (inputDelegate != null)
		{
			inputDelegate(ref ptr);
		}
	}

	private void FindSpriteText()
	{
		SpriteText[] texts = GetComponentsInChildren<SpriteText>(true);
		text = texts != null && texts.Length > 0 ? texts[0] : null;
	}
}
