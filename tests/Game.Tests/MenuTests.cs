// The main menu's jobs, played through the host's command runner.
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// The \\n is a backslash followed by n in the text, not a line break, so the screen output
	/// carries those two characters.
	/// </summary>
	const string Confirm = "ARE YOU SURE? THIS ACTION WILL \\nDELETE PREVIOUSLY SAVED DATA.";

	// A launch with a saved game on file, as a player has after reaching a wave.
	static Play WithSave()
	{
		// Play(false) defers the start so the save is on file before Runner.Start; the caller
		// disposes the returned Play.
		Play play = new Play(false);
		SaveData.Init();
		SaveData.playerHealth = 100;
		SaveData.playerTotalAmmos[0] = 34;
		Assert.True(SaveData.Save());
		play.Runner.Start();
		return play;
	}

	[Fact]
	public void StartUpShowsLoadingThenTheMenuWithMusic()
	{
		using (Play play = new Play())
		{
			// Right after launch, only the loading button shows.
			Assert.Contains("button Loading \"LOADING\"", play.Run("show"));
			string menu = play.Run("wait 3.5", "show");
			foreach (string caption in new[] { "NEW GAME", "OPTIONS", "HOW TO PLAY", "CREDITS" })
				Assert.Contains("\"" + caption + "\"", menu);
			// With no save on file, the menu offers no CONTINUE.
			Assert.DoesNotContain("CONTINUE", menu);
			Assert.DoesNotContain("LOADING", menu);
			// Menu music plays from the MenuController object's audio source.
			Assert.True(GameObject.Find("MenuController").audio.isPlaying);
		}
	}

	[Fact]
	public void NewGameWithoutSaveLoadsTheLevel()
	{
		using (Play play = new Play())
		{
			// With no save, New Game goes straight to loading, and the level loads within 3.5 s.
			Assert.Contains("LOADING", play.Run("wait 3.5", "tap NewGame", "wait 0.2", "show"));
			Assert.Contains("Loaded level Game10COllisionIn", play.Run("wait 3.5"));
		}
	}

	[Fact]
	public void NewGameWithSaveAsksFirst()
	{
		using (Play play = WithSave())
		{
			Assert.Contains("\"CONTINUE\"", play.Run("wait 3.5", "show"));
			Assert.Contains(Confirm, play.Run("tap NewGame", "wait 0.5", "show"));
			// No closes the prompt and keeps the save file.
			string after = play.Run("tap No", "wait 0.5", "show", "wait 3");
			Assert.Contains("\"NEW GAME\"", after);
			Assert.DoesNotContain("Loaded level", after);
			Assert.True(File.Exists(play.File("saveData.bin")));

			// Yes deletes the save and loads the level.
			string yes = play.Run("tap NewGame", "wait 0.5", "tap Yes", "wait 4");
			Assert.Contains("Loaded level Game10COllisionIn", yes);
			Assert.False(File.Exists(play.File("saveData.bin")));
		}
	}

	[Fact]
	public void ContinueLoadsTheLevelWithTheIntroSeen()
	{
		using (Play play = WithSave())
		{
			Assert.Contains("Loaded level Game10COllisionIn", play.Run("wait 3.5", "tap Continue", "wait 4"));
			// Continuing marks the intro as seen.
			Assert.True(LevelGlobalSettings.SeenIntro);
		}
	}

	[Fact]
	public void BackKeyAsksToQuit()
	{
		using (Play play = new Play())
		{
			Assert.Contains("text Question \"ARE YOU SURE?\"", play.Run("wait 3.5", "key Escape", "wait 0.5", "show"));
			EZConfirmationWindow window = (EZConfirmationWindow)UnityEngine.Object.FindObjectOfType(typeof(EZConfirmationWindow));
			string no = play.Run("tap No", "wait 0.5", "show");
			Assert.DoesNotContain("ARE YOU SURE?", no);
			// No is answer 1.
			Assert.Equal(1, window.Answere());
			// The back key answers one past the last button.
			Assert.DoesNotContain("ARE YOU SURE?", play.Run("key Escape", "wait 0.5", "key Escape", "wait 0.5", "show"));
			Assert.Equal(2, window.Answere());
			// Neither answer so far quits.
			Assert.False(play.Runner.Quit);
			Assert.Contains("Quit", play.Run("key Escape", "wait 0.5", "tap Yes", "wait 0.5"));
			Assert.True(play.Runner.Quit);
		}
	}

	[Fact]
	public void OptionsSliderIsSavedAndReadAtTheNextStart()
	{
		using (Play play = new Play())
		{
			Assert.Contains("\"CONTROLS\"", play.Run("wait 3.5", "tap Options", "wait 0.2", "show"));
			string controls = play.Run("tap Controls", "wait 0.2", "show");
			Assert.Contains("CONTROL TYPE A", controls);
			// The controls page shows the right stick's slider at 0.40; the left slider stays
			// hidden until LStick is tapped.
			Assert.Contains("slider RightSlider1 0.40", controls);
			Assert.DoesNotContain("LeftSlider0", controls);
			string left = play.Run("tap LStick", "show");
			Assert.Contains("slider LeftSlider0 0.75", left);
			Assert.DoesNotContain("RightSlider1", left);

			// A 20 px drag moves the slider from 0.75 to 0.85.
			Assert.Contains("slider LeftSlider0 0.85", play.Run("drag LeftSlider0 20 0", "release LeftSlider0", "show"));
			Assert.Contains("\"CONTROLS\"", play.Run("tap OptionsBack", "wait 0.2", "show"));
			// Leaving the controls page writes options.bin.
			Assert.True(File.Exists(play.File("options.bin")));
			Assert.Contains("\"NEW GAME\"", play.Run("key Escape", "wait 0.2", "show"));

			// A second launch on the same data reads the saved 0.85, and SetToDefault returns it
			// to 0.75.
			using (Play next = new Play(data: play.Data))
			{
				Assert.Contains("slider LeftSlider0 0.85", next.Run("wait 3.5", "tap Options", "wait 0.2", "tap Controls", "wait 0.2", "tap LStick", "show"));
				Assert.Contains("slider LeftSlider0 0.75", next.Run("tap SetToDefault", "show"));
			}
		}
	}

	[Fact]
	public void HowToPlayGoesBackByButtonOrKey()
	{
		using (Play play = new Play())
		{
			Assert.Contains("button HowToPlayBack", play.Run("wait 3.5", "tap HowToPlay", "wait 0.2", "show"));
			Assert.Contains("\"NEW GAME\"", play.Run("tap HowToPlayBack", "wait 0.2", "show"));
			// Escape returns to the menu just as the back button does.
			Assert.Contains("\"NEW GAME\"", play.Run("tap HowToPlay", "wait 0.2", "key Escape", "wait 0.2", "show"));
		}
	}

	[Fact]
	public void CreditsRollWrapAndRestartFromTheTop()
	{
		using (Play play = new Play())
		{
			play.Run("wait 3.5", "tap Credits", "wait 0.2");
			Transform roller = GameObject.Find("CreditsRoller").transform;
			float start = roller.position.y;
			play.Run("wait 1");
			// The roller rises more than 2 units in the first second.
			Assert.True(roller.position.y > start + 2f);
			play.Run("wait 8");
			// After 9 s it is below start + 8, so it has wrapped back toward the top.
			Assert.True(roller.position.y < start + 8f);
			float before = roller.position.y;
			play.Run("drag CreditsPanel 0 -30");
			// Dragging the panel 30 px down moves the roller up by more than 29.
			Assert.True(roller.position.y > before + 29f);
			play.Run("release CreditsPanel", "tap CreditsBack", "wait 0.2");
			Assert.Contains("\"NEW GAME\"", play.Run("show"));
			play.Run("tap Credits", "wait 0.1");
			// Reopening the credits starts the roller near the top again.
			Assert.True(roller.position.y < start + 1f);
		}
	}
}
