/*
 * Moves and turns a first-person player each frame from the ControlManager's current controller,
 * but only while the player's health is above zero. It passes fire to PlayerInformation, moves the
 * CharacterController relative to the player's facing, turns the body sideways and tilts
 * cameraPivot up and down. Start caches components and moves the player to playerSpawn if one is
 * set. OnEndGame disables the component, which stops Update.
 */
using UnityEngine;

public class ZombieCabinFPC : MonoBehaviour
{
	public float rotateSpeed= 455;
	public float forwardSpeed= 4;
	public float backwardSpeed= 1;
	public float sidestepSpeed= 1;
	
	public EZJoystick moveStick;
	public EZJoystickTap rotateStick;
	
	public Transform cameraPivot;
	public Transform playerSpawn;
	
	private float timer;
	
	private Transform thisTransform;
	private CharacterController characterController;
	private bool canShoot;
	private PlayerInformation playerInformation;
	
	private ControlManager controlManager;
	
	void Start()
	{
		playerInformation= LevelSpawnController.PlayerInformationInstance;
		thisTransform= gameObject.GetComponent<Transform>();
		characterController= gameObject.GetComponent<CharacterController>();
		controlManager = gameObject.GetComponent<ControlManager>();
		
		if(playerSpawn)
		{
			thisTransform.position= playerSpawn.position;
		}
		
		timer= 0;		
	}
	
	void Awake()
	{
		Reset();
	}
	
	public void Reset()
	{
		// controlManager is cached in Start, so Reset does nothing until Start has run.
		if(controlManager != null)
		{
			controlManager.Reset();
			controlManager.CurrentController.Activate();
		}
	}
	
	void OnEndGame()
	{
		enabled = false;
	}
	
	void Update()
	{
		if(playerInformation.GetCurrentHealth() > 0)
		{
			ControllerBase controller = controlManager.CurrentController;
			if(controller.Fire)
			{
				playerInformation.Fire();
			}
			
			Vector2 movementDirection= controller.MovementDirection;	
			Vector2 rotVector= controller.Rotation * Time.deltaTime;
			
			float movementForce = controller.MovementForce;
			if(movementForce > 0)
			{
				// Holding full force for half a second raises speed by half. The timer counts
				// while force is at least 1 and is capped at 0.5, where it gives a 1.5 multiplier;
				// any weaker push, or none, resets it.
				if( movementForce >= 1)
				{
					timer+= Time.deltaTime;
				}
				else
				{
					timer= 0;
				}
		
				Vector3 move= Vector3.zero;
				move.x = movementDirection.x;
				move.z = movementDirection.y;
				
				Vector3 directionVector = thisTransform.TransformDirection(move);
				directionVector.y= 0;
				// The stick input becomes a flattened world direction, turned 12 degrees about the
				// vertical axis before it is normalized.
				directionVector= Quaternion.AngleAxis(-12, Vector3.up) * directionVector;
				
				if(directionVector.magnitude != 0)
					directionVector.Normalize();
				
				Vector2 absMovementDir= Vector2.zero;

				absMovementDir.x = Mathf.Abs(movementDirection.x);
				absMovementDir.y = Mathf.Abs (movementDirection.y);

				float moveSpeedModifier = 1;
				if(timer >= .5f)
				{
					timer = .5f;
					moveSpeedModifier = 1.5f;
				}
				
				// The larger stick axis picks the speed. With direction (0.3, 0.9), force 1 and
				// the boost active, forward gives 4 times 0.9 times 1 times 1.5, or 5.4 units per
				// second before deltaTime.
				if(absMovementDir.y >= absMovementDir.x)
				{
					if(movementDirection.y > 0)
					{
						directionVector*= forwardSpeed * absMovementDir.y * movementForce * moveSpeedModifier;
					}
					else
					{
						directionVector*= backwardSpeed * absMovementDir.y * movementForce * moveSpeedModifier;
					}
				}
				else
				{
					directionVector*= sidestepSpeed * absMovementDir.x * movementForce * moveSpeedModifier;
				}
				
				directionVector*= Time.deltaTime;
				characterController.Move(directionVector);
			}
			else
			{
				timer = 0;
			}
			
			if(rotVector.sqrMagnitude != 0)
			{
				thisTransform.Rotate(0, rotVector.x, 0, Space.Self);
				// Horizontal rotation turns the whole player, while vertical rotation, negated,
				// tilts only the camera pivot.
				cameraPivot.Rotate(-rotVector.y, 0, 0);
			}
		}
	}
}
