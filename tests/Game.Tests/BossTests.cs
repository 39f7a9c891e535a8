// The boss wave, continued from a save at the tenth wave: the boss that shows once unseen, its spit and its larvae, the
// zombies that hits from out of its sight bring, and its death.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
	// A saved game at the tenth wave, continued from the menu until the wave has started.
	static Boss Continue(Play play)
	{
		SaveData.Init();
		SaveData.playerHealth = 100;
		SaveData.playerPreviousWeapon = -1;
		SaveData.playerTotalAmmos = new[] { 120, 0 };
		SaveData.levelCurrentWave = 9;
		Assert.True(SaveData.Save());
		play.Runner.Start();
		Assert.Contains("text WaveText \"BOSS STAGE\"", play.Run("wait 3.5", "tap Continue", "wait 4.5", "show"));
		return (Boss)UnityEngine.Object.FindObjectOfType(typeof(Boss));
	}

	// Its body is drawn and it stands on its spawn point.
	static bool Shown(Boss boss)
	{
		return boss.GetComponentInChildren<SkinnedMeshRenderer>().enabled
			&& boss.transform.position == GameObject.Find("BossSpawnPosition").transform.position;
	}

	static void Until(Play play, float seconds, Func<bool> done)
	{
		for (int frame = 0; frame < seconds * 30 && !done(); frame++)
			play.Runner.Frames(1);
		Assert.True(done());
	}

	static Larva[] Larvae()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(Larva)).Cast<Larva>().Where(l => l.Alive).ToArray();
	}

	// The HUD's kills and the wave's total.
	static int[] Kills(Play play)
	{
		string line = play.Run("show").Split('\n').Single(l => l.Contains("WaveTotalKilled"));
		return line.Substring(line.IndexOf("\\n") + 2).TrimEnd('"').Split('/').Select(int.Parse).ToArray();
	}

	[Fact]
	public void TheBossShowsOnceUnseenIdlesSpitsAtThePlayerAndSpewsLarvaeThatFollowTheNodesBiteAndDrop()
	{
		using (Play play = new Play(false))
		{
			Boss boss = Continue(play);
			PlayerInformation player = LevelSpawnController.PlayerInformationInstance;
			// At his start the player stands in line with the window, in its sight; in the kitchen he is out of its
			// sight but in a spawn area. Back in the living room, out of line, it shows and idles.
			Assert.False(Shown(boss));
			play.Run("drag JoyLeft 0 100", "wait 1.2", "release JoyLeft", "wait 1");
			Assert.Equal("Kitchen", player.InRoom);
			Assert.False(Shown(boss));
			play.Run("drag JoyLeft 0 -100", "wait 6", "release JoyLeft", "wait 0.5");
			Assert.True(Shown(boss));
			Assert.Contains("playing idle", play.Run("world Boss"));
			Assert.StartsWith("BossIdle", boss.audio.clip.name);

			// In its sight again: it turns to him and spits every 1.3 s (the clip, then the shot 0.3 s on); each shot
			// arcs to where he stood when the clip began and hurts him once, by 20.
			play.Run("drag JoyLeft 0 100", "wait 0.5", "release JoyLeft");
			Transform spit = GameObject.FindGameObjectWithTag("Spit").transform;
			List<float> spits = new List<float>();
			Vector3 stood = Vector3.zero;
			float top = 0f;
			for (int frame = 0; frame < 5 * 30 && player.CurrentHealth > 60; frame++)
			{
				bool spitting = boss.animation.IsPlaying("spit");
				int health = player.CurrentHealth;
				play.Runner.Frames(1);
				if (!spitting && boss.animation.IsPlaying("spit"))
				{
					spits.Add(Time.time);
					stood = player.transform.position;
					Assert.StartsWith("BossSpit", boss.audio.clip.name);
				}
				top = Mathf.Max(top, spit.position.y);
				if (player.CurrentHealth < health)
				{
					Assert.Equal(health - 20, player.CurrentHealth);
					Assert.InRange(Vector2.Distance(new Vector2(spit.position.x, spit.position.z), new Vector2(stood.x, stood.z)), 0f, 1f);
				}
			}
			Vector3 toPlayer = player.transform.position - boss.transform.position;
			toPlayer.y = 0f;
			Assert.InRange(Vector3.Angle(boss.transform.forward, toPlayer), 0f, 2f);
			Assert.Equal(2, spits.Count);
			Assert.InRange(spits[1] - spits[0], 1.25f, 1.35f);
			Assert.Equal(60, player.CurrentHealth);
			Assert.InRange(top, 1.6f, 3f);

			// Out of its sight in the living room's east: once it has idled 5 to 8 s, a larva falls from its mouth, lands
			// on its Dummy01, walks the nodes until it sees him, crawls up and bites for 50.
			play.Run("drag JoyLeft 100 0", "wait 2", "release JoyLeft");
			Until(play, 10f, () => Larvae().Length > 0);
			Larva larva = Larvae().Single();
			Assert.True(larva.animation.IsPlaying("mouthfall"));
			Assert.True(larva.renderer.enabled);
			Assert.Equal(boss.transform.position, larva.transform.position);
			Vector3 mouth = boss.transform.position + boss.transform.forward * 3.5f;
			Until(play, 2f, () => larva.transform.position != boss.transform.position);
			Assert.False(larva.animation.IsPlaying("mouthfall"));
			Assert.InRange(Vector3.Distance(mouth, larva.transform.position), 0f, 0.1f);
			NavigationNode[] nodes = UnityEngine.Object.FindObjectsOfType(typeof(NavigationNode)).Cast<NavigationNode>().ToArray();
			List<NavigationNode> passed = new List<NavigationNode>();
			List<float> spews = new List<float> { Time.time };
			int before = player.CurrentHealth;
			for (int frame = 0; frame < 60 * 30 && player.CurrentHealth == before; frame++)
			{
				play.Runner.Frames(1);
				NavigationNode at = nodes.FirstOrDefault(n => Vector3.Distance(n.position, larva.transform.position) < 0.1f);
				if (at != null && !passed.Contains(at))
					passed.Add(at);
				if (Larvae().Length > spews.Count)
					spews.Add(Time.time);
			}
			Assert.True(passed.Count >= 2);
			for (int i = 1; i < passed.Count; i++)
				Assert.Contains(passed[i], passed[i - 1].neighborsCW.Concat(passed[i - 1].neighborsCCW));
			Assert.Equal(before - 50, player.CurrentHealth);
			Assert.True(larva.animation.IsPlaying("attack"));
			Assert.InRange(Vector3.Distance(larva.transform.position, player.transform.position + Vector3.down), 0f, 1.9f);
			for (int i = 1; i < spews.Count; i++)
				Assert.True(spews[i] - spews[i - 1] >= 10f);
			Assert.Equal(4, UnityEngine.Object.FindSceneObjectsOfType(typeof(Larva)).Length);

			// Shot dead: its death clip, and its drop by where it lay: ammo, or health for one in three or so.
			Vector3 lay = larva.transform.position;
			larva.GetComponent<EnemyStatus>().HitByBullet(10000, 0);
			play.Run("wait 0.1");
			Assert.True(larva.animation.IsPlaying("death"));
			DropTypes drop = larva.GetComponent<ListObject>().Index == 1 ? DropTypes.Health : DropTypes.AmmoGlock;
			Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(ListObject)).Cast<ListObject>(),
				o => o.Type == (int)drop && o.CompareTag("Item") && Vector3.Distance(o.transform.position, lay) < 0.5f);
			play.NoExceptions();
		}
	}

	[Fact]
	public void HitsFromOutOfTheBossSightBringTwoZombiesIntoThePlayersRoom()
	{
		using (Play play = new Play(false))
		{
			Boss boss = Continue(play);
			PlayerInformation player = LevelSpawnController.PlayerInformationInstance;
			LevelGlobalSettings settings = LevelSpawnController.GlobalLevelInstance;
			// Out of its sight it shows; the player goes on into the kitchen, where it can't see him either.
			play.Run("drag JoyLeft 100 0", "wait 2", "release JoyLeft", "drag JoyLeft 0 100", "wait 1.3", "release JoyLeft", "wait 0.2");
			Assert.True(Shown(boss));
			Assert.Equal("Kitchen", player.InRoom);

			// The fourth or fifth hit brings two zombies, by the kitchen's route; the kills total grows by two.
			EnemyHitBody body = boss.GetComponentInChildren<EnemyHitBody>();
			int spawned = settings.TotalSpawned, hits = 0;
			int[] kills = Kills(play);
			for (; hits < 6 && settings.TotalSpawned == spawned; hits++)
			{
				kills = Kills(play);
				body.EvaluateHit(30, 0, body.transform.position);
				play.Run("wait 0.3");
			}
			Assert.InRange(hits, 4, 5);
			Assert.Equal(spawned + 2, settings.TotalSpawned);
			Assert.Equal(kills[1] + 2, Kills(play)[1]);
			EnemyMovementFsm[] zombies = UnityEngine.Object.FindObjectsOfType(typeof(EnemyMovementFsm)).Cast<EnemyMovementFsm>().ToArray();
			Assert.Equal(2, zombies.Length);
			Assert.All(zombies, z => Assert.Equal(1, z.enemyKnowledge.routeID));

			// They break in by the north door and come into the kitchen (the larvae are shot as they come); shot dead,
			// they count as kills.
			Bounds kitchen = GameObject.Find("Kitchen").GetComponent<Collider>().bounds;
			Func<bool> inside = () => zombies.All(z => z.enemyKnowledge.IsInside && kitchen.Contains(z.transform.position + Vector3.up));
			for (int frame = 0; frame < 60 * 30 && !inside(); frame++)
			{
				play.Runner.Frames(1);
				foreach (Larva larva in Larvae())
					larva.GetComponent<EnemyStatus>().HitByBullet(10000, 0);
			}
			Assert.True(inside());
			kills = Kills(play);
			foreach (EnemyMovementFsm zombie in zombies)
				zombie.GetComponent<EnemyStatus>().HitByBullet(10000, 0);
			play.Run("wait 0.1");
			Assert.Equal(kills[0] + 2, Kills(play)[0]);
			play.NoExceptions();
		}
	}

	[Fact]
	public void TheBossDiesWithItsClipSoundAndCryAndTheRoundGoesOnOnceItsLarvaeAreDeadToo()
	{
		using (Play play = new Play(false))
		{
			Boss boss = Continue(play);
			LevelGlobalSettings settings = LevelSpawnController.GlobalLevelInstance;
			play.Run("drag JoyLeft 100 0", "wait 2", "release JoyLeft");
			Assert.True(Shown(boss));
			Until(play, 10f, () => Larvae().Length > 0);
			Larva larva = Larvae().Single();

			boss.GetComponent<EnemyStatus>().HitByBullet(100000, 0);
			play.Runner.Frames(1);
			Assert.True(boss.animation.IsPlaying("death"));
			Assert.True(boss.audio.isPlaying);
			Assert.StartsWith("BossDeath", boss.audio.clip.name);
			Assert.Contains("text PlayerFraseText \"GOT THAT BASTARD!\"", play.Run("wait 0.1", "show"));

			// Its larva lives on, and so do the boss and the wave; once it is dead too, the next round begins.
			play.Run("wait 3");
			Assert.True(boss.gameObject.active);
			Assert.Equal(9, settings.CurrentWave);
			larva.GetComponent<EnemyStatus>().HitByBullet(10000, 0);
			Until(play, 5f, () => play.Run("show").Contains("text WaveText \"WAVE 11 START\""));
			Assert.False(boss.gameObject.active);
			Assert.Equal(1, settings.CurrentRound);
			play.NoExceptions();
		}
	}
}
