/*
 * Takes an enemy through a door in three phases chosen by two flags. First it attacks the door
 * until the door reports inactive, then walks to EnterDoorPosition, then plays the door clip and
 * creeps along its negated forward at 0.3 units per second, setting IsInside and finally clearing
 * EnterDoor on timers. Hits are ignored.
 */
using UnityEngine;

public class EnterDoorState : FSMState
{
    private Transform enemyTransform;
    private Rigidbody enemyRigidbody;

    private float doorTimer = 2.0f;
    private float startWalkTimer = 0.7f;

    private float doorHitTimer;

    private bool canWalkIn;
    private bool walkCloser;

    public override void LoadReferences()
    {
        base.LoadReferences();

        this.enemyTransform = gameObject.transform;
        this.enemyRigidbody = gameObject.rigidbody;

        this.doorHitTimer = 0.0f;
    }

    public override void Load()
    {
        this.Restart();
    }

    public override void Restart()
    {
        base.Restart();

        this.doorTimer = 2.0f;
        // MaxValue keeps the IsInside and EnterDoor checks from firing until doorTimer expires and
        // sets this to 0.7.
        this.startWalkTimer = float.MaxValue;

        this.walkCloser = true;
        this.canWalkIn = false;
    }

    public override void Update(float timeDelta)
    {
        base.Update(timeDelta);

        if (this.MyKnowledgeBase.IsDead)
        {
            return;
        }

        if (!this.canWalkIn)
        {
            // One door hit lands 0.5 seconds into each attack clip: starting the clip sets the
            // timer to 0.5, and once it lapses IsHitByEnemy is called and the timer is parked at
            // MaxValue. doorHitTimer is only zeroed in LoadReferences, so the first entry hits on
            // its first frame.
            doorHitTimer -= timeDelta;

            if (doorHitTimer < 0.0f)
            {
                doorHitTimer = float.MaxValue;
                this.canWalkIn = !MyKnowledgeBase.MyDoor.DoorActive;
                MyKnowledgeBase.MyDoor.IsHitByEnemy();
            }

            if (!this.enemyAnimation.IsPlaying("attack"))
            {
                doorHitTimer = 0.5f;
                this.enemyAnimation.Play("attack", PlayMode.StopAll);
            }

            if (!MyKnowledgeBase.MyDoor.DoorActive)
            {
                this.enemyAnimation.CrossFade("walk", 0.4f);
                this.canWalkIn = !MyKnowledgeBase.MyDoor.DoorActive;
            }
        }
        else if (!this.walkCloser)
        {
            this.startWalkTimer -= timeDelta;
            this.doorTimer -= timeDelta;

            Vector3 walkDirection = -enemyTransform.forward;
            walkDirection.y = 0.0f;

            if (walkDirection.sqrMagnitude != 0.0f)
            {
                walkDirection.Normalize();
            }

            this.enemyTransform.position += walkDirection * 0.3f * timeDelta;

            // Timeline after reaching the door spot: the walk clip starts at 2 seconds, IsInside
            // is set at about 2.4 when startWalkTimer drops below 0.3, and EnterDoor is cleared at
            // about 2.7.
            if (this.doorTimer < 0.0f)
            {
                this.startWalkTimer = 0.7f;
                this.doorTimer = float.MaxValue;

                this.enemyAnimation.CrossFade("walk", 0.7f);
            }

            if (this.startWalkTimer < 0.3f)
            {
                this.MyKnowledgeBase.IsInside = true;
            }

            if (this.startWalkTimer < 0.0f)
            {
                this.startWalkTimer = 0.7f;
                this.MyKnowledgeBase.EnterDoor = false;
            }
        }
        else
        {
            Vector3 currentPosition = this.enemyTransform.position;
            currentPosition.y = 0.0f;

            if ((currentPosition - this.MyKnowledgeBase.EnterDoorPosition).magnitude < 0.1f)
            {
                this.walkCloser = false;

                this.enemyAnimation.CrossFade("door", 0.4f);
            }
            else
            {
                Vector3 direction = this.MyKnowledgeBase.EnterDoorPosition - currentPosition;

                // update position
                this.UpdatePosition(direction, timeDelta);
            }
        }
    }

    public override void Hit()
    {
        this.IsHit = false;
    }
}
