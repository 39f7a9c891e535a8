// The level's combat jobs, played from the main menu: shooting, reload and weapons, pickups, the safe, damage and death.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the level through scripted input on a Play harness (stick drags, taps, key presses and
/// waits) and checks the screen dump, the world dump and the live objects after each step. Most
/// tests write a save with chosen weapons, ammo, key and wave and continue it from the menu; others
/// start a new game, so each begins from a known state. Pickups are placed through the drop manager
/// and zombies are taken from the enemy pool at set spots. The tests then read back HUD texts,
/// health, score, sounds and animations, and each one ends by calling NoExceptions.
/// </summary>
public class CombatTests
{
	// Continues a saved wave at full health: the owned weapons (1 glock, 3 both), the one in hand, the key and each
	// weapon's ammo total.
	static Transform Continue(Play play, int claimed, int weapon, int key, int glock, int rifle, int wave = 0)
	{
		// The save is built up from Init's state and has to be written successfully before the
		// runner starts, because the run then continues it by tapping Continue on the menu.
		SaveData.Init();
		SaveData.playerHealth = 100;
		SaveData.claimedWeapons = claimed;
		SaveData.playerCurrentWeapon = weapon;
		SaveData.playerPreviousWeapon = -1;
		SaveData.playerKey = key;
		// The array is indexed by weapon, glock first and rifle second, as the parameters are
		// named.
		SaveData.playerTotalAmmos = new[] { glock, rifle };
		// The wave is counted from zero: a save at 1 later ends on the game-over text "YOU MADE IT
		// TO WAVE 2".
		SaveData.levelCurrentWave = wave;
		Assert.True(SaveData.Save());
		play.Runner.Start();
		// The first 3.5 s let the menu come up before Continue is tapped, and 4.5 s more let the
		// level load and the wave begin.
		play.Run("wait 3.5", "tap Continue", "wait 4.5");
		return GameObject.FindGameObjectWithTag("Player").transform;
	}

	static WeaponScript Weapon(string name)
	{
		// Weapons are looked up by their path under WeaponDummy: Gun01 is the glock and Rifle is
		// the rifle.
		return GameObject.Find("WeaponDummy/" + name).GetComponent<WeaponScript>();
	}

	// Where the player ends up after "drag JoyLeft 0 100" for 0.5 s: about 2.1 units ahead, turned 12 degrees left.
	static Vector3 StepAhead(Transform player)
	{
		// Rotating forward by -12 degrees about up turns it to the left, so a drop placed at this
		// point is the one the next Walk steps onto.
		Vector3 walk = Quaternion.AngleAxis(-12f, Vector3.up) * player.forward;
		return player.position + walk * 2.1f;
	}

	static string Walk(Play play)
	{
		// Holds the left stick forward for 0.5 s, waits 0.2 s more and returns the screen dump for
		// the caller to search.
		return play.Run("drag JoyLeft 0 100", "wait 0.5", "release JoyLeft", "wait 0.2", "show");
	}

	// A zombie of the pool brought into the cabin, as a wave brings in its mini boss, and put where the test wants it.
	static Enemy Zombie(int type, float x, float z)
	{
		// The type picks the kind of zombie; type 0 shows as FirstNormal(Clone). The zombie is put
		// on the floor (y 0) at the given x and z.
		Enemy enemy = LevelSpawnController.EnemyManagerInstance.ActivateEnemy(type, true);
		enemy.enemyObject.transform.position = new Vector3(x, 0f, z);
		return enemy;
	}

	[Fact]
	public void ReloadButtonReloadsSwitchesWeaponsAndEmptyFireSwitchesToAmmo()
	{
		using (Play play = new Play(false))
		{
			// Both weapons are owned, the glock is in hand, and 57 glock rounds are saved, so the
			// HUD splits them into 17 in the clip and 40 in reserve.
			Continue(play, 3, 0, 0, 57, 1);
			Assert.Contains("text ReloadText \"17/40\"", play.Run("show"));
			Assert.Contains("text ReloadText \"16/40\"", play.Run("tap JoyRight", "wait 0.1", "show"));
			// The reload takes only the one round that was fired: 16/40 becomes 17/39.
			string screen = play.Run("tap ReloadButton", "wait 0.1", "show", "world Weapon");
			Assert.Contains("text ReloadText \"17/39\"", screen);
			Assert.Contains("Weapon Gun01 at (0.2, 1.5, 0.3) playing reload", screen);
			Assert.True(Weapon("Gun01").reloadSound.isPlaying);

			// Dragging the reload button sideways switches weapons instead of reloading, and the
			// rifle's single saved round reads 1/0.
			screen = play.Run("wait 1.5", "drag ReloadButton 60 0", "release ReloadButton", "wait 0.2", "show", "world Weapon");
			Assert.Contains("text ReloadText \"1/0\"", screen);
			Assert.Contains("Weapon Rifle at (0.2, 1.5, 0.3) playing show", screen);
			Assert.Equal(PlayerInformation.Weapon.Rifle, LevelSpawnController.PlayerInformationInstance.currentWeapon);
			// Once its last round is fired the rifle reads 0/0, and a reload then plays the empty
			// sound, not the reload sound.
			Assert.Contains("text ReloadText \"0/0\"", play.Run("wait 0.5", "tap JoyRight", "wait 0.1", "show"));
			play.Run("wait 1", "tap ReloadButton");
			Assert.True(Weapon("Rifle").emptySound.isPlaying);
			Assert.False(Weapon("Rifle").reloadSound.isPlaying);

			// Firing the empty rifle switches back to the glock, which still holds 17/39.
			screen = play.Run("wait 0.5", "tap JoyRight", "wait 0.3", "show", "world Weapon");
			Assert.Contains("text ReloadText \"17/39\"", screen);
			Assert.Contains("Weapon Gun01 at (0.2, 1.5, 0.3) playing show", screen);
			Assert.Contains("Weapon Rifle at (0.2, 1.5, 0.3) playing hide", screen);
			Assert.Equal(PlayerInformation.Weapon.Glock, LevelSpawnController.PlayerInformationInstance.currentWeapon);

			// Two shots fired with two rounds in reserve: they go in on top of the rounds left.
			LevelSpawnController.PlayerInformationInstance.container[0].Ammo.CurrentAmmo = 2;
			// The two shots leave 15 in the clip, and the reload tops it up to 17 from the 2 in
			// reserve, giving 17/0.
			play.Run("wait 1", "tap JoyRight", "wait 0.3", "tap JoyRight", "wait 0.1");
			Assert.Contains("text ReloadText \"17/0\"", play.Run("tap ReloadButton", "wait 0.1", "show"));
			play.NoExceptions();
		}
	}

	[Fact]
	public void PickupsFallSpinAndAddAmmoHealthAndTheKey()
	{
		using (Play play = new Play())
		{
			Transform player = play.StartPlaying();
			PlayerInformation information = LevelSpawnController.PlayerInformationInstance;
			DropManager drops = LevelSpawnController.DropManagerInstance;
			// Glock ammo dropped at table height falls to the floor and spins.
			drops.ForceDrop(DropTypes.AmmoGlock, StepAhead(player));
			Transform ammo = GameObject.FindGameObjectWithTag("Item").transform;
			play.Run("wait 0.1");
			// At 0.1 s after the drop the item is still falling, between 0.5 and 0.99 high. By 0.6
			// s it rests at 0.15 and has spun to about 30 degrees.
			Assert.InRange(ammo.position.y, 0.5f, 0.99f);
			play.Run("wait 0.5");
			Assert.Equal(0.15f, ammo.position.y, 3);
			Assert.InRange(ammo.eulerAngles.y, 25f, 35f);
			// A new game starts at 17/17, so the 25 rounds picked up make the reserve read 42.
			string screen = Walk(play);
			Assert.Contains("text ReloadText \"17/42\"", screen);
			Assert.Contains("text PickupShow2(Clone) \"9MM X25\"", screen);
			Assert.Empty(GameObject.FindGameObjectsWithTag("Item"));

			// From 50 health the small pack brings the bar to 0.80, so it heals 30. At full health
			// the pack is not taken and stays as the one item.
			information.CurrentHealth = 50;
			drops.ForceDrop(DropTypes.Health, StepAhead(player));
			screen = Walk(play);
			Assert.Contains("bar HealthBar 0.80", screen);
			Assert.Contains("\"SMALL HEALTH PACK\"", screen);
			information.CurrentHealth = 100;
			drops.ForceDrop(DropTypes.Health, StepAhead(player));
			Walk(play);
			Assert.Equal(100, information.CurrentHealth);
			Assert.Single(GameObject.FindGameObjectsWithTag("Item"));
			// Of two packs the one walked over is taken; the next drop comes new and the other stays where it lay.
			Transform lying = GameObject.FindGameObjectWithTag("Item").transform;
			Vector3 lay = lying.position;
			information.CurrentHealth = 50;
			drops.ForceDrop(DropTypes.Health, StepAhead(player));
			Walk(play);
			Assert.Equal(80, information.CurrentHealth);
			drops.ForceDrop(DropTypes.Health, StepAhead(player));
			// After a second the new drop and the older pack are both lying, and the older one has
			// not moved.
			play.Run("wait 1");
			Assert.Equal(lay, lying.position);
			Assert.Equal(2, GameObject.FindGameObjectsWithTag("Item").Length);

			// The large pack lies at its drop point when a wave ends; the player is put two steps short of it.
			information.CurrentHealth = 10;
			drops.SpawnLargeHealth();
			Vector3 pack = drops.DropPosLargeHealth.position;
			// The player is put 2 units short of the pack in z and 0.4 to the side in x, so the
			// Walk reaches it. From 10 health the large pack fills the bar to 1.00.
			player.position = new Vector3(pack.x + 0.4f, 1f, pack.z - 2f);
			screen = Walk(play);
			Assert.Contains("bar HealthBar 1.00", screen);
			Assert.Contains("\"LARGE HEALTH PACK\"", screen);

			drops.ForceDrop(DropTypes.DropKey, StepAhead(player));
			// The 1.5 s wait's output and the walk's screen are joined, so the key message counts
			// wherever it shows.
			screen = play.Run("wait 1.5") + Walk(play);
			Assert.Contains("\"KEY PICKED UP\"", screen);
			Assert.Equal(1, information.Key);
			Assert.True(information.pickupSound.isPlaying);
			play.NoExceptions();
		}
	}

	[Fact]
	public void AmmoOnAFullReserveFillsTheClipOrIsLeftLying()
	{
		using (Play play = new Play(false))
		{
			// Only the glock is owned, with 137 rounds saved: 17 in the clip and a full 120 in
			// reserve. Two shots leave 15/120.
			Transform player = Continue(play, 1, 0, 0, 137, 0);
			Assert.Contains("text ReloadText \"15/120\"", play.Run("tap JoyRight", "wait 0.3", "tap JoyRight", "wait 0.1", "show"));
			LevelSpawnController.DropManagerInstance.ForceDrop(DropTypes.AmmoGlock, StepAhead(player));
			// With the reserve full, the 25 rounds only top the clip back up to 17, and the pickup
			// message still shows.
			string screen = Walk(play);
			Assert.Contains("text ReloadText \"17/120\"", screen);
			Assert.Contains("\"9MM X25\"", screen);
			// With the clip full as well, this drop is left lying: after the walk there is one 9MM
			// line and one item.
			LevelSpawnController.DropManagerInstance.ForceDrop(DropTypes.AmmoGlock, StepAhead(player));
			play.Run("wait 3");
			Assert.Single(Walk(play).Split('\n'), line => line.Contains("9MM"));
			Assert.Single(GameObject.FindGameObjectsWithTag("Item"));
			play.NoExceptions();
		}
	}

	[Fact]
	public void OutOfAmmoGetsAnAmmoDropAndTheRifleShootsAmmoOffTheMooseHeadOnceAWave()
	{
		using (Play play = new Play(false))
		{
			// Both weapons are owned, the rifle is in hand, and there are no glock rounds and 2
			// rifle rounds.
			Continue(play, 3, 1, 0, 0, 2);
			// The first rifle shot brings AmmoRifle down from height 0.9 at (0.3, 4.6). A second
			// later it lies at 0.2, the second shot brings nothing more, and both rifle rounds are
			// gone (0/0).
			string screen = play.Run("tap JoyRight", "wait 0.1", "world Item");
			Assert.Contains("Item AmmoRifle(Clone) at (0.3, 0.9, 4.6)", screen);
			screen = play.Run("wait 1", "tap JoyRight", "wait 0.1", "world Item", "show");
			Assert.Contains("Item AmmoRifle(Clone) at (0.3, 0.2, 4.6)", screen);
			Assert.Single(GameObject.FindGameObjectsWithTag("Item"));
			Assert.Contains("text ReloadText \"0/0\"", screen);

			// The drop manager offers ammo every 30 s of play to a player with none: at its glock or rifle point.
			Assert.DoesNotContain("at (-2.0, ", play.Run("wait 15", "world Item"));
			// No ammo lies at x -2.0 after 15 s; by 30 s one does, on the floor at 0.2.
			Assert.Contains(play.Run("wait 15", "world Item").Split('\n'), line => line.StartsWith("Item Ammo") && line.Contains(" at (-2.0, 0.2, "));
			play.NoExceptions();
		}
	}

	[Fact]
	public void TheSafeWantsTheKeyThenOpensAndHandsOverTheRifle()
	{
		using (Play play = new Play())
		{
			play.StartPlaying();
			// The right-stick drag turns the player to the safe; enter then walks him up to it and
			// dumps the screen.
			string enter = "drag JoyLeft 0 100\nwait 0.8\nrelease JoyLeft\nwait 0.5\nshow";
			string screen = play.Run(("drag JoyRight -200 0\nwait 0.5\nrelease JoyRight\n" + enter).Split('\n'));
			// Without a key the message shows once and the closing sound plays, and 3 s later
			// there is still one message line.
			Assert.Single(screen.Split('\n'), line => line == "  text PickupShow2(Clone) \"YOU NEED A KEY\"");
			Assert.True(GameObject.Find("AudioResources").GetComponent<AudioResources>().SafeClose.isPlaying);
			Assert.Single(play.Run("wait 3", "show").Split('\n'), line => line.Contains("YOU NEED A KEY"));
			// Walking away and back in brings a second message line.
			screen = play.Run(("drag JoyLeft 0 -100\nwait 2\nrelease JoyLeft\n" + enter).Split('\n'));
			Assert.Equal(2, screen.Split('\n').Count(line => line.Contains("YOU NEED A KEY")));
			play.NoExceptions();
		}
		using (Play play = new Play(false))
		{
			// Only the glock is owned, the key is held, and 8 rifle rounds are saved, which the
			// rifle shows as 8/0 once the safe hands it over.
			Continue(play, 1, 0, 1, 17, 8);
			AudioResources audio = GameObject.Find("AudioResources").GetComponent<AudioResources>();
			SafeOpenYourself safe = GameObject.Find("LivingRoomSafe").GetComponent<SafeOpenYourself>();
			string screen = play.Run("drag JoyRight -200 0", "wait 0.5", "release JoyRight", "drag JoyLeft 0 100", "wait 0.8", "release JoyLeft", "show");
			Assert.True(audio.SafeOpen.isPlaying);
			Assert.DoesNotContain("RIFLE CLAIMED", screen);
			// This is the open door's rotation: 120 degrees about up applied over a 270-degree
			// turn about x. Right after the approach the door is 10 to 110 degrees from it, still
			// swinging; a second later it is within 3 degrees.
			Quaternion open = Quaternion.AngleAxis(-120f, Vector3.up) * Quaternion.Euler(270f, 0f, 0f);
			Assert.InRange(Quaternion.Angle(open, safe.SafeDoor.rotation), 10f, 110f);
			screen = play.Run("wait 1", "show", "world Weapon");
			Assert.Contains("text PickupShow2(Clone) \"RIFLE CLAIMED\"", screen);
			Assert.Contains("text ReloadText \"8/0\"", screen);
			Assert.Contains("Weapon Rifle at ", screen);
			Assert.True(safe.IsOpen);
			Assert.InRange(Quaternion.Angle(open, safe.SafeDoor.rotation), 0f, 3f);
			// Once the safe is open its Plane01 is hidden and the key is used up, back to 0.
			Assert.False(GameObject.Find("LivingRoomSafe/Plane01").renderer.enabled);
			Assert.Equal(0, LevelSpawnController.PlayerInformationInstance.Key);
			play.NoExceptions();
		}
	}

	[Fact]
	public void ShotsHitBodiesAndHeadsScoreAndKillTheCrosshairLocksOnAndTheRiflePierces()
	{
		using (Play play = new Play())
		{
			play.StartPlaying();
			PlayerInformation information = LevelSpawnController.PlayerInformationInstance;
			// No critical hits here, so each hit's damage and score are fixed.
			information.autoAim.SetWeaponDamage(30, 0);
			WeaponScript glock = Weapon("Gun01");
			// The zombie at x 0.25, 4 ahead, lies on the rest aim's line. One 30-damage shot
			// leaves it at 70 and scores 100.
			Enemy zombie = Zombie(0, 0.25f, 4f);
			Transform crosshair = GameObject.Find("Crosshair0").transform;
			Vector3 rest = crosshair.position;
			string screen = play.Run("tap JoyRight", "wait 0.05", "show", "world Weapon");
			Assert.Contains("text ReloadText \"16/17\"", screen);
			Assert.Contains("text ScoreText \"SCORE: 00000100\"", screen);
			Assert.Contains("Weapon Gun01 at (0.2, 1.5, 0.3) playing shoot", screen);
			Assert.True(glock.fireSound.isPlaying);
			Assert.True(glock.MuzzleFlash.active);
			Assert.Equal(1, glock.fireEmitter.emitted);
			Assert.Equal(70, zombie.EnemyStatus.Health);
			Assert.Equal(1, zombie.EnemyStatus.HitEmitter.emitted);

			// Off the line of the rest aim: the crosshair follows the zombie it hit, and so does the next shot.
			zombie.enemyObject.transform.position = new Vector3(1.3f, 0f, 4f);
			play.Run("wait 1");
			// The crosshair has moved more than 0.3 to the right of its rest point, toward the
			// zombie at x 1.3.
			Assert.True(crosshair.position.x - rest.x > 0.3f);
			Assert.Contains("SCORE: 00000200", play.Run("tap JoyRight", "wait 0.1", "show"));
			// The second hit adds another 100 to the score and takes 30 more health, leaving 40.
			Assert.Equal(40, zombie.EnemyStatus.Health);

			// The lock lets go 3 s after the last shot; a head on the rest line takes double and the killing blow
			// doubles its score.
			play.Run("wait 3.2");
			zombie.enemyObject.transform.position = new Vector3(0.1f, 0f, 2.1f);
			// The head hit kills from 40 health, raises the score by 200 to 400, and makes the
			// kill counter read 1 of 20.
			screen = play.Run("tap JoyRight", "wait 0.1", "show", "world Enemy");
			Assert.Contains("text PickupShow(Clone) \"HEADSHOT\"", screen);
			Assert.Contains("SCORE: 00000400", screen);
			Assert.Contains("text WaveTotalKilled \"KILLS\\n1/20\"", screen);
			Assert.Contains("Enemy FirstNormal(Clone) at (0.1, 0.0, 2.1) playing death", screen);

			// The rifle's shot goes through every zombie on its ray.
			information.ClaimedWeapons |= PlayerInformation.GetWeaponFlag(PlayerInformation.Weapon.Rifle);
			play.Run("drag ReloadButton 60 0", "release ReloadButton", "wait 0.6");
			information.autoAim.SetWeaponDamage(80, 0);
			// The x values grow with distance (0.26 / 4 and 0.39 / 6 are both 0.065), so both
			// zombies lie on one ray. The 80 damage leaves each at 40, and the score grows by 300.
			Enemy near = Zombie(1, 0.26f, 4f), far = Zombie(1, 0.39f, 6f);
			Assert.Contains("SCORE: 00000700", play.Run("tap JoyRight", "wait 0.1", "show"));
			Assert.Equal(40, near.EnemyStatus.Health);
			Assert.Equal(40, far.EnemyStatus.Health);
			play.NoExceptions();
		}
	}

	[Fact]
	public void HeadshotsDoubleDamageCriticalHitsDoubleItAgainAndEachAddsItsScore()
	{
		using (Play play = new Play())
		{
			play.StartPlaying();
			PlayerInformation information = LevelSpawnController.PlayerInformationInstance;
			EnemyStatus status = Zombie(2, 0f, 8f).EnemyStatus;
			EnemyHitBody body = status.GetComponent<EnemyHitBody>();
			EnemyHitHead head = status.GetComponentInChildren<EnemyHitHead>();
			// Health and score are read before any hit, and every expectation below is built from
			// them.
			int health = status.Health, score = status.Score;
			play.Run("wait 0.1");

			// Each hit adds the zombie's Score. A plain body hit does 10 damage. A critical hit
			// (second argument 100) doubles that to 20 and adds 150 more.
			body.EvaluateHit(10, 0, Vector3.zero);
			Assert.Equal(health - 10, status.Health);
			Assert.Equal(score, information.CurrentScore);
			body.EvaluateHit(10, 100, Vector3.zero);
			Assert.Equal(health - 30, status.Health);
			Assert.Equal(2 * score + 150, information.CurrentScore);
			Assert.Contains("text PickupShow(Clone) \"CRITICAL HIT\"", play.Run("wait 0.1", "show"));
			// The critical hit plays one of the AudioResources sounds after the first three.
			Assert.Contains(GameObject.Find("AudioResources").GetComponent<AudioResources>().sounds.Skip(3), s => s.isPlaying);

			// A head hit doubles the 10 to 20 and adds 100 more to the score.
			head.EvaluateHit(10, 0, Vector3.zero);
			Assert.Equal(health - 50, status.Health);
			Assert.Equal(3 * score + 250, information.CurrentScore);
			Assert.Contains("text PickupShow(Clone) \"HEADSHOT\"", play.Run("wait 0.1", "show"));
			// The killing head critical hit adds 2 * score + 300. A further hit on the dead zombie
			// adds nothing.
			head.EvaluateHit(health, 100, Vector3.zero);
			Assert.True(status.IsDead());
			Assert.Equal(5 * score + 550, information.CurrentScore);
			head.EvaluateHit(health, 100, Vector3.zero);
			Assert.Equal(5 * score + 550, information.CurrentScore);
			play.NoExceptions();
		}
	}

	[Fact]
	public void BitesHurtFromTheirSideAndDeathShowsGameOverDeletesTheSaveAndLeadsOn()
	{
		using (Play play = new Play(false))
		{
			// Only the glock is owned, with 40 glock and 8 rifle rounds saved at wave index 1.
			Transform player = Continue(play, 1, 0, 0, 40, 8, 1);
			PlayerInformation information = LevelSpawnController.PlayerInformationInstance;
			// The zombie 2.1 ahead falls to two glock shots, which counts as one kill.
			Zombie(0, 0.1f, 2.1f);
			play.Run("tap JoyRight", "wait 0.3", "tap JoyRight", "wait 0.1");
			Assert.Equal(1, LevelSpawnController.GlobalLevelInstance.PlayerKills);
			int score = information.CurrentScore;

			// A bite from ahead, once the marker of any bite before the kill has faded.
			Assert.DoesNotContain("BloodMarker", play.Run("wait 2.1", "show"));
			int health = information.CurrentHealth;
			// The new zombie 2.5 ahead bites within a second for 10 damage. The bar is printed to
			// two decimals with a dot, which is why the invariant culture is used. The bite also
			// shows the front marker BloodMarker0, a vibration and the pain clip.
			Zombie(0, 0.2f, 2.5f);
			string screen = play.Run("wait 1", "show");
			Assert.Equal(health - 10, information.CurrentHealth);
			Assert.Contains("bar HealthBar " + (information.CurrentHealth / 100f).ToString("0.00", CultureInfo.InvariantCulture), screen);
			Assert.Contains("button BloodMarker0", screen);
			Assert.Contains("Vibrate", screen);
			Assert.StartsWith("PlayerPain", player.audio.clip.name);
			Assert.True(player.audio.isPlaying);
			// A zombie at x -2.2, beside the player, lights BloodMarker3 instead.
			Zombie(0, -2.2f, 0.2f);
			Assert.Contains("button BloodMarker3", play.Run("wait 1", "show"));

			// From 5 health the next bite kills: the bar reads 0.00 and death plays, but the
			// game-over screen waits. Three seconds on, the player lies at y 0.5, tipped 270
			// degrees about x, and the save file is gone.
			information.CurrentHealth = 5;
			screen = play.Run("wait 1.2", "show", "world Weapon");
			Assert.Contains("bar HealthBar 0.00", screen);
			Assert.Contains("Weapon Gun01 at ", screen);
			Assert.Contains("playing death", screen);
			Assert.StartsWith("PlayerDeath", player.audio.clip.name);
			Assert.DoesNotContain("GAME OVER", screen);
			screen = play.Run("wait 3", "show");
			Assert.Equal(0.5f, player.position.y, 3);
			Assert.Equal(270f, player.eulerAngles.x, 1);
			Assert.Contains("button GameOverButton \"GAME OVER\"", screen);
			Assert.Contains("text KillsText \"1\"", screen);
			Assert.Contains("text PlayerName \"Private Higgins\"", screen);
			Assert.Contains("text RoundText \"YOU MADE IT TO WAVE 2\"", screen);
			Assert.Contains("text PointText \"" + score + "\"", screen);
			Assert.False(System.IO.File.Exists(play.File("saveData.bin")));

			// Restart begins a new game at wave 1 with full health. Dying there and pressing
			// Escape on the game-over screen loads the main menu.
			screen = play.Run("tap RestartGameOver", "wait 4", "show");
			Assert.Contains("text WaveText \"WAVE 1 START\"", screen);
			Assert.Contains("bar HealthBar 1.00", screen);
			Assert.DoesNotContain("GAME OVER", screen);
			Zombie(0, 0.2f, 2.5f);
			information.CurrentHealth = 5;
			Assert.Contains("GAME OVER", play.Run("wait 5", "show"));
			Assert.Contains("Loaded level MainMenu", play.Run("key Escape", "wait 2.5"));
			play.NoExceptions();
		}
	}
}
