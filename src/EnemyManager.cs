/*
 * Pools enemies in a grid of type rows by six slots, each slot an Enemy shell bound to its own
 * prefab instance at Init. The ActivateEnemy overloads hand out the first inactive slot of a type
 * and count it in TotalSpawned. InactivateEnemy returns one slot to the pool, and Restart returns
 * them all. Init must run before the pool methods, since they read the grid.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
	public const int BufferSpawnMax = 6;
	
	public enum EnemyTypes
	{
		FirstNormal,
		SecondNormal,
		Burned,
		Ghoul,
		Fat,
		Count,
	};
	
	
	private Enemy[,] enemies;
	private int[] currentActive;
	public Object[] enemyPrefabs;
	private LevelGlobalSettings globalSettings;
	
	void Awake()
	{
		globalSettings = LevelSpawnController.GlobalLevelInstance;
	}
	// Use this for initialization
	void Start ()
	{
	}
	
	public void Restart()
	{
		for (int i = 0; i < (int)EnemyTypes.Count; i++)
		{
			for (int j = 0; j < BufferSpawnMax; j++)
			{
				InactivateEnemy(i,j);
				
			}
		}
	}
	
	public int EnemyCount
	{
		get 
		{
			// The product of the grid's dimensions is the total slot count: five prefabs give 30.
			int countEm = 1;
			for (int i = 0; i < enemies.Rank; i++)
			{
				countEm *= enemies.GetLength(i);
			}
			return countEm;
		}
	}
	
	public Enemy GetEnemy(int index)
	{
		// Row-major flattening: index 13 gives row 2, slot 1.
		int ly = index%enemies.GetLength(1);
		int lx = index/enemies.GetLength(1);
		
		return enemies[lx,ly];
	}
	
	public void Init()
	{
		StartupEnemyManager((int)EnemyTypes.Count);
	}
	public void StartupEnemyManager(int enemyTypes)
	{
		// Initialize the array invariably to the same number
		enemies = new Enemy[enemyPrefabs.Length,BufferSpawnMax];
		currentActive = new int[enemyTypes];
		// Create the enemy shells
		for (int i = 0; i < enemyTypes; i++)
		{
			// Create the buffer lengths of each enemy type
			for (int j = 0; j < BufferSpawnMax; j++)
			{
				enemies[i,j] = new Enemy();	
			}
			currentActive[i] = 0;
		}
		
		// Populate the enemies with their respective buffer lengths
		for (int j = 0; j < enemyPrefabs.Length; j++)
		{
			AddEnemyType(j, enemyPrefabs[j], BufferSpawnMax);
		}
	}
	
	public void AddEnemyType(int enemyType, Object obj, int count)
	{
		if (enemyType >=  enemies.Length)
		{
			Debug.Log("type larger than array exit");
		}
		for (int i = 0; i < count; i++)
		{
			enemies[enemyType,i].Init((GameObject)Instantiate(obj), enemyType, i);	
		}
	}
	
	public void SafetyCheck()
	{
	}
	
	public int ActiveEnemies()
	{
		// Clamped so that more kills than spawns reads as zero.
		return Mathf.Max( 0, globalSettings.TotalSpawned - globalSettings.TotalKilled );
	}
	
	public Enemy ActivateEnemy(int enemyType, bool miniBoss)
	{
		for (int i = 0; i < BufferSpawnMax; i++)
		{
			Enemy enemy = enemies[enemyType,i];
			if (!enemy.Initialized())
			{
				// The search ends at the first unbound slot.
				return null;
			}
			// Look for an inactive enemy of this type
			if(!enemy.IsActive())
			{
				enemies[enemyType,i].Activate(miniBoss);
				globalSettings.TotalSpawned++;
				return enemies[enemyType,i];
			}
		}
		return null;
	}
	
	public Enemy ActivateEnemy(int enemyType, int startRoute, int direction)
	{
		for (int i = 0; i < BufferSpawnMax; i++)
		{
			Enemy enemy = enemies[enemyType,i];
			if (!enemy.Initialized())
			{
				return null;
			}
			// Look for an inactive enemy of this type
			if(!enemy.IsActive())
			{
				enemies[enemyType,i].Activate(startRoute, direction);
				globalSettings.TotalSpawned++;
				return enemies[enemyType,i];
			}
		}
		return null;
	}
	
	public void InactivateEnemy(int type, int index)
	{
		currentActive[type] = index;
		enemies[type,index].Inactivate();
	}
	
	public void Cheat()
	{
		for (int j = 0; j < (int)EnemyTypes.Count; j++)
		{
			for (int i = 0; i < BufferSpawnMax; i++)
			{
				Enemy enemy = enemies[j,i];
				if (!enemy.Initialized())
				{
					continue;
				}
				// Cheat
				if(enemy.IsActive())
				{
					// Deals 10000 damage with no score to every bound, active enemy.
					enemies[j,i].EnemyStatus.HitByBullet(10000,0);
				}
			}
		}
	}
}
