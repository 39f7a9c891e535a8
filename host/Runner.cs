// The host's command runner: starts the game as the engine player does and turns typed commands into frames
// and input. The host's main loop and the tests both drive it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Runner
{
	/// <summary>
	/// Every frame advances this much game time. wait turns seconds into frames with it: wait 0.5
	/// runs 15 frames.
	/// </summary>
	public const float FrameTime = 1f / 30f;
	readonly Action<string> output;
	/// <summary>
	/// The screen touch and the secondary touch pad. Each is null while no finger is down, is
	/// placed by Place and Lift, and is carried from frame to frame by Settle.
	/// </summary>
	Touch? touch, pad;

	/// <summary>
	/// The statics are restored before the engine is reset and the scenes are registered, so a
	/// second Runner, as in the tests, starts like a fresh launch. The random seed and device are
	/// set before any scene loads.
	/// </summary>
	public Runner(int seed, string device, string dataDir, Action<string> output)
	{
		this.output = output;
		ResetStatics();
		Engine.Reset();
		Engine.Output = output;
		Scenes.Register();
		UnityEngine.Random.seed = seed;
		Directory.CreateDirectory(dataDir);
		Application.persistentDataPath = dataDir;
		SystemInfo.deviceModel = device;
		// Only these models get the Xperia Play OS string and a 966 by 360 secondary touch pad;
		// every other model has no touch pad.
		bool xperiaPlay = device.Contains("R800") || device.Contains("Z1i");
		SystemInfo.operatingSystem = xperiaPlay ? "Android OS 2.3.4 / API-10 (4.0.2.A.0.62/.E.)" : "Android OS 2.3.4 / API-10";
		AndroidInput.secondaryTouchEnabled = xperiaPlay;
		AndroidInput.secondaryTouchWidth = xperiaPlay ? 966 : 0;
		AndroidInput.secondaryTouchHeight = xperiaPlay ? 360 : 0;
		AndroidInput.SetSecondaryTouches();
		Slide(false);
	}

	// A fresh launch: the game's and the GUI's static fields hold again what they held when first loaded.
	static Dictionary<FieldInfo, object> firstStatics;

	/// <summary>
	/// The first call runs every class constructor and records each static field that is neither
	/// const nor readonly. Later calls write those recorded values back. Generic type definitions
	/// are skipped because their statics cannot be read without type arguments.
	/// </summary>
	static void ResetStatics()
	{
		bool first = firstStatics == null;
		if (first)
			firstStatics = new Dictionary<FieldInfo, object>();
		foreach (Assembly assembly in new[] { typeof(SaveData).Assembly, typeof(UIManager).Assembly })
			foreach (Type type in assembly.GetTypes())
			{
				if (type.IsGenericTypeDefinition)
					continue;
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsLiteral || f.IsInitOnly)
						continue;
					else if (first)
						firstStatics[f] = f.GetValue(null);
					else
						f.SetValue(null, firstStatics[f]);
			}
	}

	public bool Quit { get { return Engine.QuitRequested; } }

	public void Start()
	{
		// One frame runs so that the menu's scripts have started before the first command arrives.
		Engine.LoadScene("MainMenu");
		Frames(1);
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.QuitRequested; i++)
		{
			// The touches are handed over before the frame, and Settle runs after it. A touch
			// placed by a command is therefore seen as Began or Moved for exactly one frame.
			Input.SetTouches(touch.HasValue ? new Touch[] { touch.Value } : new Touch[0]);
			AndroidInput.SetSecondaryTouches(pad.HasValue ? new Touch[] { pad.Value } : new Touch[0]);
			Engine.RunFrame(FrameTime);
			touch = Settle(touch);
			pad = Settle(pad);
		}
	}

	// A touch that began is held still on the next frame; one that ended is gone.
	static Touch? Settle(Touch? t)
	{
		// A Moved touch also becomes Stationary with a zero delta, so each move reports its delta
		// once.
		if (!t.HasValue || t.Value.phase == TouchPhase.Ended)
			return null;
		Touch held = t.Value;
		held.phase = TouchPhase.Stationary;
		held.deltaPosition = Vector2.zero;
		return held;
	}

	/// <summary>
	/// The first placement is Began with no delta; later ones are Moved. For example, touch 100 200
	/// then touch 130 200 gives Moved with a delta of (30, 0).
	/// </summary>
	static Touch? Place(Touch? t, float x, float y)
	{
		Touch next = t ?? new Touch();
		Vector2 position = new Vector2(x, y);
		next.phase = t.HasValue ? TouchPhase.Moved : TouchPhase.Began;
		next.deltaPosition = t.HasValue ? position - next.position : Vector2.zero;
		next.position = position;
		next.tapCount = 1;
		next.deltaTime = FrameTime;
		return next;
	}

	static Touch? Lift(Touch? t)
	{
		// Lifting with no finger down changes nothing. Otherwise the touch is Ended for one frame,
		// and then Settle drops it.
		if (!t.HasValue)
			return null;
		Touch next = t.Value;
		next.phase = TouchPhase.Ended;
		return next;
	}

	void Slide(bool open)
	{
		// 1 means not hidden and 2 means hidden, as in Android's Configuration values, so open
		// reports the keyboard and navigation as shown.
		AndroidJavaObject.configuration["hardKeyboardHidden"] = open ? 1 : 2;
		AndroidJavaObject.configuration["navigationHidden"] = open ? 1 : 2;
	}

	// Runs one command line; returns false when it was not understood.
	public bool Execute(string line)
	{
		// A # starts a remark that runs to the end of the line.
		int hash = line.IndexOf('#');
		if (hash >= 0)
			line = line.Substring(0, hash);
		line = line.Trim();
		if (line.Length == 0)
			return true;
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		// The whole rest is kept as well, because key names may hold spaces.
		string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (command)
		{
			case "wait":
				Frames((int)Math.Round(Number(args[0]) / FrameTime));
				return true;
			case "tap":
			case "press":
			case "drag":
			case "release":
				return Pointer(command, args);
			case "key":
				// Down for one frame and up for the next, so scripts see both edges of the press.
				Input.SetKey(rest, true);
				Frames(1);
				Input.SetKey(rest, false);
				Frames(1);
				return true;
			case "hold":
			case "up":
				// The key stays in that state through every later frame until the opposite
				// command.
				Input.SetKey(rest, command == "hold");
				Frames(1);
				return true;
			case "axis":
				// The name may hold spaces ("Mouse X"); the value is the last word.
				Input.SetAxis(rest.Substring(0, rest.LastIndexOf(' ')).Trim(), Number(args[args.Length - 1]));
				// No frame runs here; the axis value is seen by the next command that runs frames.
				return true;
			case "touch":
				touch = Place(touch, Number(args[0]), Number(args[1]));
				Frames(1);
				return true;
			case "untouch":
				touch = Lift(touch);
				Frames(1);
				return true;
			case "pad":
				pad = Place(pad, Number(args[0]), Number(args[1]));
				Frames(1);
				return true;
			case "unpad":
				pad = Lift(pad);
				Frames(1);
				return true;
			case "slide":
				Slide(rest == "open");
				Frames(1);
				return true;
			case "click":
				GUI.Click(Number(args[0]), Number(args[1]));
				Frames(1);
				return true;
			case "show":
				Show();
				return true;
			case "world":
				World(rest);
				return true;
			case "quit":
				Application.Quit();
				return true;
		}
		// Reports the line after its remark has been stripped.
		output("Unknown command: " + line);
		return false;
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The first argument names the object; its control is an AutoSpriteControlBase, or else a
	/// UIPanel. press leaves the pointer held in UIManager for later drag and release commands, and
	/// tap does a press and a release, each with a frame. A missing control is reported, but the
	/// command still counts as understood.
	/// </summary>
	bool Pointer(string command, string[] args)
	{
		GameObject go = args.Length > 0 ? GameObject.Find(args[0]) : null;
		IUIObject control = go == null ? null : (IUIObject)go.GetComponent<AutoSpriteControlBase>() ?? go.GetComponent<UIPanel>();
		if (control == null)
		{
			output("No control " + (args.Length > 0 ? args[0] : string.Empty) + " on screen");
			return true;
		}
		if (command == "tap" || command == "press")
		{
			UIManager.instance.Press(control);
			Frames(1);
		}
		if (command == "drag")
		{
			// The two numbers are pixel deltas added to the held pointer.
			UIManager.instance.Drag(control, Number(args[1]), Number(args[2]));
			Frames(1);
		}
		if (command == "tap" || command == "release")
		{
			UIManager.instance.Release(control);
			Frames(1);
		}
		return true;
	}

	// The scene, then each shown control and text with its text or value.
	void Show()
	{
		StringBuilder screen = new StringBuilder("scene " + Engine.LoadedLevel);
		foreach (Component c in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			// The menus move a control 1000 units away to take it off the screen.
			if (!UIManager.IsShown(c) || c.transform.position.magnitude > 500f)
				continue;
			SpriteText text = c as SpriteText;
			UISlider slider = c as UISlider;
			UIProgressBar bar = c as UIProgressBar;
			AutoSpriteControlBase control = c as AutoSpriteControlBase;
			// Captions are skipped because their button's line shows them, and empty texts are
			// skipped. Sliders and bars are checked before plain controls, so they are listed with
			// their value.
			if (text != null && !IsCaption(text) && text.Text.Length > 0)
				screen.Append("\n  text " + c.name + " \"" + text.Text.Replace("\n", "\\n") + "\"");
			else if (slider != null)
				screen.Append("\n  slider " + c.name + " " + slider.Value.ToString("0.00", CultureInfo.InvariantCulture));
			else if (bar != null)
				screen.Append("\n  bar " + c.name + " " + bar.Value.ToString("0.00", CultureInfo.InvariantCulture));
			else if (control != null)
				screen.Append("\n  button " + c.name + (control.Text.Length > 0 ? " \"" + control.Text.Replace("\n", "\\n") + "\"" : string.Empty));
		}
		output(screen.ToString());
	}

	static bool IsCaption(SpriteText text)
	{
		// A text is a caption when its parent's control uses this text as its spriteText.
		Transform parent = text.transform.parent;
		AutoSpriteControlBase owner = parent == null ? null : parent.GetComponent<AutoSpriteControlBase>();
		return owner != null && owner.spriteText == text;
	}

	// Each active object with the tag, or else the one of that name: its position, a scale other than 1, an
	// orthographic camera's size, a scrolled material, its playing clip and the sounds it plays with their volume.
	void World(string tag)
	{
		GameObject[] found = GameObject.FindGameObjectsWithTag(tag);
		// The name is tried only when no active object has the tag; when neither matches, nothing
		// is printed.
		GameObject named = found.Length == 0 ? GameObject.Find(tag) : null;
		if (named != null)
			found = new[] { named };
		foreach (GameObject go in found)
		{
			string state = go.transform.localScale != Vector3.one ? " scale " + go.transform.localScale : string.Empty;
			if (go.camera != null && go.camera.orthographic)
				state += " size " + go.camera.orthographicSize.ToString("0.00", CultureInfo.InvariantCulture);
			if (go.renderer != null && go.renderer.sharedMaterial != null && go.renderer.sharedMaterial.mainTextureOffset != Vector2.zero)
				state += " offset " + go.renderer.sharedMaterial.mainTextureOffset;
			string clip = string.Empty;
			Animation a = go.animation;
			// When several states are enabled, the last one the loop reaches is reported.
			if (a != null)
				foreach (AnimationState s in a)
					if (s.enabled)
						clip = " playing " + s.name;
			state += clip;
			foreach (AudioSource s in go.GetComponents<AudioSource>())
				if (s.isPlaying)
					state += " sound " + s.clip.name + " " + s.volume.ToString("0.00", CultureInfo.InvariantCulture);
			output(tag + " " + go.name + " at " + go.transform.position + state);
		}
	}
}
