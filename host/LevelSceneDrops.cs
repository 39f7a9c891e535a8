// The level's pickups, built in code: the DropManager with its drop prefabs and drop points, the moose head the rifle
// shoots down ammo from, and the living-room safe that holds the rifle.
using UnityEngine;

static partial class Scenes
{
	static void LevelDrops()
	{
		DropManager drops = Make.Comp<DropManager>("DropManager", null);
		drops.drops = new GameObject[] { DropPrefab("AmmoGlock"), DropPrefab("AmmoRifle"), DropPrefab("Health") };
		drops.dropLargeHealth = DropPrefab("LargeHealth");
		drops.key = DropPrefab("Key");
		// The drop points lie on shelves and tables, so what drops there falls to the floor.
		drops.DropPosLargeHealth = Make.Obj("DropPosLargeHealth", null, new Vector3(2f, 0.8f, 2f)).transform;
		drops.DropPosGlock = Make.Obj("DropPosGlock", null, new Vector3(-2f, 0.8f, 2f)).transform;
		drops.DropPosRifle = Make.Obj("DropPosRifle", null, new Vector3(-2f, 0.8f, -2f)).transform;
		drops.DropPosKey = Make.Obj("DropPosKey", null, new Vector3(2f, 0.8f, -2f)).transform;
		drops.DropRateStart = 70f;
		drops.dropRateWave = 10f;

		// On the north wall (layer 8), ahead of the player's start and in the line of his rest aim.
		GameObject moose = Make.Obj("moosehead_ny", null, new Vector3(0.3f, 1.5f, 4.6f));
		moose.layer = 8;
		Make.Add<BoxCollider>(moose, b => b.size = new Vector3(1.2f, 1.2f, 0.6f));

		// Against the west wall: the player stands in its trigger facing -x.
		GameObject safe = Make.Obj("LivingRoomSafe", null, new Vector3(-4f, 0.5f, 0f));
		safe.tag = "Safe";
		Make.Add<BoxCollider>(safe, b => { b.isTrigger = true; b.size = new Vector3(2f, 2f, 2f); });
		GameObject door = Make.Obj("SafeDoor", safe, new Vector3(0.4f, 0f, 0f));
		door.transform.rotation = Quaternion.Euler(270f, 0f, 0f);
		Make.Comp<MeshRenderer>("Plane01", safe);
		safe.AddComponent<SafeOpenYourself>().SafeDoor = door.transform;
	}

	// A pickup: tag Item, a trigger the player walks into, its pool entry, and it spins and falls.
	static GameObject DropPrefab(string name)
	{
		GameObject go = Make.Obj(name, null);
		go.tag = "Item";
		Make.Add<BoxCollider>(go, b => { b.isTrigger = true; b.size = new Vector3(0.5f, 0.5f, 0.5f); });
		go.AddComponent<ListObject>();
		go.AddComponent<RotatingItem>();
		go.AddComponent<FallingItem>();
		return Make.Prefab(go);
	}
}
