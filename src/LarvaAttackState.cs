/*
 * Melee attack for larvae chasing the nearest object tagged Player, with targets gathered afresh
 * on every Load. While farther than 1.8 units, the larva moves along the offset blended with the
 * larva controller's avoidance vector; within range it starts an attack clip whenever none runs,
 * playing the hit sound and damaging the player if their health is above zero. Hits run the shared
 * hit reaction.
 */
using UnityEngine;

public class LarvaAttackState : FSMState
{
    private Transform transform;

    private Transform[] targetTransforms;

    private PlayerInformation playerInformation;

    private float newSoundTimer;

    public LarvaeController larvaController;
    
    public override void Load()
    {
        this.Restart();

        this.newSoundTimer = 0.3f;

        this.transform = this.gameObject.transform;
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        this.targetTransforms = new Transform[players.Length];

        for (int i = 0; i < players.Length; i++)
        {
            this.targetTransforms[i] = players[i].transform;
        }

        this.playerInformation = LevelSpawnController.PlayerInformationInstance;

        MyKnowledgeBase.GrowlIndex = -1;
        MyKnowledgeBase.SawPlayer = true;
    }

    public override void Update(float timeDelta)
    {
        if (!this.IsHit)
        {
            Vector3 toTarget = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            // Squared distances order targets the same as distances without a square root. If no
            // target exists, toTarget keeps its float.MaxValue parts and the chase branch runs.
            float shortestSqrMagDistance = float.MaxValue;

            for (int i = 0; i < targetTransforms.Length; i++)
            {
                Transform target = targetTransforms[i];

                float sqrMag = (target.position - transform.position).sqrMagnitude;

                if (sqrMag < shortestSqrMagDistance)
                {
                    shortestSqrMagDistance = sqrMag;
                    toTarget = target.position - transform.position;
                }
            }

            toTarget.y = 0.0f;

            this.transform.rotation = Quaternion.Slerp(
                this.transform.rotation, Quaternion.LookRotation(-toTarget), 0.2f);

            if (toTarget.magnitude > 1.8f)
            {
                this.newSoundTimer -= timeDelta;

                // UpdatePosition normalizes, so only the direction matters: 3 units away the
                // target term is 30 long against 5 for a unit avoidance vector, so avoidance
                // weighs relatively more as the larva closes in.
                toTarget *= 10.0f;
                toTarget += (this.larvaController.GetAvoidanceVector(this.gameObject)) * 5.0f;

                this.UpdatePosition(toTarget, timeDelta);

                if (this.newSoundTimer < 0.0f)
                {
                    this.newSoundTimer = 2.5f;
                }

                if (!this.enemyAnimation.isPlaying)
                {
                    this.enemyAnimation.CrossFade("walk", 0.3f);
                }
            }
            else
            {
                // As in AttackState, damage comes once per attack clip, when it is started.
                if (!this.enemyAnimation.IsPlaying("attack"))
                {
                    this.enemyAnimation.CrossFade("attack", 0.3f);

                    if (this.playerInformation.GetCurrentHealth() > 0)
                    {
                        gameObject.audio.Stop();
                        this.audioManager.PlayPackage(MyKnowledgeBase.HitSound, this.gameObject.audio);

                        // signal the "game" to reduce health
                        this.playerInformation.TakeDamage(this.MyKnowledgeBase.EnemyDamage, toTarget);
                    }
                }
            }
        }
        else
        {
            this.UpdateHit();
        }
    }
}
