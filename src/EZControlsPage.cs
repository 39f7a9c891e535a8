/// <summary>
/// Options page that lets the player page through controller setups, edit the one shown, reset it,
/// and pick it as the active steering. Init passes the shared thumbstick array to every controller,
/// and the stearing field then holds the index of the visible controller. ChangeStearing saves and
/// hides the current controller before showing the next. numControllers is one less than the
/// Controllers length, plus one on an Xperia Play, so the last controller can only be reached on
/// that device. Back saves the visible controller and the options before returning to the parent
/// page.
/// </summary>
public class EZControlsPage : EZOptionsPage
{
    public SpriteText ControllerText;
    public EZControllerBase[] Controllers;

    public UIButton SwipeArea;
    public UIButton ControlsLeft;
    public UIButton ControlsRight;

    public UIButton SetToDefault;
    public UIButton SetControlType;

    Options.Controls.Thumbstick[] thumbsticks;

    bool startSwipe;
    int stearing;
    int numControllers;

    public void Awake()
    {
        for (int i = 0; i < PlacementContainers.Length; ++i)
            PlacementContainers[i].active = false;
    }

    public override void Init(EZOptionsPage parent, EZOptions optionsHandler)
    {
        base.Init(parent, optionsHandler);

        thumbsticks = OptionsInstance.controls.thumbsticks;

        SwipeArea.AddInputDelegate(HandleSwipe);
        startSwipe = false;

        for(int i = 0; i < Controllers.Length; ++i)
            Controllers[i].Init(thumbsticks);
        numControllers = Controllers.Length - 1;
        if (LevelSpawnController.AndroidInputManagerInstance.IsXperiaPlay)
            ++numControllers;

        ControlsLeft.AddInputDelegate(HandleControlsLeft);
        ControlsRight.AddInputDelegate(HandleControlsRight);
        SetToDefault.AddInputDelegate(HandleSetToDefault);
        SetControlType.AddInputDelegate(HandleSetControlType);

        stearing = OptionsInstance.controls.CurrentStrearing;
    }

    /// <summary>
    /// A result of 0 resets the visible controller; any other value does nothing.
    /// </summary>
    public void ConfirmationResult(int result)
    {
        if(result == 0)
            Controllers[stearing].ResetToDefault();
    }

    /// <summary>
    /// Paging needs at least two reachable controllers. A press arms the swipe, and the first drag
    /// whose delta magnitude exceeds 10 disarms it, so one swipe changes the selection at most
    /// once. A negative x delta goes to the previous controller.
    /// </summary>
    void HandleSwipe(ref POINTER_INFO ptr)
    {
        if (numControllers <= 1)
            return;

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            startSwipe = true;
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG &&
            ptr.inputDelta.magnitude > 10f &&
            startSwipe)
        {
            startSwipe = false;
            if(ptr.inputDelta.x < 0f) ChangeStearing(-1);
            else ChangeStearing(1);
        }
    }

    void HandleControlsLeft(ref POINTER_INFO ptr)
    {
        if (numControllers <= 1)
            return;

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
            ChangeStearing(-1);
    }
    void HandleControlsRight(ref POINTER_INFO ptr)
    {
        if (numControllers <= 1)
            return;

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
            ChangeStearing(1);
    }

    void HandleSetToDefault(ref POINTER_INFO ptr)
    {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
            Controllers[stearing].ResetToDefault();
    }
    void HandleSetControlType(ref POINTER_INFO ptr)
    {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            // Commits the visible controller as the active steering and disables the button, since
            // the shown controller now matches the active one.
            OptionsInstance.controls.CurrentStrearing = stearing;
            SetControlType.controlIsEnabled = false;
        }
    }

    void ChangeStearing(int direction)
    {
        if (numControllers <= 1)
            return;

        // Saving before the index changes writes the sliders back to the slot of the controller
        // being left.
        Controllers[stearing].SaveData();
        Controllers[stearing].Hide(true);

        // Wraps the index in both directions. With numControllers 3, stearing 2 plus 1 gives 0.
        // Stearing 0 minus 1 gives -1 % 3 = -1 in C#, which the next line turns into 2.
        stearing = (stearing + direction) % numControllers;
        if (stearing < 0) stearing = numControllers - 1;
        SetControlText();

        Controllers[stearing].Hide(false);

        // The select button is enabled only when the shown controller differs from the active one,
        // and never on an Xperia Play.
        bool enableSelect = !(stearing == OptionsInstance.controls.CurrentStrearing);
        if (LevelSpawnController.AndroidInputManagerInstance.IsXperiaPlay)
            enableSelect = false;
        SetControlType.controlIsEnabled = enableSelect;
    }

    public override EZOptionsPage Back()
    {
        Controllers[stearing].SaveData();
        OptionsInstance.Save();
        return base.Back();
    }
    public override void Show()
    {
        Hide(false);
        base.Show();

        SetControlType.gameObject.SetActiveRecursively(false);
    }

    void SetControlText()
    {
        // The label is "XPERIA PLAY" only for the last reachable controller on an Xperia Play.
        // Otherwise a letter comes from the index; for example, stearing 1 gives "CONTROL TYPE B".
        string specialControlsText = string.Empty;
        if (LevelSpawnController.AndroidInputManagerInstance.IsXperiaPlay &&
            stearing == numControllers - 1)
            specialControlsText = "XPERIA PLAY";

        if (specialControlsText == string.Empty)
            ControllerText.Text = "CONTROL TYPE " + (char)('A' + stearing);
        else
            ControllerText.Text = specialControlsText;
    }
    public override void Hide(bool val)
    {
        base.Hide(val);
        if(val == false)
            SetControlText();
        // The enabled state follows the same rule as in ChangeStearing, except that no Xperia Play
        // check is applied here.
        SetControlType.controlIsEnabled = !(stearing == OptionsInstance.controls.CurrentStrearing);
        SetControlType.gameObject.SetActiveRecursively(false);
        
        // Only the visible controller receives the state, which makes it load its sliders when
        // shown.
        Controllers[stearing].Hide(val);
    }
}
