// Small working replacement for the EZ GUI package: the button control.
/// <summary>
/// A button: a control whose text is its SpriteText child's text. Everything it does comes from
/// AutoSpriteControlBase.
/// </summary>
public class UIButton : AutoSpriteControlBase
{
}
