/*
 * Keeps a spawn cooldown and passes ammo and score changes on to the player information. Restart
 * sets the cooldown to 0.3 seconds and FixedUpdate counts it down, so OkToSpawn turns true only
 * after the cooldown drops below zero.
 */
using UnityEngine;

public class BulletManager : MonoBehaviour
{
	
	public float SpawnTimer;
	
	PlayerInformation playerInformation;
	LevelGlobalSettings globalSettings;

	public BulletManager()
	{
	}
	
	private void Awake()
	{	
	}
	
	private void Start () 
	{
		Restart();
		playerInformation = LevelSpawnController.PlayerInformationInstance;
		globalSettings = LevelSpawnController.GlobalLevelInstance;
	} 

	public void Restart()
	{
		SpawnTimer = 0.3f;
	}

	public void SpawnBullet(int type)
	{
		playerInformation.LoseAmmo(type);
	}
	
	public bool OkToSpawn()
	{
		return SpawnTimer < 0?true:false;
	}

	public void ChangeScore(int score)
	{
		// The score is multiplied by the round number plus one, so 10 points in round 2 adds 30.
		playerInformation.CurrentScore += score * (globalSettings.CurrentRound+1);
		playerInformation.UpdateScore();
	}
	
	public void HitEnemy(int type, int index)
	{
	}

	public void InactivateBullet(int type, int index)
	{
	}

	private void FixedUpdate()
	{
		SpawnTimer -= Time.deltaTime;
	}
	
}
