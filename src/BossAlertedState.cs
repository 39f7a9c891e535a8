/*
 * Keeps the boss turned toward the object tagged Player every frame and does nothing on load,
 * unload or hit.
 */
using UnityEngine;

public class BossAlertedState : FSMState {

    private Transform playerTransform;
    private Transform myTransform;

    public override void LoadReferences()
    {
        this.playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        this.myTransform = gameObject.transform;
    }

    public override void Update(float timeDelta)
    {
        Vector3 target = playerTransform.position;
        Vector3 thisPosition = myTransform.position;


        // The sum reduces to the player's position, so the boss also tilts vertically when heights
        // differ.
        myTransform.LookAt(thisPosition + (target - thisPosition));
    }

    public override void Load()
    {
    }

    public override void Unload()
    {
    }

    public override void Hit()
    {
    }
}
