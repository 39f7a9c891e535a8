// The level scene "Game10COllisionIn", built in code: the managers, the sounds, the player with his cameras and weapons.
using System.Collections.Generic;
using UnityEngine;

static partial class Scenes
{
	/// <summary>
	/// Called through the Level registration in Register. LevelHud has to run before LevelPlayer
	/// because the player needs the sticks it returns. LevelWorld runs last and builds the boss,
	/// the drops and the cabin on top of the managers made here.
	/// </summary>
	static void LevelScene()
	{
		Make.Comp<LevelSpawnController>("LevelSpawnController", null);
		// Each call to ConfirmationWindow builds a new prefab, so this window belongs to the level
		// alone, apart from the main menu's.
		Make.Comp<LevelGlobalSettings>("LevelGlobalSettings", null).ConfirmationWindow = ConfirmationWindow();
		Make.Comp<SceneManager>("SceneManager", null);
		Make.Comp<BulletManager>("BulletManager", null);
		LevelAudio();
		GameObject fire = Make.Obj("Fire", null, new Vector3(-3f, 0.5f, 4f));
		// Emission is switched on here, so the fire burns from the moment the scene is built.
		fire.AddComponent<ParticleEmitter>().emit = true;
		fire.AddComponent<PauseComponent>();
		// The flames' texture scrolls upward.
		Make.Add<ParticleRenderer>(fire, r => r.sharedMaterial = new Material());
		fire.AddComponent<AnimatedUV>().scrollDirection = new Vector2(0f, 0.5f);
		EZJoystick[] sticks = LevelHud();
		// sticks[0] is JoyLeft and sticks[1] is JoyRight, in the order LevelHud creates them. The
		// cast holds only because JoyRight is made as an EZJoystickTap, so swapping the two sticks
		// in LevelHud would make this cast throw.
		LevelPlayer(sticks[0], (EZJoystickTap)sticks[1]);
		LevelStory();
		LevelWorld();
	}

	// The ambient and safe sounds, the critical-hit yells (head 0-2, body 3-5) and a package for each name the scripts play.
	static void LevelAudio()
	{
		GameObject resourcesObject = Make.Obj("AudioResources", null);
		resourcesObject.tag = "AudioResources";
		AudioResources resources = resourcesObject.AddComponent<AudioResources>();
		resources.AmbientSound = Make.Sound(resourcesObject, "AmbientWind", 40f);
		// Only the two ambient sources are set to loop. The safe sounds keep their defaults.
		resources.AmbientSound.loop = true;
		resources.AmbientFire = Make.Sound(resourcesObject, "AmbientFire", 20f);
		resources.AmbientFire.loop = true;
		resources.SafeClose = Make.Sound(resourcesObject, "SafeClose", 1f);
		resources.SafeOpen = Make.Sound(resourcesObject, "SafeOpen", 2f);
		// The position of each name matters, because the bounds set below pick the head and body
		// yells out of this array by index.
		string[] yells = { "HeadYell1", "HeadYell2", "HeadYell3", "BodyYell1", "BodyYell2", "BodyYell3" };
		resources.sounds = new AudioSource[yells.Length];
		for (int i = 0; i < yells.Length; i++)
			resources.sounds[i] = Make.Sound(resourcesObject, yells[i], 1.2f);
		// The end values are exclusive. The head yells end before 3, and the body yells run from 3
		// up to 6, which is yells.Length. Adding or reordering names means changing all three
		// bounds.
		resources.criticalHitHeadYellEndSounds = 3;
		resources.criticalHitBodyYellStartSounds = 3;
		resources.criticalHitBodyYellEndSounds = 6;

		AudioManager manager = Make.Comp<AudioManager>("AudioManager", null);
		string[] names =
		{
			"ZombieHit", "ZombieFootstep", "ZombieDeath", "ZombieMoun", "PlayerPain", "PlayerDeath", "BossIdle", "BossSpit",
			"BossSpew", "BossHit", "BossDeath", "LarvaHit", "LarvaDeath"
		};
		// Each name gets its own package with two variant clips. For example, "BossSpit" yields
		// "BossSpit1" (0.8) and "BossSpit2" (1.1).
		manager.Packages = new AudioPackage[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// A new package and a new empty OccupyingSources list are made for each name, so no
			// list is shared between packages.
			AudioPackage package = new AudioPackage();
			package.Name = names[i];
			package.Clips = new AudioClip[] { new AudioClip(names[i] + "1", 0.8f), new AudioClip(names[i] + "2", 1.1f) };
			package.OccupyingSources = new List<AudioSource>();
			manager.Packages[i] = package;
		}
	}

	// The player (tag Player, layer 8): camera pivot, main camera, the weapon dummy with both weapons, and his controls.
	static void LevelPlayer(EZJoystick moveStick, EZJoystickTap rotateStick)
	{
		// ControlFirst gets the same two sticks as ZombieCabinFPC below. It is then the only entry
		// in the player's ControlManager.Controls.
		ControlFirst first = Make.Comp<ControlFirst>("ControlFirst", null);
		first.moveStick = moveStick;
		first.rotateStick = rotateStick;

		// The same start value places both the player and the PlayerSpawn object, so the spawn
		// point matches where he first stands.
		Vector3 start = new Vector3(0f, 1f, 0f);
		GameObject player = Make.Obj("Player", null, start);
		player.tag = "Player";
		// This is the same layer 8 that the cabin's walls and floor use.
		player.layer = 8;
		player.AddComponent<CharacterController>();
		player.AddComponent<AudioSource>();
		// The pivot sits 0.7 above the player's origin, which puts the camera at a height of 1.7
		// when he is at the start.
		GameObject pivot = Make.Obj("CameraPivot", player, new Vector3(0f, 0.7f, 0f));
		Camera mainCamera = Make.Camera("MainCamera", pivot, false);
		mainCamera.tag = "MainCamera";
		// The weapon models face the camera, so the aim point 2 units behind the dummy lies 2 units ahead.
		GameObject dummy = Make.Obj("WeaponDummy", mainCamera.gameObject, new Vector3(0.15f, -0.2f, 0.3f));
		dummy.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		// The last three numbers go to the shoot clip, the reload clip and reload sound, and
		// fireWaitTimer. The first weapon uses 0.2, 1.5 and 0.25; the rifle uses 0.8, 2 and 1.
		Weapon("Gun01", dummy, PlayerInformation.Weapon.Glock, 0.2f, 1.5f, 0.25f);
		Weapon("Rifle", dummy, PlayerInformation.Weapon.Rifle, 0.8f, 2f, 1f);

		PlayerInformation information = player.AddComponent<PlayerInformation>();
		information.WeaponDummy = dummy.transform;
		// HitBox is an empty child of the main camera, so it moves and turns with the view.
		information.HitBox = Make.Obj("HitBox", mainCamera.gameObject).transform;
		information.pickupSound = Make.Sound(Make.Obj("PickupSound", player), "Pickup", 0.5f);
		ZombieCabinFPC fpc = player.AddComponent<ZombieCabinFPC>();
		fpc.cameraPivot = pivot.transform;
		// PlayerSpawn is a root object and not a child of the player, so it stays at the start
		// point while he moves.
		fpc.playerSpawn = Make.Obj("PlayerSpawn", null, start).transform;
		fpc.moveStick = moveStick;
		fpc.rotateStick = rotateStick;
		player.AddComponent<ControlManager>().Controls = new ControllerBase[] { first };
		Camera crosshair = Make.Camera("CrosshairCamera", null, true);
		// This places the crosshair camera 50 units below the cabin's floor.
		crosshair.transform.position = new Vector3(0f, -50f, 0f);
		crosshair.gameObject.AddComponent<CameraResizeScript>();
	}

	// A weapon tagged Weapon: its clips, reload, empty and fire sounds, fire emitter and muzzle flash.
	static void Weapon(string name, GameObject dummy, PlayerInformation.Weapon type, float shoot, float reload, float wait)
	{
		// As a child of the dummy, each weapon inherits the dummy's 180° turn and its offset from
		// the camera.
		GameObject go = Make.Obj(name, dummy);
		go.tag = "Weapon";
		// Of the six clips, only "idle" loops.
		Make.Clips(go, "show", 0.5f, WrapMode.Once, "hide", 0.4f, WrapMode.Once, "shoot", shoot, WrapMode.Once,
			"reload", reload, WrapMode.Once, "idle", 2f, WrapMode.Loop, "death", 1f, WrapMode.Once);
		WeaponScript weapon = go.AddComponent<WeaponScript>();
		weapon.type = type;
		weapon.fireWaitTimer = wait;
		// The rifle is the only weapon type that penetrates.
		weapon.Penetration = type == PlayerInformation.Weapon.Rifle;
		weapon.DummyTransform = dummy.transform;
		// The sound names are built from the weapon name, for example "Gun01Reload" or
		// "RifleFire".
		weapon.reloadSound = Make.Sound(go, name + "Reload", reload);
		weapon.emptySound = Make.Sound(go, name + "Empty", 0.3f);
		weapon.fireSound = Make.Sound(go, name + "Fire", 0.5f);
		weapon.fireEmitter = Make.Comp<ParticleEmitter>("FireEmitter", go);
		weapon.MuzzleFlash = Make.Comp<MeshRenderer>("MuzzleFlash", go).gameObject;
	}
}
