// The level's waves, enemies and cabin, built in code: the wave controller, the enemy manager with a zombie prefab for
// each type, the cabin's walls, doors, rooms and node ring, and the entry routes from the spawn points to the doors.
using UnityEngine;

static partial class Scenes
{
	static void LevelWorld()
	{
		WaveController waves = Make.Comp<WaveController>("WaveController", null);
		waves.boss = LevelBoss();
		waves.spawnMin = 3.5f;
		waves.spawnMax = 4.5f;

		EnemyManager enemies = Make.Comp<EnemyManager>("EnemyManager", null);
		GameObject walkSound = Make.Obj("WalkSoundContainer", null);
		Make.Sound(walkSound, "ZombieFootstep", 0.4f);
		Make.Prefab(walkSound);
		enemies.enemyPrefabs = new Object[(int)EnemyManager.EnemyTypes.Count];
		for (int i = 0; i < enemies.enemyPrefabs.Length; i++)
			enemies.enemyPrefabs[i] = EnemyPrefab(i, walkSound);

		LevelDrops();

		LevelCabin();
	}

	// Inspector values of the zombie types, in EnemyTypes order: speed, health, score, damage. Fat is the mini boss.
	static readonly float[,] ZombieValues =
	{
		{ 1.2f, 100f, 100f, 10f }, { 1.0f, 120f, 100f, 10f }, { 1.4f, 120f, 150f, 15f }, { 1.8f, 80f, 200f, 15f },
		{ 0.8f, 300f, 500f, 25f }
	};

	// A zombie: pool entry, kinematic body, moan source, clips, body collider on the root (tag Enemy, layer 9) and head
	// collider (tag H), the skinned mesh with its diffuse and fade materials, the hit emitter and the foot.
	static GameObject EnemyPrefab(int type, GameObject walkSound)
	{
		GameObject go = Make.Obj(((EnemyManager.EnemyTypes)type).ToString(), null);
		go.tag = "Enemy";
		go.layer = 9;
		go.AddComponent<ListObject>();
		Make.Add<Rigidbody>(go, r => { r.isKinematic = true; r.useGravity = false; });
		go.AddComponent<AudioSource>();
		Make.Clips(go, "walk", 1f, WrapMode.Loop, "attack", 1.2f, WrapMode.Once, "door", 2f, WrapMode.Once,
			"hit", 0.6f, WrapMode.Once, "death", 1.5f, WrapMode.Once);
		Make.Add<CapsuleCollider>(go, c => { c.center = new Vector3(0f, 0.75f, 0f); c.height = 1.5f; c.radius = 0.35f; });
		EnemyStatus status = go.AddComponent<EnemyStatus>();
		status.Health = (int)ZombieValues[type, 1];
		status.Score = (int)ZombieValues[type, 2];
		status.DiffuseMat = new Material[] { new Material() };
		status.TransMat = new Material[] { new Material() };
		status.DiffuseMat[0].name = go.name + "Diffuse";
		status.TransMat[0].name = go.name + "Fade";
		status.HitEmitter = Make.Comp<ParticleEmitter>("HitEmitter", go);
		EnemyMovementFsm movement = go.AddComponent<EnemyMovementFsm>();
		movement.EnemySpeed = ZombieValues[type, 0];
		movement.EnemyDamage = (int)ZombieValues[type, 3];
		movement.EnemyTrigger = Make.Obj("EnemyTrigger", go, new Vector3(0f, 0.1f, 0f)).transform;
		movement.EnemyTrigger.gameObject.AddComponent<FootBone>();
		movement.WalkSoundContainer = walkSound;
		go.AddComponent<EnemyHit>();
		// The trigger (layer 2, out of the shots' way) that pushes touching zombies off this one: tagged ECollE, or CB on
		// the mini boss's wider body.
		bool fat = type == (int)EnemyManager.EnemyTypes.Fat;
		Block("Push", go, new Vector3(0f, 0.75f, 0f), new Vector3(fat ? 1.1f : 0.8f, 1.5f, fat ? 1.1f : 0.8f), 2, fat ? "CB" : "ECollE")
			.GetComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<EnemyHitBody>().enemyStatus = status;
		Make.Comp<SkinnedMeshRenderer>("Mesh", go).sharedMaterial = status.DiffuseMat[0];
		GameObject head = Make.Obj("Head", go, new Vector3(0f, 1.65f, 0f));
		head.tag = "H";
		head.layer = 9;
		Make.Add<SphereCollider>(head, c => c.radius = 0.2f);
		head.AddComponent<EnemyHitHead>().enemyStatus = status;
		return Make.Prefab(go);
	}

	// A box collider on a layer: walls and floor (8, tag Level), door pieces, room volumes.
	static GameObject Block(string name, GameObject parent, Vector3 center, Vector3 size, int layer, string tag)
	{
		GameObject go = Make.Obj(name, parent, center);
		go.layer = layer;
		go.tag = tag;
		Make.Add<BoxCollider>(go, b => b.size = size);
		return go;
	}

	// A wall along x (at z = at) or along z (at x = at) from one end to the other, with a 1.6 wide doorway at each gap.
	static void Wall(GameObject parent, string name, bool alongX, float at, float from, float to, float thickness, params float[] gaps)
	{
		float start = from;
		for (int i = 0; i <= gaps.Length; i++)
		{
			float end = i < gaps.Length ? gaps[i] - 0.8f : to;
			float mid = (start + end) * 0.5f, length = end - start;
			Block(name + i, parent, alongX ? new Vector3(mid, 1.25f, at) : new Vector3(at, 1.25f, mid),
				alongX ? new Vector3(length, 3.5f, thickness) : new Vector3(thickness, 3.5f, length), 8, "Level");
			start = end + 1.6f;
		}
	}

	// The cabin, centred on the player's start: the living room (-5..5) with a doorway in each wall, and around it the
	// kitchen (north), bedroom (south), hallway (west) and bathroom (east), each with an outer door in the middle of
	// its outer wall. Zombies walk a ring of nodes through the outer rooms and see into the living room through its
	// doorways.
	static void LevelCabin()
	{
		GameObject cabin = Make.Obj("Cabin", null);
		Block("Floor", cabin, new Vector3(0f, -0.5f, 0f), new Vector3(23f, 0.9f, 23f), 8, "Level");
		// The kitchen's window (x = 6.6), in line with the living room's north doorway at x = 3 and the player's start:
		// the boss looks in through it.
		Wall(cabin, "WallNorth", true, 11f, -11.2f, 11.2f, 0.4f, 0f, 6.6f);
		Wall(cabin, "WallSouth", true, -11f, -11.2f, 11.2f, 0.4f, 0f);
		Wall(cabin, "WallEast", false, 11f, -10.8f, 10.8f, 0.4f, 0f);
		Wall(cabin, "WallWest", false, -11f, -10.8f, 10.8f, 0.4f, 0f);
		Wall(cabin, "LivingNorth", true, 5f, -10.8f, 10.8f, 0.2f, -8f, 3f, 8f);
		Wall(cabin, "LivingSouth", true, -5f, -10.8f, 10.8f, 0.2f, -8f, 0f, 8f);
		Wall(cabin, "LivingEast", false, 5f, -4.9f, 4.9f, 0.2f, 0f);
		Wall(cabin, "LivingWest", false, -5f, -4.9f, 4.9f, 0.2f, -2.5f);

		// Rooms: name, centre and half size; the volumes stop 0.6 short of the inner walls so a player leaves one
		// before he enters the next. Each holds a mini boss spawn point.
		string[] rooms = { "LivingRoom", "Kitchen", "Bedroom", "Hallway", "Bathroom" };
		float[,] areas = { { 0f, 0f, 5f, 5f }, { 0f, 8f, 11f, 3f }, { 0f, -8f, 11f, 3f }, { -8f, 0f, 3f, 5f }, { 8f, 0f, 3f, 5f } };
		Vector3[] bossSpawns = { new Vector3(-3f, 0f, -3f), new Vector3(-4f, 0f, 9.5f), new Vector3(4f, 0f, -9.5f),
			new Vector3(-9.5f, 0f, 2f), new Vector3(9.5f, 0f, -2f) };
		for (int i = 0; i < rooms.Length; i++)
		{
			GameObject room = Block(rooms[i], cabin, new Vector3(areas[i, 0], 1.5f, areas[i, 1]),
				new Vector3(areas[i, 2] * 2f - 1.2f, 3f, areas[i, 3] * 2f - 1.2f), 2, "Untagged");
			room.GetComponent<BoxCollider>().isTrigger = true;
			room.AddComponent<RoomTrigger>();
			GameObject spawn = Make.Obj("MiniBossSpawn", room);
			spawn.tag = "MiniBossSpawn";
			spawn.transform.position = bossSpawns[i];
		}

		// The node ring, clockwise from the kitchen's north-west corner; some nodes look through the living room's
		// doorways at the player's start.
		float[] ring = { -8f, 8f, 0f, 8f, 4.8f, 8f, 8f, 8f, 8f, 5f, 8f, 0f, 8f, -5f, 8f, -8f, 0f, -8f, -8f, -8f, -8f, -5f,
			-8f, -3.5f, -8f, 5f };
		GameObject nodesObject = Make.Obj("NavigationNodes", null);
		NavigationNode[] nodes = new NavigationNode[ring.Length / 2];
		for (int i = 0; i < nodes.Length; i++)
		{
			GameObject node = Make.Obj("Node" + i, nodesObject, new Vector3(ring[2 * i], 0f, ring[2 * i + 1]));
			node.layer = 16;
			Make.Add<SphereCollider>(node, c => c.radius = 0.3f);
			nodes[i] = node.AddComponent<NavigationNode>();
		}
		for (int i = 0; i < nodes.Length; i++)
		{
			nodes[i].neighborsCW = new NavigationNode[] { nodes[(i + 1) % nodes.Length] };
			nodes[i].neighborsCCW = new NavigationNode[] { nodes[(i + nodes.Length - 1) % nodes.Length] };
		}

		// For each outer door (west, north, east, south): a spawn point outside and an entry route of four waypoints
		// that bends toward the door and ends straight in front of it.
		NavigationScript navigation = Make.Comp<NavigationScript>("Navigation", null);
		for (int i = 0; i < NavigationScript.MaxStartRoutes; i++)
		{
			Quaternion turn = Quaternion.Euler(0f, 90f * i - 90f, 0f);
			Vector3 outward = turn * Vector3.forward, side = turn * Vector3.left;
			Vector3 doorway = outward * 11f;
			navigation.spawnPositions[i] = Make.Obj("SpawnPosition" + (i + 1), null, doorway + outward * 20f + side * 8f).transform;
			GameObject route = Make.Obj("EntryRoute" + (i + 1), null);
			Make.Obj("Waypoint1", route, doorway + outward * 16f + side * 6f);
			Make.Obj("Waypoint2", route, doorway + outward * 10f + side * 3f);
			Make.Obj("Waypoint3", route, doorway + outward * 5f);
			Make.Obj("Waypoint4", route, doorway + outward * 0.6f);
			navigation.EntryRouteDoor[i] = Door("Door" + (i + 1), cabin, doorway, turn);
		}
	}

	// An outer door: the door model with its two falling clips, the top and bottom pieces that block sight and shots
	// until they fall, and the two break sounds.
	static DoorScript Door(string name, GameObject parent, Vector3 position, Quaternion rotation)
	{
		GameObject go = Make.Obj(name, parent, position);
		go.transform.rotation = rotation;
		DoorScript door = go.AddComponent<DoorScript>();
		door.door = Make.Obj("door", go);
		Make.Clips(door.door, "fall1", 0.6f, WrapMode.Once, "fall2", 0.8f, WrapMode.Once);
		door.door.AddComponent<MeshRenderer>();
		door.doorCollisionTop = Block("CollisionTop", go, new Vector3(0f, 1.65f, 0f), new Vector3(1.6f, 1.1f, 0.2f), 8, "Level");
		door.doorCollisionBottom = Block("CollisionBottom", go, new Vector3(0f, 0.5f, 0f), new Vector3(1.6f, 1.2f, 0.2f), 8, "Level");
		door.BreakDoor1 = Make.Sound(go, "DoorBreak1", 1f);
		door.BreakDoor2 = Make.Sound(go, "DoorBreak2", 1.4f);
		door.DoorActive = true;
		return door;
	}
}

// Stands in for the walk clip's foot bone: while the zombie's "walk" plays, its foot child rises and falls twice a
// cycle, which is what the footstep sounds listen for.
public class FootBone : MonoBehaviour
{
	Animation body;
	float rest;

	void Start()
	{
		body = transform.parent.animation;
		rest = transform.localPosition.y;
	}

	void Update()
	{
		AnimationState walk = body["walk"];
		Vector3 foot = transform.localPosition;
		foot.y = rest + (walk.enabled ? 0.15f * Mathf.Abs(Mathf.Sin(walk.time / walk.length * 2f * Mathf.PI)) : 0f);
		transform.localPosition = foot;
	}
}
