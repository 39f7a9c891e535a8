/*
 * Head hit zone: damage is doubled, and doubled again on a critical. A killing blow doubles the
 * score instead of adding 100, and hits on an enemy already at zero health are ignored.
 */
using UnityEngine;
public class EnemyHitHead : MonoBehaviour
{		
	public EnemyStatus enemyStatus;
	public SphereCollider centerRigid;
	private SpeedObject speedObject;
	private PlayerInformation playerInformation;
	private AudioController audioController;
	void Start ()
	{
		centerRigid = this.gameObject.GetComponent< SphereCollider >();
		playerInformation = LevelSpawnController.PlayerInformationInstance;
		audioController = LevelSpawnController.AudioControllerInstance;
	}
	
	public void EvaluateHit(int damage, int criticalChance, Vector3 hitPoint)
	{
		// Headshot!
		damage *= 2;
		int score = enemyStatus.Score;
		if (enemyStatus.Health <= 0)
		{
			return;
		}
		if (UnityEngine.Random.Range(0,100) < criticalChance)
		{
			damage *= 2;
			playerInformation.AddMessageHit("CRITICAL HIT");
			audioController.PlayCriticalHitHeadYell();
			score += 150;
		}
		else
		{
			playerInformation.AddMessageHit("HEADSHOT");
		}
		// Headshot killing blow!
		if (enemyStatus.Health - damage <= 0)
		{
			// Example: damage 10, Score 50 and Health 30 with no critical give 20 damage and a
			// score of 150; a critical gives 40 damage, a kill and a score of 400.
			score *= 2;
		}
		else
		{
			score += 100;
		}
		enemyStatus.HitByBullet(damage, score);
		enemyStatus.HitEmitter.transform.position = hitPoint;
		enemyStatus.HitEmitter.Emit();
	}
}
