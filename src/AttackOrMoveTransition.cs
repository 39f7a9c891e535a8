/*
 * Fires when a navigation collision test finds layer 8 within 25 units along the flat line from
 * this enemy toward the player, checking about once a second and never for a dead enemy. Startup
 * must run before Update, as it zeroes the timer and caches the navigation script, transform and
 * player object.
 */
using UnityEngine;

public class AttackOrMoveTransition : FSMTransition
{
    private NavigationScript navigationScript;
    private Transform transform;

    private int layerMask;

    private GameObject testTarget;

    private float rayCastTimer = 1.0f;

    public AttackOrMoveTransition(string fromState, string toState)
        : base(fromState, toState)
    {
    }

    public override void Startup()
    {
        this.Restart();

        navigationScript = LevelSpawnController.NavigationInstance;
        transform = gameObject.transform;
        layerMask = 1 << 8;

        testTarget = LevelSpawnController.PlayerInformationInstance.gameObject;
    }

    public override void Restart()
    {
        // Zero makes the first Update check at once; with a 0.016 second frame the timer reaches
        // -0.016, the check runs and the timer goes back to 1.0.
        this.rayCastTimer = 0.0f;
    }

    public override bool Update(float timeDelta)
    {
        this.rayCastTimer -= timeDelta;

        if (this.rayCastTimer < 0.0f)
        {
            // no need to bother checking for lines of sight if I'm dead..
            if (this.myEnemyKnowledge.IsDead)
            {
                return false;
            }

            this.rayCastTimer = 1.0f;

            Vector3 direction = testTarget.transform.position - transform.position;
            direction.y = 0.0f;

            // raycast for obstacles
            if ((direction.magnitude > 0.0f) &&
                navigationScript.Collision(transform.position, direction.normalized, 25.0f, layerMask))
            {
                return true;
            }
        }

        return false;
    }
}
