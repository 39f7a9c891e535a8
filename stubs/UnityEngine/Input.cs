// Plain stand-in for the Unity engine: keys, buttons, axes and touches that the host sets between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		A = 97,
		D = 100,
		F = 102,
		S = 115,
		W = 119,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		RightShift = 303,
		LeftShift = 304,
		Pause = 19,
		Menu = 319,
		JoystickButton0 = 330,
		JoystickButton1 = 331,
		JoystickButton2 = 332,
		JoystickButton3 = 333
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>();
		static HashSet<string> pressed = new HashSet<string>();
		static HashSet<string> released = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static List<Touch> touches = new List<Touch>();

		// A key's name as the host, a KeyCode or a key-name string gives it: "LeftShift", "left shift",
		// "joystick button 0" and "JoystickButton0" are one key.
		public static string KeyName(string name)
		{
			string key = name.Replace(" ", string.Empty).ToLowerInvariant();
			switch (key)
			{
				case "up": case "down": case "left": case "right": return key + "arrow";
				case "enter": return "return";
				default: return key;
			}
		}

		public static void SetKey(string name, bool down)
		{
			string key = KeyName(name);
			if (down && held.Add(key))
				pressed.Add(key);
			else if (!down && held.Remove(key))
				released.Add(key);
		}

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}

		public static void SetTouches(params Touch[] current)
		{
			touches.Clear();
			touches.AddRange(current);
		}

		internal static void EndFrame()
		{
			pressed.Clear();
			released.Clear();
		}

		internal static void Reset()
		{
			held.Clear();
			axes.Clear();
			touches.Clear();
			EndFrame();
		}

		public static bool GetKey(KeyCode key) { return held.Contains(KeyName(key.ToString())); }
		/// <summary>
		/// An unknown key name just reads as not held here, while Unity throws for it.
		/// </summary>
		public static bool GetKey(string name) { return held.Contains(KeyName(name)); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(KeyName(key.ToString())); }
		public static bool GetKeyDown(string name) { return pressed.Contains(KeyName(name)); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(KeyName(key.ToString())); }
		public static bool GetKeyUp(string name) { return released.Contains(KeyName(name)); }
		/// <summary>
		/// The name is read as a key here, while Unity looks it up among the Input Manager's
		/// buttons and throws for one that is not set up.
		/// </summary>
		public static bool GetButton(string name) { return held.Contains(KeyName(name)); }

		/// <summary>
		/// This returns the host's value exactly as set, unsmoothed, or 0 for a name never set.
		/// Unity throws for an axis that is not set up in its Input Manager.
		/// </summary>
		public static float GetAxis(string name)
		{
			float value;
			axes.TryGetValue(name, out value);
			return value;
		}

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}

	// The Xperia Play's touch pad: off elsewhere.
	public static class AndroidInput
	{
		static List<Touch> secondary = new List<Touch>();
		public static bool secondaryTouchEnabled;
		public static int secondaryTouchWidth;
		public static int secondaryTouchHeight;

		public static void SetSecondaryTouches(params Touch[] current)
		{
			secondary.Clear();
			secondary.AddRange(current);
		}

		public static int touchCountSecondary { get { return secondary.Count; } }

		public static Touch GetSecondaryTouch(int index)
		{
			return secondary[index];
		}
	}
}
