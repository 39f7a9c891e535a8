/*
 * Two option-screen controllers copy thumbstick tuning values between the shared
 * Options.Controls.Thumbstick entries and on-screen sliders. Each sets ID before base.Init, and
 * every GetData and SetData call passes that ID as the slot. Showing a controller with Hide(false)
 * loads values into its sliders, SaveData writes them back, and ResetToDefault reloads the sliders
 * after the base class resets. EZFirstController also splits its widgets into a left and a right
 * group and lets LStick and RStick swap which group is on screen, moving hidden widgets 1000 units
 * away rather than deactivating them.
 */
using UnityEngine;

public class EZFirstController : EZControllerBase
{
    public UISlider[] LeftSliders;
    public UISlider[] RightSliders;

    public SpriteText[] LeftTexts;
    public SpriteText[] RightTexts;

    public UIButton LStick;
    public UIButton RStick;

    bool leftHidden;
    bool rightHidden;

    /// <summary>
    /// Placement containers start deactivated when the component wakes.
    /// </summary>
    public void Awake()
    {
        for (int i = 0; i < PlacementContainers.Length; ++i)
            PlacementContainers[i].active = false;
    }

    public override void Init(Options.Controls.Thumbstick[] thumbsticks)
    {
        // ID is the slot index passed to every GetData and SetData call: 0 here and 1 for the
        // Xperia controller.
        ID = 0;
        base.Init(thumbsticks);
        LStick.AddInputDelegate(HandleLeftStick);
        RStick.AddInputDelegate(HandleRightStick);
    }

    void HideLeftStick(bool hide)
    {
        // The early return stops the 1000-unit offset from being applied twice. Without it, hiding
        // an already hidden group would push it a further 1000 units, and a single later show
        // would not bring it back.
        if (leftHidden == hide)
            return;
        leftHidden = hide;

        // Hiding adds (1000, 1000, 1000) to each slider and text position and showing subtracts
        // it. Positions return exactly to their start as long as hide and show alternate, which
        // the flag check above enforces.
        for (int i = 0; i < LeftSliders.Length; ++i)
            if(hide == false)
                LeftSliders[i].gameObject.transform.position -= new Vector3(1000f, 1000f, 1000f); 
            else
                LeftSliders[i].gameObject.transform.position += new Vector3(1000f, 1000f, 1000f); 
        for (int i = 0; i < LeftTexts.Length; ++i)
            if (hide == false)
                LeftTexts[i].gameObject.transform.position -= new Vector3(1000f, 1000f, 1000f); 
            else
                LeftTexts[i].gameObject.transform.position += new Vector3(1000f, 1000f, 1000f); 

        // The stick button of the hidden group is enabled so it can be tapped to bring that group
        // back, and the other button is disabled. Example: HideLeftStick(true) enables LStick and
        // disables RStick.
        LStick.controlIsEnabled = hide;
        RStick.controlIsEnabled = !hide;
    }

    void HideRightStick(bool hide)
    {
        if (rightHidden == hide)
            return;
        rightHidden = hide;

        for(int i = 0; i < RightSliders.Length; ++i)
            if (hide == false)
                RightSliders[i].gameObject.transform.position -= new Vector3(1000f, 1000f, 1000f); 
            else
                RightSliders[i].gameObject.transform.position += new Vector3(1000f, 1000f, 1000f); 
        for(int i = 0; i < RightTexts.Length; ++i)
            if (hide == false)
                RightTexts[i].gameObject.transform.position -= new Vector3(1000f, 1000f, 1000f); 
            else
                RightTexts[i].gameObject.transform.position += new Vector3(1000f, 1000f, 1000f);

        LStick.controlIsEnabled = !hide;
        RStick.controlIsEnabled = hide;
    }

    /// <summary>
    /// A tap or release on LStick shows the left group and hides the right; HandleRightStick does
    /// the reverse.
    /// </summary>
    void HandleLeftStick(ref POINTER_INFO ptr)
    {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            HideLeftStick(false);
            HideRightStick(true);
        }
    }
    void HandleRightStick(ref POINTER_INFO ptr)
    {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            HideLeftStick(true);
            HideRightStick(false);
        }
    }

    /// <summary>
    /// The mapping is fixed: left sliders take thumbstick 0 indices 0 and 3, and right sliders take
    /// thumbstick 1 indices 0 to 3. SetData writes back with the same mapping, so LeftSliders needs
    /// at least two elements and RightSliders at least four.
    /// </summary>
    void GetData()
    {
        LeftSliders[0].Value = Thumbsticks[0].GetData(ID, 0);   // Current Input influance
        LeftSliders[1].Value = Thumbsticks[0].GetData(ID, 3);   // Iput End point
        RightSliders[0].Value = Thumbsticks[1].GetData(ID, 0);   // Current Input influance
        RightSliders[1].Value = Thumbsticks[1].GetData(ID, 1);   // Input Drift Deadzone
        RightSliders[2].Value = Thumbsticks[1].GetData(ID, 2);   // Input Pull Towards Deadzone
        RightSliders[3].Value = Thumbsticks[1].GetData(ID, 3);   // Input End point
    }
    void SetData()
    {
        Thumbsticks[0].SetData(ID, 0, LeftSliders[0].Value);    // Current Input influance
        Thumbsticks[0].SetData(ID, 3, LeftSliders[1].Value);    // Iput End point
        Thumbsticks[1].SetData(ID, 0, RightSliders[0].Value);    // Current Input influance
        Thumbsticks[1].SetData(ID, 1, RightSliders[1].Value);    // Input Drift Deadzone
        Thumbsticks[1].SetData(ID, 2, RightSliders[2].Value);    // Input Pull Towards Deadzone
        Thumbsticks[1].SetData(ID, 3, RightSliders[3].Value);    // Input End point
    }
    public override void SaveData()
    {
        SetData();
    }
    public override void ResetToDefault()
    {
        base.ResetToDefault();
        GetData();
    }
    /// <summary>
    /// Shows whichever group is hidden, so both flags end false. After that, the
    /// HideLeftStick(true) call in Hide(false) is not skipped by its early return.
    /// </summary>
    public void ResetPositions()
    {
        if(rightHidden == true)
            HideRightStick(!rightHidden);

        if(leftHidden == true)
            HideLeftStick(!leftHidden);
    }
    public override void Hide(bool hide)
    {
        base.Hide(hide);
        if(hide == false)
        {
            GetData();
            // Each show starts with the left group moved away and LStick enabled to bring it back.
            HideLeftStick(true);
        }
        else
        {
            // Hiding restores both groups to their original positions without saving; SaveData has
            // to be called separately.
            ResetPositions();
        }
    }
}

public class EZXperiaController : EZControllerBase
{
    public UISlider[] Sliders;
    public SpriteText[] Texts;

    public void Awake()
    {
        for (int i = 0; i < PlacementContainers.Length; ++i)
            PlacementContainers[i].active = false;
    }

    public override void Init(Options.Controls.Thumbstick[] thumbsticks)
    {
        // This controller uses slot 1 and only thumbstick 1, and it has no stick switching.
        ID = 1;
        base.Init(thumbsticks);
    }

    void GetData()
    {
        // The four sliders map to thumbstick 1 indices 0 to 3, matching SetData below.
        Sliders[0].Value = Thumbsticks[1].GetData(ID, 0);   // Current Input influance
        Sliders[1].Value = Thumbsticks[1].GetData(ID, 1);   // Input Drift Deadzone
        Sliders[2].Value = Thumbsticks[1].GetData(ID, 2);   // Input Pull Towards Deadzone
        Sliders[3].Value = Thumbsticks[1].GetData(ID, 3);   // Input End point
    }
    void SetData()
    {
        Thumbsticks[1].SetData(ID, 0, Sliders[0].Value);    // Current Input influance
        Thumbsticks[1].SetData(ID, 1, Sliders[1].Value);    // Input Drift Deadzone
        Thumbsticks[1].SetData(ID, 2, Sliders[2].Value);    // Input Pull Towards Deadzone
        Thumbsticks[1].SetData(ID, 3, Sliders[3].Value);    // Input End point
    }
    public override void SaveData()
    {
        SetData();
    }
    public override void ResetToDefault()
    {
        base.ResetToDefault();
        GetData();
    }
    public override void Hide(bool hide)
    {
        base.Hide(hide);
        // Values are only loaded on show; hiding does not save them.
        if(hide == false)
        {
            GetData();
        }
    }
}
