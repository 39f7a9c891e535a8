// The Xperia Play's jobs: detection, the slide-out gamepad switching control in the level, its pad, keys and shoulders,
// and its page in the options.
using UnityEngine;
using Xunit;

public class XperiaTests
{
	static float Moved(Play play, Transform player, params string[] commands)
	{
		Vector3 start = player.position;
		play.Run(commands);
		return Vector3.Distance(start, player.position);
	}

	// The turn to the right that the commands make, in degrees.
	static float Turned(Play play, Transform player, params string[] commands)
	{
		float start = player.eulerAngles.y;
		play.Run(commands);
		return Mathf.Repeat(player.eulerAngles.y - start, 360f);
	}

	// Another model has no gamepad: opening it, its keys and the pad do nothing, the touch sticks play.
	[Fact]
	public void OnlyR800iAndZ1iAreXperiaPlays()
	{
		foreach (string device in new[] { "R800i", "Z1i", "LT15i" })
			using (Play play = new Play(device: device))
			{
				string page = play.Run("wait 3.5", "tap Options", "wait 0.2", "tap Controls", "wait 0.2", "tap ControlsRight", "show");
				Assert.Equal(device != "LT15i", page.Contains("text ControllerText \"XPERIA PLAY\""));
				Assert.Equal(device != "LT15i", LevelSpawnController.AndroidInputManagerInstance.IsXperiaPlay);
			}
		using (Play play = new Play(device: "LT15i"))
		{
			Transform player = play.StartPlaying();
			Assert.Equal(0f, Moved(play, player, "slide open", "hold UpArrow", "wait 0.5", "up UpArrow", "pad 165 20", "wait 0.5", "unpad"));
			string screen = play.Run("key RightShift", "key Return", "wait 0.2", "show");
			Assert.Contains("text ReloadText \"17/17\"", screen);
			Assert.DoesNotContain("RESUME", screen);
			Assert.InRange(Moved(play, player, "drag JoyLeft 0 100", "wait 0.5", "release JoyLeft"), 1.9f, 2.35f);
		}
	}

	[Fact]
	public void SlidingTheGamepadOpenSwitchesToTheXperiaControllerAndClosedBack()
	{
		using (Play play = new Play(device: "R800i"))
		{
			Transform player = play.StartPlaying();
			Options.Controls controls = LevelSpawnController.OptionsInstance.controls;
			Assert.DoesNotContain("JoyLeft", play.Run("slide open", "show"));
			Assert.Equal(1, controls.CurrentStrearing);
			Assert.InRange(Moved(play, player, "hold UpArrow", "wait 0.5", "up UpArrow"), 1f, 3f);
			Assert.Contains("button JoyLeft", play.Run("slide closed", "show"));
			Assert.Equal(0, controls.CurrentStrearing);
			Assert.Equal(0f, Moved(play, player, "hold UpArrow", "wait 0.5", "up UpArrow"));
			Assert.InRange(Moved(play, player, "drag JoyLeft 0 100", "wait 0.5", "release JoyLeft"), 1.9f, 2.35f);
			// Leaving the level with the gamepad open keeps the touch choice.
			Assert.Contains("Loaded level MainMenu", play.Run("slide open", "key Menu", "tap QuitToMain", "wait 0.5", "tap Yes", "wait 2.5"));
			Assert.Equal(0, LevelSpawnController.OptionsInstance.controls.CurrentStrearing);
		}
	}

	[Fact]
	public void OpenGamepadPadMovesAndTurnsKeysMoveFireChangeReloadAndPause()
	{
		using (Play play = new Play(device: "R800i"))
		{
			Transform player = play.StartPlaying();
			play.Run("slide open");
			// The pad's delta is the finger's move since the last frame: none as it lands or once it lifts.
			XperiaPlay pad = LevelSpawnController.AndroidInputManagerInstance.XperiaPlayInstace;
			play.Run("pad 165 20");
			Assert.Equal(Vector2.zero, pad.LeftStickDelta);
			play.Run("pad 175 20");
			Assert.Equal(10f, pad.LeftStickDelta.x);
			play.Run("unpad", "wait 0.1");
			Assert.Equal(Vector2.zero, pad.LeftStickDelta);
			// The pad's left half (966 x 360, y from the top) moves, easing in; the arrows go at full speed at once.
			Assert.InRange(Moved(play, player, "pad 165 20", "wait 0.25"), 0.1f, 0.3f);
			Assert.InRange(Moved(play, player, "wait 0.25"), 0.4f, 0.65f);
			Assert.Equal(0f, Turned(play, player, "wait 0.5", "unpad", "wait 0.1"));
			Assert.InRange(Moved(play, player, "hold UpArrow", "wait 0.25", "up UpArrow", "wait 0.1"), 0.95f, 1.2f);

			// The right half turns: through the aim curve a third of the way out turns a tenth as fast as the edge;
			// the options' speed X (0.4 by default) scales it.
			Vector3 at = player.position;
			Assert.InRange(Turned(play, player, "pad 966 185", "wait 1", "unpad", "wait 0.1"), 95f, 115f);
			Assert.InRange(Turned(play, player, "pad 835 185", "wait 1", "unpad", "wait 0.1"), 5f, 14f);
			Assert.Equal(at, player.position);
			LevelSpawnController.OptionsInstance.controls.thumbsticks[1].SetData(1, Options.Controls.Thumbstick.MaxX, 1f);
			Assert.InRange(Turned(play, player, "pad 966 185", "wait 1", "unpad", "wait 0.1"), 190f, 230f);

			PlayerInformation information = LevelSpawnController.PlayerInformationInstance;
			information.ClaimedWeapons |= PlayerInformation.GetWeaponFlag(PlayerInformation.Weapon.Rifle);
			Assert.Contains("text ReloadText \"16/17\"", play.Run("key RightShift", "wait 0.2", "show"));
			Assert.Contains("text ReloadText \"8/0\"", play.Run("key LeftShift", "wait 1", "show"));
			Assert.Contains("text ReloadText \"16/17\"", play.Run("key LeftShift", "wait 1", "show"));
			Assert.Contains("text ReloadText \"17/16\"", play.Run("key joystick button 0", "wait 2", "show"));
			Assert.Contains("button Resume \"RESUME\"", play.Run("key Return", "show"));
			Assert.Equal(0f, Time.timeScale);
			Assert.DoesNotContain(play.Lines, line => line.StartsWith("Exception"));
		}
	}

	[Fact]
	public void OptionsCycleToTheXperiaSlidersWhichResetAndAreSaved()
	{
		using (Play play = new Play(device: "R800i"))
		{
			play.Run("wait 3.5", "tap Options", "wait 0.2", "tap Controls", "wait 0.2");
			UIButton select = GameObject.Find("ControlsPage").GetComponent<EZControlsPage>().SetControlType;
			string page = play.Run("tap ControlsRight", "show");
			Assert.Contains("text ControllerText \"XPERIA PLAY\"", page);
			Assert.Contains("slider XperiaSlider0 0.58\n  slider XperiaSlider1 0.40\n  slider XperiaSlider2 0.40\n  slider XperiaSlider3 0.14", page);
			Assert.Contains("CONTROL TYPE A", play.Run("tap ControlsRight", "show"));
			Assert.Contains("XPERIA PLAY", play.Run("press SwipeArea", "drag SwipeArea -30 0", "release SwipeArea", "show"));
			Assert.Contains("slider XperiaSlider1 0.50", play.Run("drag XperiaSlider1 20 0", "release XperiaSlider1", "show"));
			Assert.Contains("slider XperiaSlider1 0.40", play.Run("tap SetToDefault", "show"));
			// The select button stays off: it is never shown, and on an Xperia Play not enabled either.
			Assert.DoesNotContain("SetControlType", page);
			Assert.False(select.controlIsEnabled);
			play.Run("drag XperiaSlider2 -20 0", "release XperiaSlider2", "tap OptionsBack", "wait 0.2");
			using (Play next = new Play(device: "R800i", data: play.Data))
			{
				page = next.Run("wait 3.5", "tap Options", "wait 0.2", "tap Controls", "wait 0.2", "tap ControlsRight", "show");
				Assert.Contains("slider XperiaSlider1 0.40\n  slider XperiaSlider2 0.30", page);
			}
		}
	}
}
