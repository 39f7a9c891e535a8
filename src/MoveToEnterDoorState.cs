/*
 * Spawns an enemy and walks it along a start route to its door. Load places it at a spawn
 * position, takes the closest entry point, noting that point's route ID, and stores that route's
 * door script in the knowledge base. Update walks node to node and, when GetNextStartRoute reports
 * the last node, sets CompletedWalkIn and EnterDoor and stops moving.
 */
using UnityEngine;

public class MoveToEnterDoorState : FSMState
{
    private Transform enemyTransform;

    private NavigationScript navigation;
    private Vector3 followPosition;
    private int routeToFollowID;
    private int currentNode;

    private bool lastNode;

    public override void LoadReferences()
    {
        base.LoadReferences();

        this.navigation = LevelSpawnController.NavigationInstance;
        this.enemyTransform = gameObject.transform;
    }

    public override void Restart()
    {
        base.Restart();

        this.currentNode = 0;
        this.routeToFollowID = 0;

        this.lastNode = false;
    }

    public override void Load()
    {
        this.Restart();

        // A routeID of -1 uses GetSpawnPosition(false); any other value picks the spawn position
        // for that route.
        if (MyKnowledgeBase.routeID == -1)
        {
            gameObject.transform.position = navigation.GetSpawnPosition(false);
        }
        else
        {
            gameObject.transform.position = navigation.GetSpawnPosition(MyKnowledgeBase.routeID);
        }

        followPosition = navigation.GetClosestEntryPoint(enemyTransform.position, out routeToFollowID);

        followPosition.y = 0.0f;
        
        MyKnowledgeBase.MyDoor = navigation.GetActiveDoorScript(routeToFollowID);

        MyKnowledgeBase.HasSpawned = true;
        MyKnowledgeBase.IsDead = false;
    }

    public override void Update(float timeDelta)
    {
        base.Update(timeDelta);

        if (MyKnowledgeBase.IsDead)
        {
            return;
        }

        if (!this.IsHit)
        {
            if (!this.lastNode)
            {
                Vector3 currentPosition = this.enemyTransform.position;
                currentPosition.y = 0.0f;

                // Nodes count as reached within 0.15 units on the ground plane.
                if ((currentPosition - this.followPosition).magnitude < 0.15f)
                {
                    this.currentNode++;

                    // Records each reached point, so EnterDoorPosition ends as the point reached
                    // when the last node is reported, which EnterDoorState then approaches.
                    MyKnowledgeBase.EnterDoorPosition = this.followPosition;

                    this.followPosition = this.navigation.GetNextStartRoute(this.routeToFollowID,
                                                                            this.currentNode,
                                                                            out this.lastNode);
                    this.followPosition.y = 0.0f;

                    // lastNode stays true afterwards, so later Updates skip movement entirely and
                    // only hit reactions run.
                    if (this.lastNode)
                    {
                        this.followPosition.y = 0.0f;
                        MyKnowledgeBase.CompletedWalkIn = true;
                        MyKnowledgeBase.EnterDoor = true;

                        return;
                    }
                }

                Vector3 direction = this.followPosition - currentPosition;

                // update position
                this.UpdatePosition(direction, timeDelta);

                this.enemyTransform.rotation = Quaternion.Slerp(this.enemyTransform.rotation,
                Quaternion.LookRotation(-direction), 0.2f);

                if (!this.enemyAnimation.isPlaying)
                {
                    this.enemyAnimation.Play("walk", PlayMode.StopAll);
                }
            }
        }
        else
        {
            this.UpdateHit();
        }
    }
}
