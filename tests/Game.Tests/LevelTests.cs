// The level scene's jobs, played from the main menu: intro story, loading fade, HUD, moving and aiming, pause.
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void IntroStoryTypesFiveSlidesThenFadesIntoTheFirstWave()
	{
		// The closing words of the five slide texts, in order; each must appear only once its
		// slide's text is complete.
		string[] endings = { "city of the dead.\"", "too late.\"", "safe side.\"", "or worse.\"", "their grave.\"" };
		using (Play play = new Play())
		{
			// 3.5 s covers the loading screen; 4.5 s after New Game the story is running but
			// offers no Skip yet.
			Assert.DoesNotContain("button Skip", play.Run("wait 3.5", "tap NewGame", "wait 4.5", "show"));
			for (int i = 0; i < endings.Length; i++)
			{
				string slide = "Slide" + (i + 1) + "/Background";
				// The first slide comes 0.5 s later; each later one comes 1.6 s after the previous
				// slide is advanced.
				play.Run(i == 0 ? "wait 0.5" : "wait 1.6");
				Assert.True(GameObject.Find(slide).GetComponent<AudioPlayQueue>().IsPlaying);
				string screen = play.Run("show", "tap " + slide, "show");
				// The output is cut at its last "scene", where the second show begins; before the
				// tap, the text has not reached its ending.
				Assert.DoesNotContain(endings[i], screen.Substring(0, screen.LastIndexOf("scene")));
				// After the tap, the last Background button line ends with the full ending, so a
				// tap during typing completes the text.
				Assert.EndsWith(endings[i], screen.Split('\n').Last(line => line.Contains("button Background")));
				Assert.Contains("button Skip \"SKIP\"", screen);
				// A second tap moves on to the next slide.
				play.Run("tap " + slide, "wait 1.6");
			}
			Assert.Contains("button LoadFade", play.Run("show"));
			string end = play.Run("wait 1.2", "show");
			// 1.2 s later the load fade is gone and the first wave is announced.
			Assert.DoesNotContain("button LoadFade", end);
			Assert.Contains("text WaveText \"WAVE 1 START\"", end);
			Assert.True(LevelGlobalSettings.SeenIntro);
			play.NoExceptions();
		}
		using (Play play = new Play())
		{
			// Skip, tapped 5.5 s after New Game, jumps past every slide; 2.7 s later the wave
			// starts and the intro still counts as seen.
			play.Run("wait 3.5", "tap NewGame", "wait 5.5", "tap Skip", "wait 2.7");
			Assert.Contains("text WaveText \"WAVE 1 START\"", play.Run("show"));
			Assert.True(LevelGlobalSettings.SeenIntro);
			play.NoExceptions();
		}
	}

	[Fact]
	public void ContinueFadesFromBlackIntoTheSavedWave()
	{
		using (Play play = new Play(false))
		{
			// Play(false) lets the save be written before Runner.Start.
			SaveData.Init();
			SaveData.playerHealth = 100;
			SaveData.playerScore = 1234;
			SaveData.claimedWeapons = 1;
			SaveData.playerPreviousWeapon = -1;
			SaveData.playerTotalAmmos = new[] { 30, 0 };
			// The saved wave 1 is announced as WAVE 2, and the score 1234 shows padded to eight
			// digits.
			SaveData.levelCurrentWave = 1;
			Assert.True(SaveData.Save());
			play.Runner.Start();
			string screen = play.Run("wait 3.5", "tap Continue", "wait 3.5", "show");
			Assert.Contains("button LoadFade", screen);
			// No Background button appears: with a save, continuing shows no story.
			Assert.DoesNotContain("button Background", screen);
			UIButton fade = GameObject.Find("LoadFade").GetComponent<UIButton>();
			float before = fade.color.a;
			play.Run("wait 0.4");
			// Within 0.4 s the fade's alpha drops by at least 0.3 but stays at or above 0.05, so
			// it is still fading.
			Assert.InRange(fade.color.a, 0.05f, before - 0.3f);
			screen = play.Run("wait 0.7", "show");
			Assert.DoesNotContain("button LoadFade", screen);
			Assert.Contains("text WaveText \"WAVE 2 START\"", screen);
			Assert.Contains("text ScoreText \"SCORE: 00001234\"", screen);
			play.NoExceptions();
		}
	}

	[Fact]
	public void HudShowsScoreAmmoHealthAndQueuedMessages()
	{
		using (Play play = new Play())
		{
			play.StartPlaying();
			string screen = play.Run("show");
			Assert.Contains("text ScoreText \"SCORE: 00000000\"", screen);
			Assert.Contains("text ReloadText \"17/17\"", screen);
			Assert.Contains("bar HealthBar 1.00", screen);

			for (int i = 0; i < 4; i++)
				LevelSpawnController.PlayerInformationInstance.AddMessage("ITEM " + i);
			screen = play.Run("wait 0.5", "show");
			// After 0.5 s ITEM 2 is on screen, but ITEM 3 still waits.
			Assert.Contains("text PickupShow2(Clone) \"ITEM 2\"", screen);
			Assert.DoesNotContain("ITEM 3", screen);
			SpriteText first = Object.FindObjectsOfType(typeof(SpriteText)).Cast<SpriteText>().Single(t => t.Text == "ITEM 0");
			// ITEM 0 is mid-fade at 0.5 s and again at 1.5 s.
			Assert.InRange(first.color.a, 0.1f, 0.9f);
			play.Run("wait 1");
			Assert.InRange(first.color.a, 0.1f, 0.9f);
			screen = play.Run("wait 0.7", "show");
			// By 2.2 s the text that held ITEM 0 is reused for ITEM 3, and ITEM 0 is gone.
			Assert.Equal("ITEM 3", first.Text);
			Assert.Contains("text PickupShow2(Clone) \"ITEM 1\"", screen);
			Assert.DoesNotContain("ITEM 0", screen);
			play.NoExceptions();
		}
	}

	[Fact]
	public void SticksMoveTurnAndFire()
	{
		using (Play play = new Play())
		{
			play.StartPlaying();
			Transform player = GameObject.FindGameObjectWithTag("Player").transform;
			Vector3 start = player.position;
			// Dragging the left stick 100 px up walks 1.9 to 2.35 units in the first half second.
			play.Run("drag JoyLeft 0 100", "wait 0.5");
			float walked = Vector3.Distance(start, player.position);
			Assert.InRange(walked, 1.9f, 2.35f);
			play.Run("wait 0.5", "release JoyLeft");
			// The next half second covers 2.9 to 3.3 units, more than the first.
			Assert.InRange(Vector3.Distance(start, player.position) - walked, 2.9f, 3.3f);
			start = player.position;
			// A sideways drag held for 0.45 s moves only 0.45 to 0.55 units.
			play.Run("drag JoyLeft 100 0", "wait 0.45", "release JoyLeft");
			Assert.InRange(Vector3.Distance(start, player.position), 0.45f, 0.55f);

			Options.Controls.Thumbstick aim = LevelSpawnController.OptionsInstance.controls.thumbsticks[1];
			// Sets the aiming stick's MaxX and MaxY values to 0.2 and 0.4 before it is dragged.
			aim.SetData(0, Options.Controls.Thumbstick.MaxX, 0.2f);
			aim.SetData(0, Options.Controls.Thumbstick.MaxY, 0.4f);
			Transform pivot = player.Find("CameraPivot");
			play.Run("drag JoyRight 200 0", "wait 0.5", "release JoyRight");
			// Half a second of full right drag turns the player 50 to 57 degrees.
			Assert.InRange(player.eulerAngles.y, 50f, 57f);
			play.Run("drag JoyRight 0 -200", "wait 0.2", "release JoyRight");
			// A downward drag brings the pivot's local x angle to 32 to 38 degrees.
			Assert.InRange(pivot.localEulerAngles.x, 32f, 38f);

			// A tap on the right stick fires one round, taking the clip from 17 to 16.
			Assert.Contains("text ReloadText \"16/17\"", play.Run("tap JoyRight", "wait 0.1", "show"));
			play.NoExceptions();
		}
	}

	[Fact]
	public void PauseStopsTimeAndOffersResumeRestartAndQuit()
	{
		using (Play play = new Play())
		{
			play.StartPlaying();
			AudioResources audio = GameObject.FindGameObjectWithTag("AudioResources").GetComponent<AudioResources>();
			string screen = play.Run("tap PauseButton", "wait 1", "show");
			// While paused, timeScale is 0, the ambient fire sound stops and no Fire object
			// exists.
			Assert.Equal(0f, Time.timeScale);
			Assert.False(audio.AmbientFire.isPlaying);
			Assert.Null(GameObject.Find("Fire"));
			// The pause menu lists Resume, Restart and Quit to Main in that order, one per line.
			Assert.Contains("button Resume \"RESUME\"\n  button Restart \"RESTART\"\n  button QuitToMain \"QUIT TO MAIN\"", screen);
			Assert.DoesNotContain("RESUME", play.Run("tap Resume", "show"));
			Assert.Equal(1f, Time.timeScale);
			// The Menu key opens the pause menu, and Escape closes it.
			Assert.Contains("RESUME", play.Run("key Menu", "show"));
			Assert.DoesNotContain("RESUME", play.Run("key Escape", "show"));

			Transform player = GameObject.FindGameObjectWithTag("Player").transform;
			play.Run("drag JoyLeft 0 100", "wait 0.5", "release JoyLeft");
			LevelSpawnController.PlayerInformationInstance.CurrentHealth = 40;
			// Setting health to 40 shows as 0.40 on the bar.
			Assert.Contains("bar HealthBar 0.40", play.Run("wait 0.1", "show"));
			Assert.Contains("text Question \"RESTART GAME. ARE YOU SURE?\"", play.Run("key Menu", "tap Restart", "wait 0.5", "show"));
			screen = play.Run("tap Yes", "wait 4", "show");
			// Confirming restart brings back full health, wave 1, the start position (0, 1, 0) and
			// normal time, with the pause menu gone.
			Assert.Contains("bar HealthBar 1.00", screen);
			Assert.Contains("text WaveText \"WAVE 1 START\"", screen);
			Assert.DoesNotContain("RESUME", screen);
			Assert.Equal(new Vector3(0f, 1f, 0f), player.position);
			Assert.Equal(1f, Time.timeScale);

			Assert.Contains("text Question \"END GAME. ARE YOU SURE?\"", play.Run("key Menu", "tap QuitToMain", "wait 0.5", "show"));
			// Confirming the quit loads MainMenu.
			Assert.Contains("Loaded level MainMenu", play.Run("tap Yes", "wait 2.5"));
			play.NoExceptions();
		}
	}
}
