/*
 * Walks the enemy along navigation nodes. Load picks the first node: after an attack set
 * SawPlayer, GetBestNode from the player's and enemy's positions, which may also update
 * forwOrBack; otherwise the closest node. Each frame the enemy moves and turns toward the node
 * and, within 0.1 units, asks GetNextNode for the next one in direction forwOrBack. Hits run the
 * shared hit reaction.
 */
using UnityEngine;

public class FollowPathState : FSMState
{
    private NavigationScript navigation;
    private int currentFollowNode;
    
    private Transform targetPlayer;
    private Transform enemyTransform;

    private Vector3 position;

    private Vector3 followPosition;

    public override void LoadReferences()
    {
        base.LoadReferences();

        this.targetPlayer = LevelSpawnController.PlayerInformationInstance.transform;
        this.enemyTransform = gameObject.transform;
        this.navigation = LevelSpawnController.NavigationInstance;
    }

    public override void Load()
    {
        this.Restart();

        position = enemyTransform.position;
        position.y = 0.0f;

        if (MyKnowledgeBase.SawPlayer)
        {
            NavigationNode bestNode = navigation.GetBestNode(targetPlayer.position, position,
                ref MyKnowledgeBase.forwOrBack);
            currentFollowNode = bestNode.id;
            followPosition = bestNode.position;
        }
        else
        {
            NavigationNode closest = navigation.GetClosestNode(position);
            currentFollowNode = closest.id;
            followPosition = closest.position;
        }

        followPosition.y = 0.0f;

        // Clearing SawPlayer makes the next Load fall back to the closest node unless an attack
        // sets it again.
        MyKnowledgeBase.SawPlayer = false;
    }

    public override void Update(float timeDelta)
    {
        base.Update(timeDelta);

        if (this.MyKnowledgeBase.IsDead)
        {
            return;
        }

        if (!this.IsHit)
        {
            position = enemyTransform.position;
            position.y = 0.0f;

            // Distances are measured on the ground plane, as both points have y zeroed.
            float dist = (position - followPosition).magnitude;

            if (dist < 0.1f)
            {
                NavigationNode next =
                    navigation.GetNextNode(currentFollowNode, MyKnowledgeBase.forwOrBack);
                currentFollowNode = next.id;
                followPosition = next.position;
                followPosition.y = 0.0f;
            }

            Vector3 direction = followPosition - position;

            this.UpdatePosition(direction, timeDelta);
            enemyTransform.rotation = Quaternion.Slerp(enemyTransform.rotation,
                Quaternion.LookRotation(-direction), 0.2f);

            // The walk clip is restarted from a full stop only when nothing is playing, so a
            // running clip isn't cut off.
            if (this.enemyAnimation != null && !this.enemyAnimation.isPlaying)
            {
                this.enemyAnimation.Play("walk", PlayMode.StopAll);
            }
        }
        else
        {
            UpdateHit();
        }
    }
}
