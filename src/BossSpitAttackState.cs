/*
 * Alternates two phases: aiming turns the boss horizontally toward the player and, after one
 * second, records the player's position and plays the spit sound and layer-1 clip; waiting then
 * fires the boss's SpitTarget at that recorded spot once 0.3 seconds pass and returns to aiming.
 * One spit thus takes a little over 1.3 seconds, and hits are ignored.
 */
using UnityEngine;

public class BossSpitAttackState : FSMState
{
    private float spitTimer;
    private float delayTimer;

    private const float SpitInterval = 1.0f;

    private const float SpitObjectDelay = 0.3f;

    /// <summary>
    /// True between starting the spit clip and firing, switching Update from aiming to the delay
    /// count.
    /// </summary>
    private bool waitingForProjectile;

    private Vector3 shootTarget;

    private Transform playerTransform;
    private Transform myTransform;

    private Boss bossScript;

    public override void LoadReferences()
    {
        base.LoadReferences();

        this.playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        this.myTransform = this.gameObject.transform;

        this.bossScript = gameObject.GetComponent<Boss>();
    }

    public override void Load()
    {
        this.Restart();
        
        this.enemyAnimation["spit"].layer = 1;
        this.enemyAnimation["spit"].wrapMode = WrapMode.Once;
    }

    public override void Restart()
    {
        base.Restart();

        this.spitTimer = 0.0f;
        this.delayTimer = 0.0f;

        this.waitingForProjectile = false;
    }

    public override void Update(float timeDelta)
    {
        if (!waitingForProjectile)
        {
            Vector3 position = playerTransform.position;
            Vector3 thisPosition = myTransform.position;

            Vector3 toTarget = position - thisPosition;

            toTarget.y = 0.0f;
            toTarget.Normalize();

            myTransform.LookAt(thisPosition + toTarget);

            this.spitTimer += timeDelta;

            if (this.spitTimer >= SpitInterval)
            {
                this.spitTimer = 0.0f;
                this.delayTimer = 0.0f;

                toTarget.y = 0.4f;
                toTarget.Normalize();
                // The target is the position when the clip starts, so a moving player is aimed at
                // where they stood 0.3 seconds before the shot.
                this.shootTarget = position;
                this.PlaySpit();
            }
        }
        else
        {
            this.delayTimer += timeDelta;

            if (this.delayTimer > SpitObjectDelay)
            {
                ShootProjectileTarget(this.shootTarget);
            }
        }
    }

    private void PlaySpit()
    {
        this.audioManager.PlayPackage("BossSpit", gameObject.audio);
        // StopSameLayer only stops clips on layer 1, set in Load, leaving the base-layer animation
        // running.
        this.enemyAnimation.CrossFade("spit", 0.2f, PlayMode.StopSameLayer);

        this.waitingForProjectile = true;
    }

    private void ShootProjectile(Vector3 direction)
    {
        bossScript.Spit(direction);

        this.waitingForProjectile = false;
    }

    private void ShootProjectileTarget(Vector3 target)
    {
        bossScript.SpitTarget(target);

        this.waitingForProjectile = false;
    }

    public override void Hit()
    {
    }
}
