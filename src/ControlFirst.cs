/*
 * Twin-stick touch controller. The move stick sets the movement direction and force. The rotate
 * stick sets an aim vector, shaped by a Bezier response curve and scaled per axis by the saved
 * thumbstick options. A tap on the rotate stick counts as fire. Activate copies the sensitivity
 * and dead-zone options into the sticks each time it runs.
 */
using UnityEngine;
 
class ControlFirst:ControllerBase
{
	public EZJoystick moveStick;
	public EZJoystick rotateStick;
	
	public EZScreenPlacement container;
	
	private BezierCurve aimCurve;
	
	private Options.Controls.Thumbstick[] thumbsticks;
	
	public override void Awake()
	{
		ID = 0;

		aimCurve = new BezierCurve();
		// Control points from (0,0) to (1,1) for the aim response curve that Update samples with
		// the stick force.
		Vector2[] path = new Vector2[]
		{
			Vector2.zero,
			new Vector2(0.1f,0),
			new Vector2(0.6f,0.5f),
			new Vector2(0.8f,1f),
			Vector2.one
		};
		aimCurve.SetPath(path);

		thumbsticks = LevelSpawnController.OptionsInstance.controls.thumbsticks;
		
		// base.Awake deactivates the controller, so the curve and the options are set up before it
		// goes inactive.
		base.Awake();
	}

	public override void Reset()
	{
		base.Reset();
		moveStick.Reset();
		rotateStick.Reset();
	}

	public override void Activate()
	{
		base.Activate();
		moveStick.Flags = EZJoystick.FlagTypes.FromTouch|EZJoystick.FlagTypes.DeadZone;
		moveStick.Flags |= EZJoystick.FlagTypes.TapTimer;
		// A saved value v gives an allowed drag distance of (1 − v)·4 + 1: 5 at v = 0 and 1 at v =
		// 1. The dead zone is half the saved dead-zone value.
		moveStick.distanceAllowed = (1f - thumbsticks[(int)Options.Controls.PlayerAction.Movement].GetData(ID,0))*4f + 1f;
		moveStick.DeadZone = thumbsticks[(int)Options.Controls.PlayerAction.Movement].GetData(ID,Options.Controls.Thumbstick.Deadzone)*0.5f;
		moveStick.gameObject.SetActiveRecursively(true);

		// The rotate stick shares the move stick's touch, dead-zone and tap flags.
		rotateStick.Flags = moveStick.Flags;
		rotateStick.DeadZone = thumbsticks[(int)Options.Controls.PlayerAction.Rotation].GetData(ID,Options.Controls.Thumbstick.Deadzone)*0.5f;
		rotateStick.distanceAllowed = (1f - thumbsticks[(int)Options.Controls.PlayerAction.Rotation].GetData(ID,0))*4f + 1f;
		rotateStick.gameObject.SetActiveRecursively(true);
	}	

	public override void Deactivate()
	{
		base.Deactivate();
		moveStick.gameObject.SetActiveRecursively(false);
		rotateStick.gameObject.SetActiveRecursively(false);
	}

	public override bool Fire
	{
		get {return rotateStick.Tap;}
	}

	private void Update()
	{
		if (moveStick.Dragging)
		{
			_movementDirection = moveStick.direction;
			_movementForce = moveStick.force;
		}
		else
		{
			_movementDirection = Vector2.zero;
			_movementForce = 0f;
		}
		
		if (rotateStick.Dragging)
		{
			_rotationVector = rotateStick.direction*aimCurve.Interpolate(rotateStick.force).y;
			// Each axis is multiplied by 50 plus 250 times its saved maximum; a saved value of 0.4
			// gives 150.
			_rotationVector.x *= 50f + thumbsticks[(int)Options.Controls.PlayerAction.Rotation].GetData(ID,Options.Controls.Thumbstick.MaxX)*250f;
			_rotationVector.y *= 50f + thumbsticks[(int)Options.Controls.PlayerAction.Rotation].GetData(ID,Options.Controls.Thumbstick.MaxY)*250f;
		}
		else
		{
			_rotationVector = Vector2.zero;
		}
	}
}
