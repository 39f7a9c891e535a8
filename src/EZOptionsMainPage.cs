/// <summary>
/// Top-level options page. Its first button hides this page, records Pages[0] as the handler's
/// current page node, and shows that page. Show reactivates the page through Hide(false) before the
/// base transition runs.
/// </summary>
public class EZOptionsMainPage : EZOptionsPage 
{
    public UIButton[] buttons;

    public void Awake()
    {
        for (int i = 0; i < PlacementContainers.Length; ++i)
            PlacementContainers[i].active = false;
    }

    public override void Init(EZOptionsPage parent, EZOptions optionsHandler)
    {
        base.Init(parent, optionsHandler);
        buttons[0].AddInputDelegate(HandleControls);
    }

    void HandleControls(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            Hide(true);
            OptionsHandler.PageNode = Pages[0];     // Control Page
            Pages[0].Show();
        }
    }

    public override void Show()
    {
        Hide(false);
        base.Show();
    }
    public override void Hide(bool val)
    {
        base.Hide(val);
    }
}
