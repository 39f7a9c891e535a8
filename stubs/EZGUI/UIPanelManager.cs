// Small working replacement for the EZ GUI package: the panel show modes.
/// <summary>
/// Holds the ways a UIPanel can be shown or dismissed.
/// </summary>
public static class UIPanelManager
{
	public enum SHOW_MODE
	{
		BringInForward,
		DismissBack
	}
}
