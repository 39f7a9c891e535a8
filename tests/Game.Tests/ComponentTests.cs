// The game's components that no scene of it joins, each built alone and driven as the engine and a player would.
using System.Reflection;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	/// <summary>
	/// Passes when the two points lie within 0.002 units of each other; Vector2 arguments widen to
	/// Vector3 with z set to 0, so the 2D checks in these tests compare only x and y.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.002f, "expected " + expected.x + ", " + expected.y + ", " + expected.z + " got " + actual.x + ", " + actual.y + ", " + actual.z);
	}

	/// <summary>
	/// Creates a named object and parents it under the given one; the tests use it to build small
	/// hierarchies of named parts.
	/// </summary>
	static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	[Fact]
	public void AnimatedSpriteStepsItsFramesAcrossTheSheet()
	{
		using (Play play = new Play(false))
		{
			GameObject go = new GameObject("Sprite");
			// The 256 x 128 texture is the sheet whose pixel size turns the frame data below into
			// UV units.
			go.AddComponent<MeshRenderer>().material = new Material { mainTexture = new Texture2D(256, 128) };
			Mesh mesh = go.AddComponent<MeshFilter>().mesh = new Mesh();
			// Two UVs are enough here: the checks read uv[0] as a frame's lower corner (offset
			// plus cell) and uv[1] as that corner plus one frame size.
			mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 1) };
			AnimatedSprite sprite = go.AddComponent<AnimatedSprite>();
			AnimatedSprite.AnimationData data = new AnimatedSprite.AnimationData();
			data.rows = 2;
			data.columns = 4;
			data.fps = 15;
			data.offset = new Vector2(8, 4);
			data.frameSize = new Vector2(64, 64);
			// The sequence plays sheet entries 0, 5 and 2 in that order, one every 1/15 s (about
			// 0.0667 s) at 15 fps.
			data.animationSequence = new[] { 0, 5, 2 };
			sprite.SetAnimData(data);
			int completed = 0;
			// Counts completion callbacks: a looping run must leave it at 0, and one finished run
			// raises it to 1.
			sprite.SetAnimCompleteDelegate(s => completed++);

			// Pixels in UV units: offset (8/256, 4/128), frame (64/256, 64/128); entry 5 is column 1, row 1.
			sprite.Play();
			// Entry 0 is column 0, row 0: the offset alone gives (0.03125, 0.03125), and adding
			// the frame (0.25, 0.5) gives (0.28125, 0.53125).
			Near(new Vector2(0.03125f, 0.03125f), mesh.uv[0]);
			Near(new Vector2(0.28125f, 0.53125f), mesh.uv[1]);
			// 0.034 s is under one frame period, so entry 0 still shows.
			play.Run("wait 0.034");
			Near(new Vector2(0.03125f, 0.03125f), mesh.uv[0]);
			// Now 0.068 s has passed, beyond 0.0667, so entry 5 shows: (0.03125 + 0.25, 0.03125 +
			// 0.5) = (0.28125, 0.53125), with its far corner at (0.53125, 1.03125).
			play.Run("wait 0.034");
			Near(new Vector2(0.28125f, 0.53125f), mesh.uv[0]);
			Near(new Vector2(0.53125f, 1.03125f), mesh.uv[1]);
			// At 0.135 s entry 2 shows: column 2, row 0, so x = 0.03125 + 2 x 0.25 = 0.53125 and y
			// stays 0.03125.
			play.Run("wait 0.067");
			Near(new Vector2(0.53125f, 0.03125f), mesh.uv[0]);
			// At 0.202 s the three-entry sequence has run out and, while looping, wraps back to
			// entry 0 without calling the completion delegate.
			play.Run("wait 0.067");
			Near(new Vector2(0.03125f, 0.03125f), mesh.uv[0]);
			Assert.True(sprite.IsPlaying());
			Assert.Equal(0, completed);

			// With looping off, 0.2 s more (three frame periods) runs the sequence to its end,
			// which stops playback and fires the delegate once.
			sprite.loop = false;
			play.Run("wait 0.2");
			Assert.False(sprite.IsPlaying());
			Assert.Equal(1, completed);
			// Once stopped, further time leaves the UVs on entry 0.
			play.Run("wait 0.067");
			Near(new Vector2(0.03125f, 0.03125f), mesh.uv[0]);
		}
	}

	[Fact]
	public void LeftJoystickFollowsTheLatchedFinger()
	{
		using (Play play = new Play(false))
		{
			// Placed at the screen's middle: rest rect (377, 190, 100, 100), centre (427, 240).
			GameObject go = new GameObject("Joystick");
			go.transform.position = new Vector3(0.5f, 0.5f, 0f);
			GUITexture gui = go.AddComponent<GUITexture>();
			gui.pixelInset = new Rect(-50, -50, 100, 100);
			LeftJoystick stick = go.AddComponent<LeftJoystick>();
			// Finger offsets are measured in half-widths of the 100 px graphic, 50 px each way,
			// and the dead zone is (0.2, 0.4) of that.
			stick.deadZone = new Vector2(0.2f, 0.4f);

			// The graphic takes its rest rect on the first frame without a finger.
			play.Run("wait 0.1", "touch 100 400");
			Assert.False(stick.IsFingerDown());
			// The finger lifts and lands on the centre, inside the rect: it latches and counts as
			// the first tap.
			play.Run("untouch", "touch 427 240");
			Assert.True(stick.IsFingerDown());
			Assert.Equal(1, stick.tapCount);
			// A move of (6, 14) px is (0.12, 0.28), inside the dead zone on both axes, and reads
			// zero.
			play.Run("touch 433 254");
			Near(Vector2.zero, stick.position);
			// A move of (10, 22) px is (0.2, 0.44) and comes through as is, not rescaled by the
			// dead zone.
			play.Run("touch 437 262");
			Near(new Vector2(0.2f, 0.44f), stick.position);
			// A move of (173, -140) px would be (3.46, -2.8) and is clamped to (1, -1).
			play.Run("touch 600 100");
			Near(new Vector2(1f, -1f), stick.position);
			// The graphic follows the clamped value: its centre moves 50 px right and 50 px down
			// to (477, 190), which puts the inset corner at (427, 140).
			Near(new Vector2(427, 140), new Vector2(gui.pixelInset.x, gui.pixelInset.y));

			// Lifting the finger releases the latch, zeroes the position and puts the graphic back
			// on its rest rect.
			play.Run("untouch");
			Assert.False(stick.IsFingerDown());
			Near(Vector2.zero, stick.position);
			Near(new Vector2(377, 190), new Vector2(gui.pixelInset.x, gui.pixelInset.y));
			// After 0.2 s with no finger, the tap count falls back to 0.
			play.Run("wait 0.2");
			Assert.Equal(0, stick.tapCount);
			// Two touches in quick succession count as two taps; the second, at (440, 250), is
			// still inside the rect.
			play.Run("touch 427 240", "untouch", "touch 440 250");
			Assert.Equal(2, stick.tapCount);
		}
	}

	[Fact]
	public void StartMenuPlayLoadsTheLevelAndQuitQuits()
	{
		using (Play play = new Play(false))
		{
			Engine.RegisterScene("StartMenu", () =>
			{
				StartMenu menu = new GameObject("StartMenu").AddComponent<StartMenu>();
				menu.Background = new Texture2D(854, 480);
				// One 128 x 64 texture serves all three buttons and sets the size of each.
				menu.Play = menu.Quit = menu.Credits = new Texture2D(128, 64);
			});
			Engine.LoadScene("StartMenu");
			// Buttons at x 654..782 (200 px from the right edge): Play y 100, Credits y 164, Quit y 228.
			Assert.Equal(string.Empty, play.Run("click 700 190", "click 600 130", "wait 0.1"));
			// y 130 lies in Play's band 100..164; after the level load, no StartMenu is left.
			Assert.Contains("Loaded level Game10COllisionIn", play.Run("click 700 130", "wait 0.1"));
			Assert.Null(Object.FindObjectOfType(typeof(StartMenu)));

			Engine.LoadScene("StartMenu");
			// y 250 lies in Quit's band 228..292, and the runner records the quit.
			Assert.Contains("Quit", play.Run("click 700 250"));
			Assert.True(play.Runner.Quit);
		}
	}

	[Fact]
	public void FPSWalkerMovesAndFiresAndMouseLookTurns()
	{
		using (Play play = new Play(false))
		{
			// The level's player, reached through its singleton: health and a Glock with an empty clip.
			PlayerInformation info = new GameObject("PlayerInformation").AddComponent<PlayerInformation>();
			info.gameObject.active = false;
			info.CurrentHealth = 100;
			// Writes the controller's private static field by reflection; this test loads no level
			// to set it.
			typeof(LevelSpawnController).GetField("playerInformation", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, info);
			GameObject gun = new GameObject("Gun01");
			// A one-second reload clip and a reload sound are attached to the gun object for the
			// weapon script.
			gun.AddComponent<Animation>().AddClip(new AnimationClip("reload", 1f, WrapMode.Once), "reload");
			WeaponScript script = gun.AddComponent<WeaponScript>();
			script.reloadSound = gun.AddComponent<AudioSource>();
			script.reloadSound.clip = new AudioClip("Reload", 1f);
			WeaponContainer glock = info.container[0] = new WeaponContainer();
			glock.InitAmmo(0, 34, 17, 120, 25, "9MM X25");
			glock.Init(gun, info);
			// Objects named like the level's two sticks, with no components.
			new GameObject("JoyLeft");
			new GameObject("JoyRight");

			GameObject player = new GameObject("Player");
			FPSWalker walker = player.AddComponent<FPSWalker>();
			walker.controller = player.AddComponent<CharacterController>();
			Transform pivot = Child("Pivot", player).transform;
			player.AddComponent<MouseLook2>().cameraPivot = pivot;

			// 3 units a second whatever the speed, turned 12 degrees left: 45 - 12 = 33 degrees right of forward.
			play.Run("axis Horizontal 1", "axis Vertical 1", "wait 1", "axis Horizontal 0", "axis Vertical 0");
			// After one second the player is at 3 x (sin 33°, 0, cos 33°), about (1.634, 0,
			// 2.516).
			Near(new Vector3(3f * Mathf.Sin(33f * Mathf.Deg2Rad), 0f, 3f * Mathf.Cos(33f * Mathf.Deg2Rad)), player.transform.position);
			Assert.Equal(0, glock.Ammo.CurrentClip);

			// Firing on an empty clip reloads it.
			play.Run("hold Fire1", "up Fire1");
			// The reload fills the 17-round clip, and CurrentAmmo then reads 17.
			Assert.Equal(17, glock.Ammo.CurrentClip);
			Assert.Equal(17, glock.Ammo.CurrentAmmo);
			glock.Restart();
			// Holding the F key with a full clip leaves the clip at 17.
			play.Run("hold F", "up F");
			Assert.Equal(17, glock.Ammo.CurrentClip);

			// Three frames of mouse: yaw 3 x 15.33 degrees, pitch up 3 x 15.67; then the pitch stops at 60.
			play.Run("axis Mouse X 1", "axis Mouse Y 1", "wait 0.1");
			float yaw = 3f * 15.326744f * Mathf.Deg2Rad, pitch = 3f * 15.674523f * Mathf.Deg2Rad;
			// A yaw of y degrees points forward at (sin y, 0, cos y); pitching up tips the pivot's
			// forward toward +y as (0, sin p, cos p).
			Near(new Vector3(Mathf.Sin(yaw), 0f, Mathf.Cos(yaw)), player.transform.forward);
			Near(new Vector3(0f, Mathf.Sin(pitch), Mathf.Cos(pitch)), pivot.localRotation * Vector3.forward);
			// Nine frames in all: the yaw keeps growing to 9 x 15.33, about 137.9 degrees, while
			// the pitch would reach about 141 degrees and is held at 60.
			play.Run("wait 0.2");
			yaw = 9f * 15.326744f * Mathf.Deg2Rad;
			Near(new Vector3(Mathf.Sin(yaw), 0f, Mathf.Cos(yaw)), player.transform.forward);
			Near(new Vector3(0f, Mathf.Sin(60f * Mathf.Deg2Rad), Mathf.Cos(60f * Mathf.Deg2Rad)), pivot.localRotation * Vector3.forward);
		}
	}

	[Fact]
	public void OptionsInGameBackWalksThePagesAndHidesAtTheFirst()
	{
		using (Play play = new Play(false))
		{
			EZOptionsInGame options = null;
			// The builder runs when the scene loads, which is how options is set before the checks
			// use it.
			Engine.RegisterScene("InGameOptions", () =>
			{
				GameObject root = new GameObject("OptionsInGame");
				options = root.AddComponent<EZOptionsInGame>();
				options.current = EZMainMenuController.MainMenuState.Options;
				options.backButton = Child("OptionsBack", root).AddComponent<UIButton>();
				options.background = Child("OptionsBackground", root).AddComponent<SimpleSprite>();
				// A single placement container sits on the root; the test checks that it is
				// switched off once the menu hides.
				options.PlacementContainers = new[] { Child("Placement0", root) };
				GameObject mainObject = Child("OptionsPage", root);
				mainObject.AddComponent<UIPanel>();
				EZOptionsMainPage main = mainObject.AddComponent<EZOptionsMainPage>();
				main.buttons = new[] { Child("Controls", mainObject).AddComponent<UIButton>() };
				main.PlacementContainers = new GameObject[0];
				GameObject controlsObject = Child("ControlsPage", root);
				controlsObject.AddComponent<UIPanel>();
				Child("ControlsLeft", controlsObject).AddComponent<UIButton>();
				EZOptionsPage controls = controlsObject.AddComponent<EZOptionsPage>();
				controls.Pages = new EZOptionsPage[0];
				controls.PlacementContainers = new GameObject[0];
				// The main page's only button, Controls, leads to the single page in its Pages
				// list.
				main.Pages = new EZOptionsPage[] { controls };
				options.PageNode = main;
			});
			Engine.LoadScene("InGameOptions");
			// Loading leaves the background off until the options are initialised and shown.
			Assert.False(options.background.gameObject.active);
			options.Init();
			// Hide(false) here brings the menu into view, as the next checks show.
			options.Hide(false);
			string shown = play.Run("wait 0.1", "show");
			Assert.Contains("button OptionsBack", shown);
			Assert.Contains("button Controls", shown);
			Assert.True(options.background.gameObject.active);

			Assert.Contains("button ControlsLeft", play.Run("tap Controls", "show"));
			string back = play.Run("tap OptionsBack", "show");
			// The appended newline lets "button Controls\n" match even on the last line without
			// matching "button ControlsLeft".
			Assert.Contains("button Controls\n", back + "\n");
			Assert.DoesNotContain("ControlsLeft", back);
			// A back on the first page hides the menu, so no button is left on screen.
			Assert.DoesNotContain("button", play.Run("tap OptionsBack", "show"));

			options.Hide(false);
			Assert.Contains("button ControlsLeft", play.Run("tap Controls", "show"));
			// Escape walks back the same way the back button does.
			back = play.Run("key Escape", "show");
			Assert.Contains("button Controls\n", back + "\n");
			Assert.DoesNotContain("ControlsLeft", back);
			Assert.DoesNotContain("button", play.Run("key Escape", "show"));
			Assert.False(options.background.gameObject.active);
			Assert.False(options.PlacementContainers[0].active);
		}
	}

	[Fact]
	public void AStorySlideWithNoTextShowsItThenFadesOut()
	{
		using (Play play = new Play(false))
		{
			GameObject picture = new GameObject("Slide");
			UIButton graphics = picture.AddComponent<UIButton>();
			Child("Text", picture).AddComponent<SpriteText>();
			AudioPlayQueue queue = picture.AddComponent<AudioPlayQueue>();
			queue.Sounds = new AudioSource[0];
			GameObject plane = new GameObject("TextPlane");
			plane.AddComponent<MeshRenderer>().material = new Material();
			EZStorySlide slide = new EZStorySlide();
			// Empty text, as the test name says.
			slide.Init(2f, string.Empty, graphics, plane, queue);
			slide.BringIn();
			// 1.5 s of fade in, 3 s shown, 1.5 s of fade out.
			for (int frame = 0; frame < 10 * 30 && !slide.IsDone(); frame++)
				slide.Update(2f, 1f / 30f);
			Assert.True(slide.IsDone());
		}
	}

	[Fact]
	public void PathSearchOverNodesWithSeveralNeighboursKeepsToItsQueue()
	{
		using (Play play = new Play(false))
		{
			// Four nodes in a ring, each with two neighbours either way round: the first expansion fills the queue.
			NavigationNode[] nodes = new NavigationNode[4];
			for (int i = 0; i < nodes.Length; i++)
			{
				nodes[i] = new GameObject("Node" + i).AddComponent<NavigationNode>();
				nodes[i].position = new Vector3(2f * i, 0f, 0f);
			}
			for (int i = 0; i < nodes.Length; i++)
			{
				// Node i's clockwise list is i+1, i+2 and its counter-clockwise list is i+3, i+2,
				// all mod 4; Node2, for example, has (3, 0) and (1, 0).
				nodes[i].neighborsCW = new[] { nodes[(i + 1) % 4], nodes[(i + 2) % 4] };
				nodes[i].neighborsCCW = new[] { nodes[(i + 3) % 4], nodes[(i + 2) % 4] };
			}
			NavigationScript navigation = new GameObject("Navigation").AddComponent<NavigationScript>();
			navigation.AddNodes();
			int direction = -1;
			// The search runs from Node2 to Node0, which sits in both of Node2's lists, and must
			// return Node0 itself.
			Assert.Same(nodes[0], navigation.GetBestNode(nodes[2].position, nodes[0].position, ref direction));
		}
	}
}
