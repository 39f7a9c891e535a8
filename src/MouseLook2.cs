/*
 * While health is above zero, rotates this object and a camera pivot from the mouse axes. Yaw and
 * pitch are accumulated, clamped every frame, and rebuilt into rotations from identity base
 * rotations rather than added to the current rotation, so the clamp limits bound the final angles.
 * In MouseXAndY mode yaw turns this object about the up axis and pitch turns cameraPivot about
 * Vector3.left. The single-axis modes apply only one of the two.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook2 : MonoBehaviour
{
    public enum RotationAxes
    {
        MouseXAndY = 0,
        MouseX = 1,
        MouseY = 2
    }
    EZJoystickTap joystick;
    public RotationAxes axes = RotationAxes.MouseXAndY;
    public float sensitivityX = 15.326744f;
    public float sensitivityY = 15.674523f;

    public float minimumX = -360f;
    public float maximumX = 360f;

    public float minimumY = -60f;
    public float maximumY = 60f;

    public Transform cameraPivot;
    
    PlayerInformation playerInformation;
    
    float rotationX = 0F;
    float rotationY = 0F;

    Quaternion originalRotationPlayer;
    Quaternion originalRotationCamera;

    void Start()
    {
        // Make the rigid body not change rotation
        if (rigidbody)
            rigidbody.freezeRotation = true;
        originalRotationPlayer = Quaternion.identity;
        originalRotationCamera = Quaternion.identity;
        playerInformation = LevelSpawnController.PlayerInformationInstance;
        joystick = GameObject.Find("JoyRight").GetComponent<EZJoystickTap>();
    }

    void Update()
    {
        if (playerInformation.GetCurrentHealth() > 0)
        {
            Vector3 additionalRotation;
            additionalRotation = new Vector3();

            if (axes == RotationAxes.MouseXAndY)
            {
                additionalRotation.x = Input.GetAxis("Mouse X") * sensitivityX;
                additionalRotation.y = Input.GetAxis("Mouse Y") * sensitivityY;
                rotationX += additionalRotation.x;
                rotationY += additionalRotation.y;

                // The stored totals are clamped, not just the output. After turning past a limit,
                // reversing moves the view at once instead of first working off the overshoot.
                rotationX = ClampAngle(rotationX, minimumX, maximumX);
                rotationY = ClampAngle(rotationY, minimumY, maximumY);

                Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
                Quaternion yQuaternion = Quaternion.AngleAxis(rotationY, Vector3.left);

                transform.localRotation = originalRotationPlayer * xQuaternion;
                cameraPivot.localRotation = originalRotationCamera * yQuaternion;
            }
            else if (axes == RotationAxes.MouseX)
            {
                additionalRotation.x = Input.GetAxis("Mouse X") * sensitivityX;
                rotationX += additionalRotation.x;
                rotationX = ClampAngle(rotationX, minimumX, maximumX);

                Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
                // This mode composes yaw with originalRotationCamera. Both base rotations are
                // identity, so the result equals using the player base.
                transform.localRotation = originalRotationCamera * xQuaternion;
            }
            else
            {
                additionalRotation.y = Input.GetAxis("Mouse Y") * sensitivityY;
                rotationY += additionalRotation.y;
                rotationY = ClampAngle(rotationY, minimumY, maximumY);

                Quaternion yQuaternion = Quaternion.AngleAxis(rotationY, Vector3.left);
                cameraPivot.localRotation = originalRotationCamera * yQuaternion;
            }
        }
    }

    /// <summary>
    /// Shifts the angle by one turn only when it lies beyond plus or minus 360, then clamps it. For
    /// example, 370 becomes 10 before clamping, and a pitch of 75 with the default limits clamps to
    /// 60.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
