using UnityEngine;

/// <summary>
/// A Mobile Joystick
/// </summary>
public class LeftJoystick : MonoBehaviour
{
    /// <summary>
    /// Define a Boundary. Stores Min & Max point.
    /// </summary>
    public class Boundary
    {
        public Vector2 min = Vector2.zero;
        public Vector2 max = Vector2.zero;
    }

    /// <summary>
    /// Shared list of all joysticks, so a finger latched by one is released by the others.
    /// </summary>
    static private LeftJoystick[] joysticks;					// A static collection of all joysticks
    static private bool enumeratedJoysticks = false;

    public bool       touchPad = false;

    public Rect       touchZone;
    public Vector2    deadZone = Vector2.zero;	    // Control when position is output.
    public bool       normalize = false;
    public Vector2    position;			            // [-1, 1] in x,y

    private int       lastFingerId = -1;			// Finger last used for this joystick                     
    private float     tapTimeWindow = 0;			// How much time there is left for a tap to occur

    public int        tapCount;

    private GUITexture        gui = null;               // Joystick graphic.
    private Rect              defaultRect;		    // Default position / extents of the joystick graphic.

    private static float tapTimeDelta = 0.1f;		    // Time allowed between taps

    private Vector2   guiTouchOffset;               // Offset to apply to touch input.
    private Vector2   guiCenter;                    // Center of joystick
    private Vector2   guiTouchPos = new Vector2(0, 0);

    Boundary          guiBoundary = new Boundary();     // Boundary for joystick.

    Rect              pixelInsetTemp = new Rect(0,0,0,0);   // reuse for joystick pixel insetting.

    void Start()
    {
        // Cache this component at startup instead of looking up every frame. 
        gui = gameObject.GetComponent<GUITexture>();
        
        // Store the default rect for the gui, so we can snap back to it.
        defaultRect = gui.pixelInset;
        
        // The transform's viewport position is folded into the pixel rect and the transform
        // zeroed, so the graphic is placed by pixelInset alone.
        defaultRect.x += transform.position.x * Screen.width;
        defaultRect.y += transform.position.y * Screen.height;

        gameObject.transform.position = Vector3.zero;

        transform.position = new Vector3(0.0f, 0.0f, 0.0f);

        // Offset used to center the joystick's graphic with the user's finger
        guiTouchOffset.x= defaultRect.width * 0.5f;
        guiTouchOffset.y= defaultRect.height * 0.5f;

        // Cache the center of the graphic relative to the screen
        guiCenter.x = defaultRect.x + guiTouchOffset.x;
        guiCenter.y = defaultRect.y + guiTouchOffset.y;
    
        // Calculate the joystick boundary used so the finger doesn't leave the joystick graphic while still touching it.
        // This is just for cosmetics and slightly improves usability.
        guiBoundary.min.x = defaultRect.x - guiTouchOffset.x;
        guiBoundary.max.x = defaultRect.x + guiTouchOffset.x;
        guiBoundary.min.y = defaultRect.y - guiTouchOffset.y;
        guiBoundary.max.y = defaultRect.y + guiTouchOffset.y;
    }

    /// <summary>
    /// Clearing the flag makes every joystick re-collect the list, dropping the disabled one.
    /// </summary>
    public void Disable()
    {
        gameObject.active = false;
        enumeratedJoysticks = false;
    }

    public void ResetJoystick()
    {
        // Release the finger control and set the joystick back to the default position
        gui.pixelInset = defaultRect;
        lastFingerId = -1;
        position = Vector2.zero;
    }

    public bool IsFingerDown()
    {
        return (lastFingerId != -1);
    }

    /// <summary>
    /// Called by another joystick that took this finger; only the joystick holding that finger
    /// resets.
    /// </summary>
    public void LatchedFinger(int fingerId)
    {
        // If another joystick has latched this finger, then we must release it
        if (lastFingerId == fingerId)
            ResetJoystick();
    }

    void Update()
    {
        // The joystick list is rebuilt lazily on the first update after it is cleared.
        if (!enumeratedJoysticks)
        {
            // Collect all joysticks in the game, so we can relay finger latching messages
            joysticks = FindObjectsOfType(typeof(LeftJoystick)) as LeftJoystick[];
            enumeratedJoysticks = true;
        }

        int touchCount = Input.touchCount;

        // Adjust the tap time window while it still available
        if (tapTimeWindow > 0)
            tapTimeWindow -= Time.deltaTime;
        else
            tapCount = 0;

        // With no touches the joystick snaps back to rest and its output returns to zero.
        if (touchCount == 0)
            ResetJoystick();
        else
        {
            for (int i = 0; i < touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                guiTouchPos = touch.position - guiTouchOffset;
                
                bool shouldLatchFinger = false;

                if (gui.HitTest(touch.position))
                    shouldLatchFinger = true;
                
                // Latch the finger if this is a new touch
                if (shouldLatchFinger && (lastFingerId == -1 || lastFingerId != touch.fingerId))
                {

                    lastFingerId = touch.fingerId;

                    // Accumulate taps if it is within the time window
                    if (tapTimeWindow > 0)
                        tapCount++;
                    else
                    {
                        tapCount = 1;
                        tapTimeWindow = tapTimeDelta;
                    }

                    // Tell other joysticks we've latched this finger
                    foreach (LeftJoystick j in joysticks)
                    {
                        if (j != this)
                            j.LatchedFinger(touch.fingerId);
                    }
                }

                // Only the latched finger moves the graphic; it is clamped to the boundary and
                // reset on end or cancel.
                if (lastFingerId == touch.fingerId)
                {
                    // Adjust the tap count to equal what android has since we might be a tap count higher from the last tap window
                    if (touch.tapCount > tapCount)
                        tapCount = touch.tapCount;
                    
                    // The controls for this finger
                    pixelInsetTemp.x = Mathf.Clamp(guiTouchPos.x, guiBoundary.min.x, guiBoundary.max.x);
                    pixelInsetTemp.y = Mathf.Clamp(guiTouchPos.y, guiBoundary.min.y, guiBoundary.max.y);
                    pixelInsetTemp.width = gui.pixelInset.width;
                    pixelInsetTemp.height = gui.pixelInset.height;
                    gui.pixelInset = pixelInsetTemp;

                    // Check for release
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        ResetJoystick();
                }
            }
        }

        // Output is the offset from rest divided by half the graphic size, so it lies in [-1, 1];
        // a touch pad keeps whatever position was set elsewhere.
        if (!touchPad)
        {
            position.x = (gui.pixelInset.x + guiTouchOffset.x - guiCenter.x) / guiTouchOffset.x;
            position.y = (gui.pixelInset.y + guiTouchOffset.y - guiCenter.y) / guiTouchOffset.y;
        }

        float absPosX = Mathf.Abs(position.x);
        float absPosY = Mathf.Abs(position.y);
        
        // Adjust the position if it's in the dead zone
        if (absPosX < deadZone.x)
        {
            position.x = 0f;
        }

        if (absPosY < deadZone.y)
        {
            position.y = 0f;
        }
    }
}
