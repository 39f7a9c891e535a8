/*
 * Drives the melee attack: each frame the enemy turns toward the player, walks closer while more
 * than 1.8 units away and, once within range, starts an attack clip whenever none is running,
 * playing the hit sound and damaging the player at the start of each swing if their health is
 * above zero. While hit, the shared hit reaction runs instead, and a dead enemy does nothing.
 */
using UnityEngine;

public class AttackState : FSMState
{
    private float attackTimer;
    private bool doneDamage;

    private Transform transform;
    private Transform targetTransform;

    private PlayerInformation playerInformation;

    private AudioSource mainSound;

    public override void LoadReferences()
    {
        base.LoadReferences();

        this.playerInformation = LevelSpawnController.PlayerInformationInstance;

        this.targetTransform = playerInformation.transform;

        this.transform = gameObject.transform;

        this.mainSound = this.gameObject.audio;
    }

    public override void Load()
    {
        this.Restart();
        // SawPlayer makes the path-following states' Load head for the node chosen by GetBestNode
        // instead of the closest node.
        MyKnowledgeBase.GrowlIndex = -1;
        MyKnowledgeBase.SawPlayer = true;
    }

    public override void Update(float timeDelta)
    {
        base.Update(timeDelta);

        if (MyKnowledgeBase.IsDead)
        {
            return;
        }

        if (!IsHit)
        {
            Vector3 toTarget = targetTransform.position - transform.position;
            toTarget.y = 0.0f;

            // Slerp by 0.2 turns a fifth of the way per frame; the look rotation uses the negated
            // offset, as in the other movement states.
            transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(-toTarget), 0.2f);

            if (toTarget.magnitude > 1.8f)
            {
                this.UpdatePosition(toTarget, timeDelta);

                if (!this.enemyAnimation.isPlaying)
                {
                    this.enemyAnimation.CrossFade("walk", 0.3f);
                }
            }
            else
            {
                this.attackTimer += timeDelta;

                if (!this.enemyAnimation.IsPlaying("attack"))
                {
                    this.enemyAnimation.CrossFade("attack", 0.3f);

                    if (playerInformation.GetCurrentHealth() > 0)
                    {
                        mainSound.Stop();
                        this.audioManager.PlayPackage(MyKnowledgeBase.HitSound, this.mainSound);

                        this.playerInformation.TakeDamage(this.MyKnowledgeBase.EnemyDamage, toTarget);
                    }

                    this.attackTimer = 0.0f;
					this.doneDamage = false;
                }
                else if (!this.doneDamage && attackTimer > this.enemyAnimation.clip.length * MyKnowledgeBase.EnemyAttackTime)  
                {
					this.doneDamage = true;
                }
            }
        }
        else
        {
            this.UpdateHit();
        }
    }
}
