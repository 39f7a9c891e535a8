// The level's scene components, played from the main menu: rooms, the scene manager's lightmaps and ambient fades, the
// critical-hit yells, and the camera, background, fire, zombie-push and pause components.
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
	// A zombie of the pool brought into the cabin, as a wave brings in its mini boss, and put where the test wants it.
	static Enemy Zombie(int type, float x, float z)
	{
		Enemy enemy = LevelSpawnController.EnemyManagerInstance.ActivateEnemy(type, true);
		enemy.enemyObject.transform.position = new Vector3(x, 0f, z);
		return enemy;
	}

	[Fact]
	public void RoomVolumesSetThePlayersRoomAndTheMiniBossSpawnsOutsideIt()
	{
		using (Play play = new Play())
		{
			play.StartPlaying();
			PlayerInformation player = LevelSpawnController.PlayerInformationInstance;
			Assert.Equal("LivingRoom", player.InRoom);
			// North into the kitchen, then backwards into the living room again.
			string[] walks = { "drag JoyLeft 0 100", "wait 1.2", "drag JoyLeft 0 -100", "wait 2" };
			string[] rooms = { "Kitchen", "LivingRoom" };
			for (int i = 0; i < rooms.Length; i++)
			{
				play.Run(walks[2 * i], walks[2 * i + 1], "release JoyLeft", "wait 0.1");
				Assert.Equal(rooms[i], player.InRoom);
				Vector3 inside = GameObject.Find(rooms[i] + "/MiniBossSpawn").transform.position;
				for (int j = 0; j < 20; j++)
					Assert.NotEqual(inside, LevelSpawnController.NavigationInstance.GetSpawnPosition(true));
			}
			play.NoExceptions();
		}
	}

	[Fact]
	public void SceneManagerLeavesTheLightmapSlotsBlankAndFadesTheAmbientSoundInAtTheStartAndOutInAPause()
	{
		using (Play play = new Play())
		{
			play.Run("wait 3.5", "tap NewGame");
			while (GameObject.FindGameObjectWithTag("AudioResources") == null)
				play.Runner.Frames(1);
			Assert.Equal(2, LightmapSettings.lightmaps.Length);
			Assert.All(LightmapSettings.lightmaps, slot => Assert.True(slot.lightmapFar == null && slot.lightmapNear == null));
			AudioResources audio = GameObject.FindGameObjectWithTag("AudioResources").GetComponent<AudioResources>();
			play.Run("wait 0.1");
			Assert.True(audio.AmbientSound.isPlaying && audio.AmbientFire.isPlaying);
			Assert.InRange(audio.AmbientFire.volume, 0.05f, 0.5f);
			play.Run("wait 0.3");
			Assert.Equal(1f, audio.AmbientFire.volume);
			Assert.Equal(0.5f, audio.AmbientSound.volume);

			play.Run("wait 5", "tap Skip", "wait 3", "tap PauseButton", "wait 0.1");
			Assert.Equal(0f, Time.timeScale);
			Assert.InRange(audio.AmbientFire.volume, 0.3f, 0.8f);
			play.Run("wait 0.5");
			Assert.False(audio.AmbientSound.isPlaying || audio.AmbientFire.isPlaying);
			play.Run("tap Resume", "wait 0.5");
			Assert.True(audio.AmbientSound.isPlaying && audio.AmbientFire.isPlaying);
			Assert.Equal(1f, audio.AmbientFire.volume);
			play.NoExceptions();
		}
	}

	[Fact]
	public void CriticalHitYellsPickASoundOfTheirRangeNeverTheSameTwiceRunningAndWaitForABusySound()
	{
		using (Play play = new Play())
		{
			play.StartPlaying();
			LevelSpawnController.PlayerInformationInstance.autoAim.SetWeaponDamage(1, 100);
			AudioResources audio = GameObject.FindGameObjectWithTag("AudioResources").GetComponent<AudioResources>();
			// Every shot is a critical hit: the head (yells 0-2) on the rest aim's line, then, once the aim lets go of
			// it, the body (yells 3-5).
			Vector3 head = new Vector3(0.1f, 0f, 2.1f), body = new Vector3(0.25f, 0f, 4f);
			Enemy zombie = Zombie(0, head.x, head.z);
			int last = -1;
			for (int shot = 0; shot < 10; shot++)
			{
				if (shot == 5)
					play.Run("wait 3.2");
				zombie.enemyObject.transform.position = shot < 5 ? head : body;
				play.Run("tap JoyRight", "wait 0.1");
				int yell = System.Array.FindIndex(audio.sounds, s => s.isPlaying);
				Assert.InRange(yell, shot < 5 ? 0 : 3, shot < 5 ? 2 : 5);
				Assert.NotEqual(last, yell);
				last = yell;
				play.Run("wait 1.2");
			}

			// All three body yells busy: the next one waits until one is free.
			for (int i = 3; i < 6; i++)
				audio.PlaySound(i);
			zombie.enemyObject.transform.position = body;
			play.Run("tap JoyRight", "wait 1.05");
			Assert.All(audio.sounds.Skip(3), s => Assert.True(s.time > 1f));
			play.Run("wait 0.5");
			Assert.Contains(audio.sounds.Skip(3), s => s.isPlaying && s.time < 0.5f);
			play.NoExceptions();
		}
	}

	[Fact]
	public void CrosshairCameraAndPauseBackgroundFitTheScreenTheFireScrollsZombiesPushApartAndTheFirePauses()
	{
		using (Play play = new Play())
		{
			play.StartPlaying();
			float aspect = (float)Screen.width / Screen.height;
			Assert.Equal(15f / aspect, GameObject.Find("CrosshairCamera").camera.orthographicSize, 3);
			Assert.Equal(1.5f / aspect, GameObject.Find("PauseContainer").transform.localScale.y, 3);
			GameObject fire = GameObject.Find("Fire");
			Vector2 offset = fire.renderer.sharedMaterial.mainTextureOffset;
			// Two zombies side by side before the player, and one beside the mini boss: each is pushed off the other.
			Vector3[] at = { new Vector3(0f, 0f, 1.6f), new Vector3(0.2f, 0f, 1.6f), new Vector3(1.6f, 0f, -0.2f), new Vector3(1.6f, 0f, 0.1f) };
			int[] types = { 0, 2, 1, (int)EnemyManager.EnemyTypes.Fat };
			Enemy[] zombies = Enumerable.Range(0, 4).Select(i => Zombie(types[i], at[i].x, at[i].z)).ToArray();
			play.Run("wait 0.5");
			Assert.Equal(0.25f, fire.renderer.sharedMaterial.mainTextureOffset.y - offset.y, 2);
			for (int i = 0; i < zombies.Length; i++)
			{
				Vector3 moved = zombies[i].enemyObject.transform.position - at[i];
				Assert.True(Vector3.Dot(moved, (at[i] - at[i ^ 1]).normalized) > 0.2f);
			}

			play.Run("tap PauseButton", "wait 0.5");
			Assert.False(fire.active);
			play.Run("tap Resume", "wait 0.1");
			Assert.True(fire.active);
			play.NoExceptions();
		}
	}
}
