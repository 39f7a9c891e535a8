using UnityEngine;

/// <summary>
/// Touch joystick that gives a direction, a force from 0 to 1, and a one-shot tap flag.
/// </summary>
public class EZJoystick : MonoBehaviour 
{
	[System.Flags]
	public enum FlagTypes
	{
		FromTouch = 1 << 0,
		DeadZone = 1 << 1,
		TapTimer = 1 << 2,
	}
	
	public UIButton 	joystick;
	public Vector2		savedStartPos;			// The position we will revert to when touch ends
	public float 		force;					// The amount of pressure the player's finger is putting on the joystick
	public Transform	joyMeshTransform;
	public Transform	joystickImage;
	public Vector2		direction;
	public Vector2		modifier;
	
	public float 		distanceAllowed = 4.0f;
	public Vector3 		tempPos = Vector3.zero;
	
	public bool 		Dragging;
	public bool 		initialized;
	
	bool				tap = false;
	
	public float		TapTime = 0.33f;
	
	public float DeadZone = 0.1f;
	
	private float 		tapTimer = 0.0f;
	
	public FlagTypes	Flags;
	
	/// <summary>
	/// Reading Tap clears it, so each tap is reported only once.
	/// </summary>
	public bool Tap
	{
		get
		{
			bool retVal = tap;
			tap = false;
			return retVal;
			
		}
		
	}
		
	void Start()
	{
		// Scales pixels to joystick units; for example, on a 480-pixel-wide screen, 30/480 gives
		// 0.0625 units per pixel.
		modifier = new Vector2(30.0f/ Screen.width, 20.0f / Screen.height);
		Dragging = false;
		tap = false;
		tapTimer = 0.0f;
	}
	
	void Awake()
	{
		joystick.AddInputDelegate( TouchHandler );
		
		// SET THE START POSITION OF THE JOYSTICK
		savedStartPos = new Vector2(joyMeshTransform.position.x, joyMeshTransform.position.y);
		 
		initialized = false;
	}
	
	public void Reset()
	{
		// Reset variables & joystick position
		Dragging = false;
		force = 0.0f;
		direction *= 0;
		
		if( initialized )
		{
			tempPos.x = savedStartPos.x;
			tempPos.y = savedStartPos.y;
			tempPos.z = joyMeshTransform.position.z;
			joyMeshTransform.position = tempPos;
			
			tempPos.z = joystickImage.position.z;
			joystickImage.position = tempPos;
		}
	}
	
	public void SetStartPos()
	{
		savedStartPos = new Vector2(joyMeshTransform.position.x, joyMeshTransform.position.y);
		Reset();
	}
	
	void Update()
	{
		if ((Flags & FlagTypes.TapTimer) != 0)
		{
			tapTimer = Mathf.Max(0, tapTimer - Time.deltaTime);
		}
	}
	
	/**
	 * TouchHandler - States and manages touch control
	 */
	public void TouchHandler( ref POINTER_INFO ptr )
	{
		
		//ptr.devicePos is the touch position on the screen
		//ptr.pos is the touch position transformed into world coordinates
	 	// Make sure we store the start position (could have changed)
		if( !initialized )
        {
            savedStartPos = new Vector2(joyMeshTransform.position.x, joyMeshTransform.position.y);
            initialized = true;
		}
		
		// Ignore unchanged input while dragging
		if (Dragging && ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE)
			return;
		
		switch( ptr.evt )
		{
			// A move without a drag, or any release, puts the stick back in its rest position.
			case POINTER_INFO.INPUT_EVENT.NO_CHANGE:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.MOVE:
			case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				Reset();
				break;
			
			// finger did press down on our joystick
			case POINTER_INFO.INPUT_EVENT.PRESS:
				if ((Flags & FlagTypes.TapTimer) != 0)
				{
					tapTimer = TapTime;
				}
				break;
				
			// finger is dragged while held on our joystick
			case POINTER_INFO.INPUT_EVENT.DRAG:
				Vector2 dir = Vector2.zero;
				
				if ((Flags & FlagTypes.FromTouch) != 0)
				{
					// FromTouch measures the drag from where the finger first pressed; otherwise
					// it is measured from the screen centre against the saved rest position.
					dir = new Vector2((ptr.devicePos.x-ptr.origPos.x)*modifier.x, (ptr.devicePos.y-ptr.origPos.y)*modifier.y);
				}
				else
				{
					dir = new Vector2((ptr.devicePos.x-Screen.width*0.5f)*modifier.x-savedStartPos.x, (ptr.devicePos.y-Screen.height*0.5f)*modifier.y-(savedStartPos.y+20));
				}
				
				// With distanceAllowed 4, a drag of length 6 is capped to 4 and gives force 1.
				float distance = Mathf.Min(dir.magnitude, distanceAllowed );
				
				if( distance != 0 )
					dir.Normalize();
				
				direction = dir;					// e.x joystick direction
				
				distance = Mathf.Min( distance, distanceAllowed );		// clamps values to be at most "distanceAllowed"
				force = distance / distanceAllowed;						// joystick force would be between 0 and 1
				
				if ((Flags & FlagTypes.DeadZone) != 0)
				{
					// If it is in the deadzone, clear everything out
					if (force < DeadZone)
					{
						direction = Vector2.zero;
						distance = 0;
						force = 0;
					}
					else
					{
						// Rescale the force outside the dead zone to the full range
						force -= DeadZone;
						
						// With a dead zone of 0.1, a force of 0.55 becomes (0.55-0.1)/0.9 = 0.5.
						force *= 1.0f / (1.0f - DeadZone);
					}
				}
				
				dir *= distanceAllowed * force;
				SetJoystickPositions(new Vector2(savedStartPos.x, savedStartPos.y) + dir);
				
				Dragging = true;
				
				break;
			case POINTER_INFO.INPUT_EVENT.TAP:
				// With TapTimer set, a tap counts only if it comes within TapTime of the press.
				if ((Flags & FlagTypes.TapTimer) != 0)
				{
					if (tapTimer > 0.0f)
					{
						tap = true;
					}
				}
				else
				{
					tap = true;
				}
				Reset();
				break;
		}
	}
	
	protected void SetJoystickPositions( Vector2 pos )
	{
		tempPos.x = pos.x;
		tempPos.y = pos.y;
		tempPos.z = joyMeshTransform.position.z;
        joyMeshTransform.position = tempPos;
			
		tempPos.z = joystickImage.position.z;
        joystickImage.position = tempPos;
	}
}
