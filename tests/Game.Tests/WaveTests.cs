// The level's waves and zombies, played from the main menu; kills go through the enemy manager's cheat, as the
// cheat button would, so the waves run without the shooting.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WaveTests
{
	/// <summary>
	/// Unlike Play.StartPlaying, this doesn't wait after Skip, so the tests can catch the wave text
	/// as it first appears.
	/// </summary>
	static void StartPlaying(Play play)
	{
		play.Run("wait 3.5", "tap NewGame", "wait 5.5", "tap Skip");
	}

	// A saved game at the given wave (0 is wave 1), continued from the menu.
	static void Continue(Play play, int wave)
	{
		// The save is written before the runner starts, because Play(false) hasn't launched the
		// game. Continue then loads this save.
		SaveData.Init();
		SaveData.playerHealth = 100;
		SaveData.playerPreviousWeapon = -1;
		SaveData.playerTotalAmmos = new[] { 30, 0 };
		SaveData.levelCurrentWave = wave;
		Assert.True(SaveData.Save());
		play.Runner.Start();
		play.Run("wait 3.5", "tap Continue");
	}

	// The pooled zombies that are out and not yet dead.
	static List<EnemyMovementFsm> Alive()
	{
		// FindObjectsOfType returns only active objects, so pooled zombies that are parked
		// inactive are left out. Zombies that are dead but still fading out are filtered away here
		// too.
		return UnityEngine.Object.FindObjectsOfType(typeof(EnemyMovementFsm)).Cast<EnemyMovementFsm>()
			.Where(m => !m.GetComponent<EnemyStatus>().IsDead()).ToList();
	}

	static string WaveText()
	{
		GameObject text = GameObject.Find("WaveText");
		// Null means there is no text to read, either because the object is missing or because the
		// text is hidden.
		return text == null || text.GetComponent<SpriteText>().IsHidden() ? null : text.GetComponent<SpriteText>().Text;
	}

	static bool Active(DropTypes type)
	{
		// Zombies carry a ListObject too, and its Type is their enemy type, which could equal a
		// drop's number. Excluding objects with an EnemyStatus keeps only the dropped items.
		return UnityEngine.Object.FindObjectsOfType(typeof(ListObject)).Cast<ListObject>()
			.Any(o => o.Type == (int)type && o.GetComponent<EnemyStatus>() == null);
	}

	// Notes the type of each zombie that came out since the last call.
	static void Spawned(HashSet<EnemyMovementFsm> seen, List<int> types)
	{
		// Zombies that went back to the pool are forgotten first, so a pooled zombie that comes
		// out again counts as a new spawn. Dead ones that are still active stay in the set, so
		// they are never added twice.
		seen.RemoveWhere(z => !z.gameObject.active);
		foreach (EnemyMovementFsm zombie in Alive())
			if (seen.Add(zombie))
				types.Add(zombie.GetComponent<ListObject>().Type);
	}

	// Runs frames, killing every zombie as it comes, until the wave text shows; the new wave's zombies are left out.
	static void KillUntil(Play play, string text, float seconds, HashSet<EnemyMovementFsm> seen, List<int> types)
	{
		// The cap counts 30 frames for each second, so 90 gives 2700 frames.
		for (int frame = 0; frame < seconds * 30; frame++)
		{
			play.Runner.Frames(1);
			// The text is checked before Spawned, so a zombie of the new wave that arrives in the
			// same frame isn't recorded in the old wave's list.
			if (WaveText() == text)
				return;
			Spawned(seen, types);
			if (Alive().Count > 0)
				LevelSpawnController.EnemyManagerInstance.Cheat();
		}
		// This fails with the text it reached if the loop runs out of frames.
		Assert.Equal(text, WaveText());
	}

	[Fact]
	public void WavesSpawnEveryFourSecondsSixAtOnceAndEachNewWaveDropsHealthAndSaves()
	{
		using (Play play = new Play())
		{
			StartPlaying(play);
			SpriteText waveText = GameObject.Find("WaveText").GetComponent<SpriteText>();
			LevelGlobalSettings settings = LevelSpawnController.GlobalLevelInstance;
			float start = -1f, peak = 0f;
			List<float> spawns = new List<float>();
			HashSet<EnemyMovementFsm> seen = new HashSet<EnemyMovementFsm>();
			List<int> first = new List<int>(), second = new List<int>();
			// The loop stops 30 seconds after the wave text first shows, or after 1200 frames if
			// the text never shows.
			for (int frame = 0; frame < 40 * 30 && (start < 0f || Time.time - start < 30f); frame++)
			{
				play.Runner.Frames(1);
				if (start < 0f && WaveText() == "WAVE 1 START")
				{
					start = Time.time;
					// The text is caught on its first frame, when it has only started fading in.
					Assert.InRange(waveText.color.a, 0f, 0.1f);
					Assert.Contains("text WaveTotalKilled \"KILLS\\n0/20\"", play.Run("show"));
				}
				peak = Mathf.Max(peak, WaveText() != null ? waveText.color.a : 0f);
				// It fades in for 2.5 s and out for 2.5 s, then hides.
				float shown = start < 0f ? -1f : Time.time - start;
				// The tenth of a second around 5 s is skipped to allow for frame timing. Before it
				// the text must show, and just after it the text must be hidden.
				if (shown >= 0f && (shown < 4.9f || shown > 5.1f && shown < 6f))
					Assert.Equal(shown < 4.9f ? "WAVE 1 START" : null, WaveText());
				// One time is noted for each increase of TotalSpawned. When several zombies arrive
				// in the same frame, they get the same time.
				while (spawns.Count < settings.TotalSpawned)
					spawns.Add(Time.time);
				Assert.InRange(Alive().Count, 0, 6);
				Spawned(seen, first);
			}
			Assert.InRange(peak, 0.9f, 1f);
			// Six came in 30 s, 3.5 to 4.5 s apart; the seventh (and eighth) wait for a free place, then come at once.
			Assert.Equal(6, spawns.Count);
			for (int i = 1; i < spawns.Count; i++)
				Assert.InRange(spawns[i] - spawns[i - 1], 3.45f, 4.55f);
			Assert.Equal(6, Alive().Count);
			// Killing all six makes room: the kill counter reads 6/20, and the one or two zombies
			// that were waiting come out together.
			LevelSpawnController.EnemyManagerInstance.Cheat();
			Assert.Contains("text WaveTotalKilled \"KILLS\\n6/20\"", play.Run("wait 0.1", "show"));
			Assert.InRange(Alive().Count, 1, 2);
			Assert.Equal(6 + Alive().Count, settings.TotalSpawned);

			// The first list goes on collecting types across the rest of wave 1.
			KillUntil(play, "WAVE 2 START", 90f, seen, first);
			string screen = play.Run("show");
			Assert.Contains("text WaveTotalKilled \"KILLS\\n0/20\"", screen);
			// Starting wave 2 drops a large health item and saves. The saved wave is 1 because the
			// count starts at 0.
			Assert.True(Active(DropTypes.LargeHealth));
			Assert.Equal(20, settings.TotalKilled);
			Assert.True(SaveData.Load());
			Assert.Equal(1, SaveData.levelCurrentWave);
			Assert.Equal(20, SaveData.levelTotalKilled);

			// Wave 1 is 45 % of each of the first two types and 10 % burned; wave 2 40, 40 and 20.
			KillUntil(play, "WAVE 3 START", 90f, seen, second);
			// With 20 zombies a wave, 45 %, 45 % and 10 % give 9, 9 and 2, and 40 %, 40 % and 20 %
			// give 8, 8 and 4.
			Assert.Equal(new[] { 9, 9, 2 }, Enumerable.Range(0, 3).Select(t => first.Count(x => x == t)).ToArray());
			Assert.Equal(new[] { 8, 8, 4 }, Enumerable.Range(0, 3).Select(t => second.Count(x => x == t)).ToArray());
			play.NoExceptions();

			// A new launch over the same folder continues from the save and opens on wave 3.
			using (Play again = new Play(data: play.Data))
			{
				again.Run("wait 3.5", "tap Continue", "wait 4.5");
				Assert.Equal("WAVE 3 START", WaveText());
				Assert.Contains("text WaveTotalKilled \"KILLS\\n0/20\"", again.Run("show"));
				again.NoExceptions();
			}
		}
	}

	[Fact]
	public void TheThirdWaveEndsWithTheMiniBossOutsideThePlayersRoomCarryingTheKey()
	{
		using (Play play = new Play(false))
		{
			// Index 2 is wave 3.
			Continue(play, 2);
			play.Run("wait 4.5");
			Assert.Equal("WAVE 3 START", WaveText());
			PlayerInformation player = LevelSpawnController.PlayerInformationInstance;
			Assert.Equal("LivingRoom", player.InRoom);
			play.Run("drag JoyLeft 0 100", "wait 1.2", "release JoyLeft");
			Assert.Equal("Kitchen", player.InRoom);

			// The nineteen others come and die first; the mini boss waits for an empty field.
			HashSet<EnemyMovementFsm> seen = new HashSet<EnemyMovementFsm>();
			List<int> types = new List<int>();
			EnemyMovementFsm boss = null;
			// Spawned runs before the boss is looked for, so the boss's own type is in the list.
			// With the nineteen others that makes the 20 checked below.
			for (int frame = 0; frame < 120 * 30 && boss == null; frame++)
			{
				play.Runner.Frames(1);
				Spawned(seen, types);
				boss = Alive().FirstOrDefault(z => z.GetComponent<ListObject>().Type == (int)EnemyManager.EnemyTypes.Fat);
				if (boss == null && Alive().Count > 0)
					LevelSpawnController.EnemyManagerInstance.Cheat();
			}
			Assert.NotNull(boss);
			Assert.Equal(20, types.Count);
			Assert.True(boss.enemyKnowledge.IsInside);
			Assert.Equal(DropTypes.DropKey, boss.GetComponent<ListObject>().DroppableItemType);
			GameObject[] spawns = GameObject.FindGameObjectsWithTag("MiniBossSpawn");
			// Exactly one mini boss spawn point lies within 0.5 of the boss, and it must not be in
			// the kitchen where the player stands.
			GameObject spawn = spawns.Single(p => Vector3.Distance(p.transform.position, boss.transform.position) < 0.5f);
			Assert.NotEqual("Kitchen", spawn.transform.parent.name);
			// Thirty draws of GetSpawnPosition(true) never pick the kitchen's point.
			for (int i = 0; i < 30; i++)
				Assert.NotEqual(GameObject.Find("Kitchen/MiniBossSpawn").transform.position, LevelSpawnController.NavigationInstance.GetSpawnPosition(true));

			boss.GetComponent<EnemyStatus>().HitByBullet(10000, 0);
			play.Run("wait 0.1");
			Assert.True(Active(DropTypes.DropKey));
			// The wave ends at the next spawn tick, at most 4.5 s on.
			for (int frame = 0; frame < 5 * 30 && WaveText() != "WAVE 4 START"; frame++)
				play.Runner.Frames(1);
			Assert.Equal("WAVE 4 START", WaveText());
			play.NoExceptions();
		}
	}

	[Fact]
	public void AfterTheTenthWaveANewRoundStartsWithStrongerZombies()
	{
		using (Play play = new Play(false))
		{
			Continue(play, 9);
			List<string> texts = new List<string>();
			// Texts are collected once each in the order they appear, so the list shows the boss
			// stage coming before wave 11. The loop stops when wave 11 starts or after 300 frames.
			for (int frame = 0; frame < 10 * 30 && WaveText() != "WAVE 11 START"; frame++)
			{
				play.Runner.Frames(1);
				if (!string.IsNullOrEmpty(WaveText()) && !texts.Contains(WaveText()))
					texts.Add(WaveText());
				// A boss that can die is killed as the cheat would.
				foreach (EnemyStatus enemy in UnityEngine.Object.FindObjectsOfType(typeof(EnemyStatus)))
					if (!enemy.IsDead())
						enemy.HitByBullet(100000, 0);
			}
			Assert.Equal(new[] { "BOSS STAGE", "WAVE 11 START" }, texts);
			LevelGlobalSettings settings = LevelSpawnController.GlobalLevelInstance;
			// CurrentRound 1 is the second round. The save holds wave index 10 and round 1.
			Assert.Equal(1, settings.CurrentRound);
			Assert.True(SaveData.Load());
			Assert.Equal(10, SaveData.levelCurrentWave);
			Assert.Equal(1, SaveData.levelCurrentRound);

			// Health and bite grow by log10(round + 1) + 1 over the prefab's values.
			play.Run("wait 0.5");
			EnemyMovementFsm zombie = Alive().First();
			GameObject prefab = (GameObject)LevelSpawnController.EnemyManagerInstance.enemyPrefabs[zombie.GetComponent<ListObject>().Type];
			// For round 1 the factor is log10(2) + 1, about 1.301. For example, a prefab health of
			// 100 gives RoundToInt(130.1) = 130.
			float stronger = Mathf.Log10(2f) + 1f;
			Assert.Equal(Mathf.RoundToInt(prefab.GetComponent<EnemyStatus>().Health * stronger), zombie.GetComponent<EnemyStatus>().Health);
			Assert.Equal(Mathf.RoundToInt(prefab.GetComponent<EnemyMovementFsm>().EnemyDamage * stronger), zombie.KnowledgeDamage);
			Assert.True(zombie.GetComponent<EnemyStatus>().Health > prefab.GetComponent<EnemyStatus>().Health);
			play.NoExceptions();
		}
	}

	[Fact]
	public void AZombieBreaksItsDoorFollowsTheNodesAttacksLosesThePlayerAndDiesBackIntoThePool()
	{
		using (Play play = new Play(false))
		{
			// A seed whose first zombie comes by a door (north) from which the player's start is out of sight.
			UnityEngine.Random.seed = 8;
			play.Runner.Start();
			StartPlaying(play);
			EnemyMovementFsm zombie = null;
			while (zombie == null)
			{
				play.Runner.Frames(1);
				zombie = Alive().FirstOrDefault();
			}
			NavigationScript navigation = LevelSpawnController.NavigationInstance;
			// The first zombie must stand on one of the four spawn positions, and that index picks
			// its entry route and door.
			int route = Array.FindIndex(navigation.spawnPositions, p => Vector3.Distance(p.position, zombie.transform.position) < 0.1f);
			Assert.InRange(route, 0, 3);
			// GetComponentsInChildren includes the route object itself first, and Skip(1) drops
			// it, leaving only the waypoints.
			Transform[] waypoints = GameObject.Find("EntryRoute" + (route + 1)).GetComponentsInChildren<Transform>().Skip(1).ToArray();
			DoorScript door = navigation.EntryRouteDoor[route];
			NavigationNode[] nodes = UnityEngine.Object.FindObjectsOfType(typeof(NavigationNode)).Cast<NavigationNode>().ToArray();
			// The node nearest the door is where the zombie joins the graph, and its first
			// clockwise neighbour is where it should head next.
			NavigationNode first = nodes.OrderBy(n => Vector3.Distance(n.position, door.transform.position)).First();
			NavigationNode next = first.neighborsCW[0];
			Transform player = LevelSpawnController.PlayerInformationInstance.transform;
			FSMEnemyKnowledge knows = zombie.enemyKnowledge;
			List<string> story = new List<string>();
			// An event is noted only if no entry already starts with its first word. Each event
			// therefore appears once, at its first occurrence, with the clip playing at that
			// moment. Waypoints bypass this and are added in the order they are reached.
			Action<string> note = e => { if (!story.Any(s => s.StartsWith(e.Split(' ')[0]))) story.Add(e); };
			int steps = 0, waypoint = 0;
			float leftNode = 0f;
			bool moaned = false;
			Func<string> clip = () => new[] { "walk", "attack", "door", "death" }.FirstOrDefault(c => zombie.animation.IsPlaying(c));
			Action watch = () =>
			{
				Vector3 at = zombie.transform.position;
				if (waypoint < waypoints.Length && Vector3.Distance(at, waypoints[waypoint].position) < 0.2f)
					story.Add("waypoint " + ++waypoint);
				if (door.BreakDoor1.isPlaying && door.door.animation.IsPlaying("fall1") && !door.doorCollisionTop.active)
					note("fall1 " + clip());
				if (door.BreakDoor2.isPlaying && door.door.animation.IsPlaying("fall2") && !door.doorCollisionBottom.active)
					note("fall2 " + clip());
				if (!door.DoorActive)
					note("open");
				if (clip() == "door")
					note("walks-in");
				if (knows.IsInside)
					note("inside");
				// Standing on the first node records how far away the next node is. Once the
				// zombie is more than 1 closer than that, it has moved on toward the next node.
				if (Vector3.Distance(at, first.position) < 0.1f)
					leftNode = Vector3.Distance(at, next.position);
				if (leftNode > 0f && Vector3.Distance(at, next.position) < leftNode - 1f)
					note("on-to-the-next-node");
				if (knows.SawPlayer)
					note("sees-the-player");
				moaned |= zombie.audio.isPlaying && zombie.audio.clip.name.StartsWith("ZombieMoun");
				int playing = UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>()
					.Count(a => a.isPlaying && a.clip.name.StartsWith("ZombieFootstep"));
				Assert.InRange(playing, 0, 5);
				steps = Math.Max(steps, playing);
			};
			// The loop ends at the first bite, which is when health leaves 100, or after 1800
			// frames.
			for (int frame = 0; frame < 60 * 30 && LevelSpawnController.PlayerInformationInstance.CurrentHealth == 100; frame++)
			{
				play.Runner.Frames(1);
				watch();
			}
			Vector3 reach = zombie.transform.position - player.position;
			// The distance is measured flat on the ground, ignoring height.
			reach.y = 0f;
			if (reach.magnitude < 1.85f && clip() == "attack")
				note("bites");
			Assert.Equal("waypoint 1, waypoint 2, waypoint 3, waypoint 4, fall1 attack, fall2 attack, open, walks-in, inside, "
				+ "on-to-the-next-node, sees-the-player, bites", string.Join(", ", story));
			// Footsteps (at most five at once) and moans.
			Assert.Equal(5, steps);
			Assert.True(moaned);

			// The player walks north into the kitchen, behind the wall: the zombie goes back to the path.
			play.Run("drag JoyLeft 0 100", "wait 1.2", "release JoyLeft");
			Assert.Equal("Kitchen", LevelSpawnController.PlayerInformationInstance.InRoom);
			for (int frame = 0; frame < 3 * 30 && knows.SawPlayer; frame++)
				play.Runner.Frames(1);
			Assert.False(knows.SawPlayer);
			Assert.Equal("walk", clip());

			// Killed: its death clip and sound, a two-second fade, then back in the pool, until it comes out again.
			EnemyStatus status = zombie.GetComponent<EnemyStatus>();
			status.HitByBullet(10000, 0);
			// One frame is run so the death clip and sound have started. The renderer's material
			// is taken after that, so the same material is watched as it fades.
			play.Runner.Frames(1);
			Material fading = zombie.GetComponentInChildren<SkinnedMeshRenderer>().material;
			Assert.Equal("death", clip());
			Assert.True(zombie.audio.isPlaying);
			Assert.StartsWith("ZombieDeath", zombie.audio.clip.name);
			play.Run("wait 1");
			// Halfway through the two-second fade, alpha is about 0.5.
			Assert.InRange(fading.color.a, 0.4f, 0.6f);
			play.Run("wait 1");
			Assert.False(zombie.gameObject.active);
			// The pool parks the inactive zombie at this far-off point.
			Assert.Equal(new Vector3(-1000f, 1000f, 1000f), zombie.transform.position);
			for (int frame = 0; frame < 60 * 30 && !zombie.gameObject.active; frame++)
			{
				play.Runner.Frames(1);
				// Other zombies are killed only while this one is still in the pool, so the waves
				// move on until it is sent out again.
				if (!zombie.gameObject.active && Alive().Count > 0)
					LevelSpawnController.EnemyManagerInstance.Cheat();
			}
			Assert.True(zombie.gameObject.active);
			// Coming back out restores its health, puts it at a spawn position and makes it fully
			// opaque again.
			Assert.Equal(100, status.Health);
			Assert.Contains(navigation.spawnPositions, p => Vector3.Distance(p.position, zombie.transform.position) < 0.2f);
			Assert.Equal(1f, zombie.GetComponentInChildren<SkinnedMeshRenderer>().material.color.a);

			// Killed again and sent out on the route of a whole door: it breaks that one too before it goes in.
			status.HitByBullet(10000, 0);
			for (int frame = 0; frame < 3 * 30 && zombie.gameObject.active; frame++)
				play.Runner.Frames(1);
			EnemyManager manager = LevelSpawnController.EnemyManagerInstance;
			Assert.Equal(30, manager.EnemyCount);
			// All 30 pool entries are different enemies.
			Assert.Equal(30, Enumerable.Range(0, manager.EnemyCount).Select(manager.GetEnemy).Distinct().Count());
			int whole = Array.FindIndex(navigation.EntryRouteDoor, d => d.DoorActive);
			// This zombie's pool entry is sent out again on the route of the first door that is
			// still whole.
			Enumerable.Range(0, manager.EnemyCount).Select(manager.GetEnemy).Single(e => e.enemyObject == zombie.gameObject).Activate(whole, 0);
			Assert.Same(navigation.EntryRouteDoor[whole], knows.MyDoor);
			for (int frame = 0; frame < 60 * 30 && !knows.IsInside; frame++)
			{
				play.Runner.Frames(1);
				// Every other zombie is killed on each frame, so only this one reaches the door.
				foreach (EnemyMovementFsm other in Alive().Where(z => z != zombie))
					other.GetComponent<EnemyStatus>().HitByBullet(10000, 0);
			}
			Assert.True(knows.IsInside);
			// That door is no longer active once the zombie is inside, meaning it broke the door
			// on its way in.
			Assert.False(navigation.EntryRouteDoor[whole].DoorActive);
			play.NoExceptions();
		}
	}
}
