/*
 * While health is above zero, moves the CharacterController from the Horizontal and Vertical axes
 * and calls PlayerInformation.Fire for the Fire1 button or the F key.
 */
using UnityEngine;

public class FPSWalker : MonoBehaviour
{
	public float speed = 6.0f;
	
	private Vector3 moveDirection = Vector3.zero;
	public CharacterController controller;
    PlayerInformation playerInformation;
    
    EZJoystick joystick;

    // Use this for initialization
    void Start()
    {
        playerInformation = LevelSpawnController.PlayerInformationInstance;
        joystick = GameObject.Find("JoyLeft").GetComponent<EZJoystick>();
    }
    
    
    // Update is called once per frame
    void Update()
    {
        if (playerInformation.GetCurrentHealth() > 0)
        {
            moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            // The input is turned into world space by the player's transform, then rotated a
            // further -12 degrees about the vertical axis.
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection = Quaternion.AngleAxis(-12.0f, Vector3.up) * moveDirection;

            moveDirection *= speed;
            moveDirection.y = 0;

            // FIRE
            if (Input.GetButton("Fire1"))
                playerInformation.Fire();
            if (Input.GetKey(KeyCode.F))
                playerInformation.Fire();

            // After normalizing, the step is the unit direction times deltaTime times 3. Because
            // speed is applied before normalization, any nonzero input moves at 3 units per second
            // whatever speed is set to.
            if (moveDirection.magnitude != 0)
                moveDirection.Normalize();

            controller.Move(moveDirection * Time.deltaTime * 3f);

            //SECOND MOVE EXPERIMENT
            moveDirection = Vector3.zero;
            if (Input.GetKey(KeyCode.A))
                moveDirection.x -= 1;
            if (Input.GetKey(KeyCode.D))
                moveDirection.x += 1;
            if (Input.GetKey(KeyCode.W))
                moveDirection.y += 1;
            if (Input.GetKey(KeyCode.S))
                moveDirection.y -= 1;

            if (moveDirection.magnitude != 0)
                moveDirection.Normalize();
        }
    }
}
