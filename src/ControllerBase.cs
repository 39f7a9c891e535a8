/*
 * Base for input controllers. Subclasses fill the protected movement and rotation fields, and
 * callers read them through the public properties. Awake starts each controller inactive, Activate
 * loads the control options and re-enables it, and Reset zeroes all input values.
 */
using UnityEngine;
 
class ControllerBase:MonoBehaviour
{
	protected Options.Controls ControlInstance;
	
	protected Vector2 _movementDirection;
	protected Vector2 _rotationVector;
	protected float _movementForce;
	
	protected int ID;
	
	public virtual void Awake()
	{
		Deactivate();
	}

	public virtual void Activate()
	{
		ControlInstance = LevelSpawnController.OptionsInstance.controls;
		
		gameObject.active = true;
	}

	public virtual void Deactivate()
	{
		gameObject.active = false;
	}
	
	public virtual void Reset()
	{
		_movementDirection = Vector2.zero;
		_rotationVector = Vector2.zero;
		_movementForce = 0f;
	}

	public Vector2 MovementDirection
	{
		get { return _movementDirection; }
	}

	public float MovementForce
	{
		get { return _movementForce; }
	}

	public virtual Vector2 Rotation
	{
		get {return _rotationVector; }
	}

	public virtual bool Fire
	{
		get { return false; }
	}
} 
