// The level's waves, enemies, drops and navigation, built in code: only what their lookups need for the level to
// start. The wave issue fills these in (enemy colliders, doors, nodes, rooms, the safe).
using UnityEngine;

static partial class Scenes
{
	static void LevelWorld()
	{
		WaveController waves = Make.Comp<WaveController>("WaveController", null);
		waves.boss = Make.Comp<BossBase>("Boss", null).gameObject;
		Make.Prefab(waves.boss);

		EnemyManager enemies = Make.Comp<EnemyManager>("EnemyManager", null);
		GameObject walkSound = Make.Obj("WalkSoundContainer", null);
		Make.Sound(walkSound, "ZombieFootstep", 0.4f);
		Make.Prefab(walkSound);
		enemies.enemyPrefabs = new Object[(int)EnemyManager.EnemyTypes.Count];
		for (int i = 0; i < enemies.enemyPrefabs.Length; i++)
			enemies.enemyPrefabs[i] = EnemyPrefab(((EnemyManager.EnemyTypes)i).ToString(), walkSound);

		DropManager drops = Make.Comp<DropManager>("DropManager", null);
		drops.drops = new GameObject[] { DropPrefab("AmmoGlock"), DropPrefab("AmmoRifle"), DropPrefab("Health") };
		drops.dropLargeHealth = DropPrefab("LargeHealth");
		drops.key = DropPrefab("Key");
		drops.DropPosLargeHealth = Make.Obj("DropPosLargeHealth", null, new Vector3(2f, 0f, 2f)).transform;
		drops.DropPosGlock = Make.Obj("DropPosGlock", null, new Vector3(-2f, 0f, 2f)).transform;
		drops.DropPosRifle = Make.Obj("DropPosRifle", null, new Vector3(-2f, 0f, -2f)).transform;
		drops.DropPosKey = Make.Obj("DropPosKey", null, new Vector3(2f, 0f, -2f)).transform;
		drops.DropRateStart = 70f;
		drops.dropRateWave = 10f;

		// Four spawn points far outside, each with an entry route of four waypoints toward the cabin.
		NavigationScript navigation = Make.Comp<NavigationScript>("Navigation", null);
		for (int i = 0; i < NavigationScript.TotalSpawnPositions; i++)
		{
			Vector3 outward = Quaternion.Euler(0f, 90f * i, 0f) * Vector3.forward;
			navigation.spawnPositions[i] = Make.Obj("SpawnPosition" + (i + 1), null, outward * 60f).transform;
			GameObject route = Make.Obj("EntryRoute" + (i + 1), null);
			for (int j = 0; j < NavigationScript.MaxStartRoutes; j++)
				Make.Obj("Waypoint" + (j + 1), route, outward * (30f - 5f * j));
		}
	}

	// An enemy prefab with what the pool and the state machine need to start it.
	static GameObject EnemyPrefab(string name, GameObject walkSound)
	{
		GameObject go = Make.Obj(name, null);
		go.AddComponent<ListObject>();
		Make.Add<Rigidbody>(go, r => r.isKinematic = true);
		go.AddComponent<AudioSource>();
		Make.Clips(go, "walk", 1f, WrapMode.Loop);
		EnemyStatus status = go.AddComponent<EnemyStatus>();
		status.Health = 100;
		status.Score = 10;
		status.DiffuseMat = new Material[0];
		status.TransMat = new Material[0];
		EnemyMovementFsm movement = go.AddComponent<EnemyMovementFsm>();
		movement.EnemyDamage = 10;
		movement.EnemyTrigger = Make.Obj("Foot", go).transform;
		movement.WalkSoundContainer = walkSound;
		return Make.Prefab(go);
	}

	static GameObject DropPrefab(string name)
	{
		return Make.Prefab(Make.Comp<ListObject>(name, null).gameObject);
	}
}
