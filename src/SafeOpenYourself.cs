/*
 * Swings a safe door open over one second of fixed-step time and shows or hides the child named
 * Plane01. Restart puts the door back to the rotation captured in Awake and Start.
 */
using UnityEngine;

public class SafeOpenYourself : MonoBehaviour
{
    public bool OpenSafe = false;
    public Transform SafeDoor;

    float elapsedTime = 0f;
    bool isOpen = false;

    Quaternion oriRotation;

    void Start()
    {
        elapsedTime = 0;
        isOpen = false;
        oriRotation = SafeDoor.rotation;
    }

    void Awake()
    {
        oriRotation = SafeDoor.rotation;
    }

    public void Restart()
    {
        elapsedTime = 0;
        isOpen = false;
        SafeDoor.rotation = oriRotation;

        Transform t = transform.Find("Plane01");
        if (t != null)
        {
            t.gameObject.renderer.enabled = true;
        }
    }

    void FixedUpdate()
    {
        if (OpenSafe)
        {
            // Each step adds at most one second. At elapsedTime 0.5 the door sits at -60 degrees
            // about Y, and it stops at -120 once elapsedTime reaches 1.
            elapsedTime += Mathf.Min(1f, Time.fixedDeltaTime);
            SafeDoor.rotation = Quaternion.AngleAxis(-120 * elapsedTime, new Vector3(0, 1, 0)) * Quaternion.Euler(new Vector3(270, 0, 0));
            if (elapsedTime >= 1)
            {
                OpenSafe = false;
                isOpen = true;
            }
        }
    }

    public void Open()
    {
        // isOpen becomes true only after the swing finishes, so calling Open mid-swing plays the
        // sound again.
        if (isOpen)
        {
            return;
        }

        LevelSpawnController.AudioControllerInstance.PlaySafeSound(true);

        OpenSafe = true;
    }

    public void RemoveRifle()
    {
        Transform t = transform.Find("Plane01");
        if (t != null)
        {
            t.gameObject.renderer.enabled = false;
        }
    }

    public bool IsOpen
    {
        get
        {
            return isOpen;
        }
    }
}
