// The level's boss wave, built in code: the boss prefab with its spit and its larvae, the point outside the kitchen
// window where it spawns, the areas from which the player would see it spawn, and where the extra zombies come from.
using UnityEngine;

static partial class Scenes
{
	// The boss stands in the yard north of the cabin, facing the kitchen window; through it and the living room's north
	// doorway it sees the player where he stands in line with them, as he does at his start.
	static readonly Vector3 BossSpawn = new Vector3(8.1f, 0f, 13.5f);

	static GameObject LevelBoss()
	{
		Make.Obj("BossSpawnPosition", null, BossSpawn);
		// The kitchen, the living room's north part that looks into it, and the yard in front of the window.
		BossSpawnArea("BossSpawnArea1", new Vector3(0f, 1.5f, 8f), new Vector3(21.6f, 3f, 6f));
		BossSpawnArea("BossSpawnArea2", new Vector3(0f, 1.5f, 3f), new Vector3(10f, 3f, 4f));
		BossSpawnArea("BossSpawnArea3", new Vector3(4f, 1.5f, 18f), new Vector3(30f, 3f, 14f));

		// The extra zombies for each room come by the routes of its nearest doors (0 west, 1 north, 2 east, 3 south),
		// going on round the node ring one way or the other.
		GameObject adds = Make.Obj("AddSpawnController", null);
		adds.AddComponent<AddSpawnController>();
		object[] positions = { "LivingRoom", 3, 0, "LivingRoom", 2, 1, "LivingRoom", 1, 0, "LivingRoom", 0, 1, "Kitchen", 1, 0,
			"Kitchen", 1, 1, "Bedroom", 3, 0, "Bedroom", 3, 1, "Hallway", 0, 0, "Hallway", 0, 1, "Bathroom", 2, 0, "Bathroom", 2, 1 };
		for (int i = 0; i < positions.Length; i += 3)
		{
			AddSpawnPosition p = Make.Comp<AddSpawnPosition>("AddSpawnPosition" + i / 3, adds);
			p.room = (string)positions[i];
			p.routeID = (int)positions[i + 1];
			p.direction = (int)positions[i + 2];
		}
		return BossPrefab();
	}

	static void BossSpawnArea(string name, Vector3 center, Vector3 size)
	{
		GameObject area = Block(name, null, center, size, 2, "BossSpawnArea");
		area.GetComponent<BoxCollider>().isTrigger = true;
	}

	// The boss (tag Boss): its clips and voice, its body and the larva in its throat ("larv", which hiding leaves
	// alone), the body and head hit zones (layer 9), its spit and its larva. It waits under the ground below its spawn
	// point, out of sight and out of reach, until its spawn state puts it on the point.
	static GameObject BossPrefab()
	{
		GameObject go = Make.Obj("Boss", null, BossSpawn + new Vector3(0f, -20f, 0f));
		go.tag = "Boss";
		go.transform.rotation = Quaternion.LookRotation(-BossSpawn);
		Make.Clips(go, "idle", 2f, WrapMode.Loop, "spit", 0.6f, WrapMode.Once, "larvspy", 1.5f, WrapMode.Once,
			"death", 2.5f, WrapMode.Once);
		go.AddComponent<AudioSource>();
		EnemyStatus status = Status(go, 1500, 5000, Make.Obj("BossMesh", go));
		Make.Comp<MeshRenderer>("larv", go).enabled = false;
		GameObject body = Make.Obj("BossBody", go);
		body.tag = "Enemy";
		body.layer = 9;
		Make.Add<CapsuleCollider>(body, c => { c.center = new Vector3(0f, 1.5f, 0f); c.height = 3f; c.radius = 1.2f; });
		body.AddComponent<EnemyHitBody>().enemyStatus = status;
		GameObject head = Make.Obj("BossHead", go, new Vector3(0f, 3.3f, 0.5f));
		head.tag = "H";
		head.layer = 9;
		Make.Add<SphereCollider>(head, c => c.radius = 0.6f);
		head.AddComponent<EnemyHitHead>().enemyStatus = status;
		Boss boss = go.AddComponent<Boss>();
		boss.ProjectileSystem = SpitPrefab();
		boss.Larva = LarvaPrefab();
		return Make.Prefab(go);
	}

	// What an enemy's status needs: health and score, the skinned body (on the given object) with its diffuse and fade
	// materials, the hit emitter.
	static EnemyStatus Status(GameObject go, int health, int score, GameObject mesh)
	{
		EnemyStatus status = go.AddComponent<EnemyStatus>();
		status.Health = health;
		status.Score = score;
		status.DiffuseMat = new Material[] { new Material() };
		status.TransMat = new Material[] { new Material() };
		status.DiffuseMat[0].name = go.name + "Diffuse";
		status.TransMat[0].name = go.name + "Fade";
		status.HitEmitter = Make.Comp<ParticleEmitter>("HitEmitter", go);
		mesh.AddComponent<SkinnedMeshRenderer>().sharedMaterial = status.DiffuseMat[0];
		return status;
	}

	// The spit (tag Spit): a falling body, a trigger that meets the player, its model and its trail and splash
	// particles.
	static GameObject SpitPrefab()
	{
		GameObject go = Make.Obj("BossSpit", null);
		go.tag = "Spit";
		go.AddComponent<Rigidbody>();
		Make.Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 0.3f; });
		BossSpitProjectile spit = go.AddComponent<BossSpitProjectile>();
		spit.Model = Make.Comp<MeshRenderer>("Model", go).gameObject;
		spit.TravelParticleSystem = Particles("Travel", go);
		spit.HitParticleSystem = Particles("Hit", go);
		return Make.Prefab(go);
	}

	static GameObject Particles(string name, GameObject parent)
	{
		GameObject go = Make.Comp<ParticleEmitter>(name, parent).gameObject;
		go.AddComponent<ParticleRenderer>();
		return go;
	}

	// A larva (tag Enemy, layer 9, so shots hit it): pool entry, kinematic body, body collider, voice, clips, the
	// skinned body that the boss shows and hides, and "Dummy01", where it lands when it has fallen from the mouth.
	static GameObject LarvaPrefab()
	{
		GameObject go = Make.Obj("Larva", null);
		go.tag = "Enemy";
		go.layer = 9;
		go.AddComponent<ListObject>();
		Make.Add<Rigidbody>(go, r => { r.isKinematic = true; r.useGravity = false; });
		Make.Add<CapsuleCollider>(go, c => { c.center = new Vector3(0f, 0.3f, 0f); c.height = 1.2f; c.radius = 0.3f; c.direction = 2; });
		go.AddComponent<AudioSource>();
		Make.Clips(go, "mouthfall", 1.2f, WrapMode.Once, "walk", 1f, WrapMode.Loop, "attack", 1f, WrapMode.Once,
			"hit", 0.5f, WrapMode.Once, "death", 1.5f, WrapMode.Once);
		EnemyStatus status = Status(go, 60, 300, go);
		go.AddComponent<EnemyHitBody>().enemyStatus = status;
		Make.Obj("Dummy01", go, new Vector3(0f, 0f, -3.5f));
		go.AddComponent<Larva>();
		return Make.Prefab(go);
	}
}
