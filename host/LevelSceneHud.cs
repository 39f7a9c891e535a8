// The level's HUD, built in code: every field of EZGuiContentLoader, the pause and game-over menus and the two sticks.
using UnityEngine;

static partial class Scenes
{
	// Returns the sticks: JoyLeft moves, JoyRight turns and fires.
	static EZJoystick[] LevelHud()
	{
		// Every HUD piece hangs under the EZGui object. Pieces placed in the top and bottom
		// containers can be moved as a group through those two transforms.
		GameObject hud = Make.Obj("EZGui", null);
		EZGuiContentLoader content = hud.AddComponent<EZGuiContentLoader>();
		GameObject top = Make.Obj("TopContainer", hud);
		GameObject bottom = Make.Obj("BottomContainer", hud);
		content.TopContainer = top.transform;
		content.BottomContainer = bottom.transform;
		content.ScoreText = Make.Text("ScoreText", top, string.Empty);
		content.PlayerFraseText = Make.Text("PlayerFraseText", top, string.Empty);
		content.ProgressBarPanel = Make.Comp<UIPanel>("HealthPanel", top);
		// The health bar is a child of its panel's object, not of the top container directly.
		content.ProgressBar = Make.Comp<UIProgressBar>("HealthBar", content.ProgressBarPanel.gameObject);
		content.PauseButton = Make.Button("PauseButton", top, null);
		content.WaveText = Make.Text("WaveText", top, string.Empty);
		content.WaveTotalKilled = Make.Text("WaveTotalKilled", top, string.Empty);
		content.ReloadText = Make.Text("ReloadText", bottom, string.Empty);
		content.ReloadButton = Make.Button("ReloadButton", bottom, null);
		// This loop writes into WeaponIcons, WeaponAmmo and WeaponCrosshair by index without
		// allocating them. EZGuiContentLoader must already hold those arrays with at least two
		// slots each.
		string[] weapons = { "Glock", "Rifle" };
		for (int i = 0; i < weapons.Length; i++)
		{
			content.WeaponIcons[i] = Make.Button(weapons[i] + "Icon", bottom, null);
			// Each weapon icon gets a child button named "Image".
			Make.Button("Image", content.WeaponIcons[i].gameObject, null);
			content.WeaponAmmo[i] = Make.Button(weapons[i] + "Ammo", bottom, null);
			// The crosshairs hang under the HUD root, not the bottom container, and are named by
			// index: Crosshair0 and Crosshair1.
			content.WeaponCrosshair[i] = Make.Button("Crosshair" + i, hud, null);
		}
		// Both weapons aim with the first crosshair.
		content.WeaponCrosshair[1].gameObject.active = false;
		// The number of markers comes from the length of EZGuiContentLoader's own BloodMarkers
		// array. This loop only fills the slots it already has.
		for (int i = 0; i < content.BloodMarkers.Length; i++)
			content.BloodMarkers[i] = Make.Button("BloodMarker" + i, hud, null).gameObject;
		// These are prefabs, not live HUD objects.
		content.PickupShow = MessagePrefab("PickupShow");
		content.PickupShow2 = MessagePrefab("PickupShow2");
		content.ButtonClick = Make.Sound(hud, "ButtonClick", 0.2f);

		content.PauseMenuPanel = Make.Comp<UIPanel>("PauseMenu", hud);
		GameObject pause = content.PauseMenuPanel.gameObject;
		content.PauseContainer = Make.Button("PauseContainer", pause, null);
		// The pause menu's background fits its height to the screen's aspect.
		content.PauseContainer.gameObject.AddComponent<ScaleToFitScript>();
		content.ResumeButton = Make.Button("Resume", pause, "RESUME");
		content.RestartButton = Make.Button("Restart", pause, "RESTART");
		content.QuitToMainButton = Make.Button("QuitToMain", pause, "QUIT TO MAIN");

		// The game-over panel holds its three buttons together with the name, points, kills and
		// round texts.
		content.GameOverPanel = Make.Comp<UIPanel>("GameOver", hud);
		GameObject over = content.GameOverPanel.gameObject;
		content.GameOverButton = Make.Button("GameOverButton", over, "GAME OVER");
		content.RestartGameOver = Make.Button("RestartGameOver", over, "RESTART");
		content.QuitToMainGameOver = Make.Button("QuitToMainGameOver", over, "MAIN MENU");
		content.PlayerName = Make.Text("PlayerName", over, string.Empty);
		content.PointText = Make.Text("PointText", over, string.Empty);
		content.KillsText = Make.Text("KillsText", over, string.Empty);
		content.RoundText = Make.Text("RoundText", over, string.Empty);

		// CheatButton is created but stored in no field.
		Make.Button("CheatButton", hud, null);
		EZGuiController controller = hud.AddComponent<EZGuiController>();
		// JoyLeft is a plain EZJoystick at x = -10, and JoyRight is an EZJoystickTap at x = 10.
		// LevelScene relies on this order when it casts index 1.
		controller.joysticks = new EZJoystick[] { Stick<EZJoystick>("JoyLeft", bottom, -10f), Stick<EZJoystickTap>("JoyRight", bottom, 10f) };
		// The returned array is the controller's own, so LevelPlayer receives exactly the sticks
		// the controller holds.
		return controller.joysticks;
	}

	// A message text that starts transparent and fades in when used.
	static GameObject MessagePrefab(string name)
	{
		// The text has no parent and becomes a prefab.
		SpriteText text = Make.Text(name, null, string.Empty);
		text.color = new Color(1f, 1f, 1f, 0f);
		return Make.Prefab(text.gameObject);
	}

	// A touch stick: its button, and the mesh and image that follow the finger.
	static T Stick<T>(string name, GameObject parent, float x) where T : EZJoystick
	{
		UIButton button = Make.Button(name, parent, null);
		// Both sticks sit at the same height of -6 and mirror each other on x.
		button.transform.localPosition = new Vector3(x, -6f, 0f);
		T stick = button.gameObject.AddComponent<T>();
		// Each stick refers back to the button it is attached to.
		stick.joystick = button;
		stick.joyMeshTransform = Make.Obj("StickMesh", button.gameObject).transform;
		stick.joystickImage = Make.Obj("StickImage", button.gameObject).transform;
		return stick;
	}
}
