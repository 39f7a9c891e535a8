/*
 * Breaks a door in two stages as enemies hit it. Each IsHitByEnemy call advances the falling
 * state; the first two stages each play a fall animation, disable one collision piece and play a
 * break sound. After the second stage, FixedUpdate runs a half-second timer and then clears
 * DoorActive.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    public GameObject door;
    public GameObject doorCollisionTop;
    public GameObject doorCollisionBottom;

    public AudioSource BreakDoor1;
    public AudioSource BreakDoor2;

    enum DoorFallingState
    {
        Whole,
        OnePieceGone,
        TwoPiecesGone,
        Done,
        Count,
    }

    DoorFallingState current;

    int collidersSize;
    float waitForAnimToFinish;
    bool lastHit;

	public bool DoorActive;

    // Use this for initialization
    void Start()
    {
        current = DoorFallingState.Whole;
        lastHit = false;
    }

    public void IsHitByEnemy()
    {
        // Hits past TwoPiecesGone still advance the state but match no case, so they do nothing.
        current++;

        switch (current)
        {
            case DoorFallingState.OnePieceGone:
                door.animation.CrossFade("fall1", 0.3f);
                doorCollisionTop.SetActiveRecursively(false);
                BreakDoor1.Play();
                break;
            case DoorFallingState.TwoPiecesGone:
                door.animation.CrossFade("fall2", 0.3f);
                doorCollisionBottom.SetActiveRecursively(false);
                lastHit = true;
                // Counted down in fixed time steps by FixedUpdate before DoorActive clears.
                waitForAnimToFinish = 0.5f;
                BreakDoor2.Play();
                break;
        }
    }

    public void FixedUpdate()
    {
        if (lastHit)
        {
            waitForAnimToFinish -= Time.fixedDeltaTime;
            if (waitForAnimToFinish < 0)
            {
                lastHit = false;
                DoorActive = false;
            }
        }
    }
}
