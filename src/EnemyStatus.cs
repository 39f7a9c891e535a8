/*
 * Tracks one enemy's health and death and swaps its renderers between diffuse and transparent
 * materials. Initialize caches components and leaves the enemy dead, and RestartEnemy revives it
 * with round-scaled health and diffuse materials. EnemyWasHit subtracts damage, then either sends
 * WasHit or switches to transparent materials and calls Kill, which sends Death. HitByBullet adds
 * the score through BulletManager whether or not the hit counted.
 */
using UnityEngine;

public class EnemyStatus : MonoBehaviour {

	// List information for usability by group
	private ListObject listObject;
	public int Score;
	public int Health;
	// saved is there to save data from inspector to restore
	private int savedHealth;
	private bool dead;
	public Material[] DiffuseMat;
	public Material[] TransMat;
	private Color fadeColor;
	private SkinnedMeshRenderer skinnedMeshRenderer;
	private MeshRenderer meshRenderer;
	
	private ListObject listObjectBullet;
	private BulletManager bulletManager;
	private LevelGlobalSettings globalSettings;
	
	private GameObject myGameObject;
	public ParticleEmitter HitEmitter;
	
	public void Awake()
	{
	}
	
	// Use this for initialization
	public void Initialize () {
		myGameObject = this.gameObject;
		listObject = myGameObject.GetComponent< ListObject >();
		bulletManager = LevelSpawnController.BulletManagerInstance;
		globalSettings = LevelSpawnController.GlobalLevelInstance;
		// Starts dead, so hits are ignored until RestartEnemy runs.
		dead = true;
		savedHealth = Health;
		InitMaterials();
	}
	
	public void SetStartHealth(int health)
	{
		savedHealth = health;
		Health = health;
	}
	
	private void InitMaterials()
	{
		skinnedMeshRenderer = myGameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		// The mesh renderer is fetched only when a second diffuse material exists, and
		// ResetMaterials skips it when it is absent.
		if (DiffuseMat.Length > 1)
		{
			meshRenderer = myGameObject.GetComponentInChildren<MeshRenderer>();
		}
	}
	
	private void ResetMaterials()
	{
		for (int i = 0; i < TransMat.Length; i++)
		{
			fadeColor = TransMat[i].color;
			fadeColor.a = 1.0f;
			// Sets alpha back to fully opaque on each transparent material before the enemy is
			// reused.
			TransMat[i].color = fadeColor;
		}
		if (skinnedMeshRenderer != null)
		{
			skinnedMeshRenderer.material = DiffuseMat[0];
		}
		
		if (meshRenderer != null)
		{
			meshRenderer.material = DiffuseMat[1];
		}
	}
	
	public bool IsDead()
	{
		return dead;
	}
	
	public void RestartEnemy()
	{
		dead = false;
		// Health grows with the round: a base of 100 gives 100 at round 0, 200 at round 9 and 300
		// at round 99.
		Health = Mathf.RoundToInt(savedHealth*(Mathf.Log10(globalSettings.CurrentRound+1.0f)+1));
		if (listObject != null)
		{
			listObject.DroppableItemType = DropTypes.None;
		}
		ResetMaterials();
	}
	public void SetListIndex(int enemyType, int index)
	{
		listObject.Index = index;
		listObject.Type = enemyType;
		listObject.DroppableItemType = DropTypes.None;
	}
	
	public int GetEnemyType()
	{
		return listObject.Type;
	}
	public int GetEnemyIndex()
	{
		return listObject.Index;
	}
	
	public void SetDroppableItemType(DropTypes type)
	{
		listObject.DroppableItemType = type;
	}
	
	public void EnemyWasHit(int damage)
	{
		if (!dead)
		{
			Health -= damage;
			if (Health <= 0)
			{
				// Change enemy fx to fade as it dies
				skinnedMeshRenderer.material = TransMat[0];
				if (TransMat.Length > 1)
				{
					meshRenderer.material = TransMat[1];
				}
				Kill();
			}
			else
			{
				// Non-fatal hits notify the enemy's other components through the WasHit message.
				myGameObject.SendMessage("WasHit");
			}
		}
	}
	
	public void Kill()
	{
		myGameObject.SendMessage("Death");
		dead = true;
	}
	
	public void HitByBullet(int damage, int score)
	{
		EnemyWasHit(damage);
		bulletManager.ChangeScore(score);
	}
}
