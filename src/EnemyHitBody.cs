/*
 * Body hit zone: EvaluateHit may double the damage on a critical roll. It forwards damage and
 * score to the inspector-assigned EnemyStatus and emits hit particles at the hit point.
 */
using UnityEngine;
public class EnemyHitBody : MonoBehaviour
{		
	public EnemyStatus enemyStatus;
	public CapsuleCollider centerRigid;
	private SpeedObject speedObject;
	private PlayerInformation playerInformation;
	private AudioController audioController;
	void Start ()
	{
		centerRigid = this.gameObject.GetComponent< CapsuleCollider >();
		playerInformation = LevelSpawnController.PlayerInformationInstance;
		audioController = LevelSpawnController.AudioControllerInstance;
	}
	
	public void EvaluateHit(int damage, int criticalChance, Vector3 hitPoint)
	{
		int score = enemyStatus.Score;
		// Range(0,100) yields 0 to 99, so a criticalChance of 25 crits on a quarter of hits, 0
		// never crits and 100 always does.
		if (UnityEngine.Random.Range(0,100) < criticalChance)
		{
			damage *= 2;
			playerInformation.AddMessageHit("CRITICAL HIT");
			audioController.PlayCriticalHitBodyYell();
			score += 150;
		}
		enemyStatus.HitByBullet(damage, score);
		enemyStatus.HitEmitter.transform.position = hitPoint;
		enemyStatus.HitEmitter.Emit();
		
	}
}
