// Plain stand-in for the Unity engine: time, logging, the application, the screen and the device.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		static float frameDeltaTime;
		internal static bool inFixedStep;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float time;
		public static float unscaledDeltaTime;
		public static int frameCount;

		// Inside a fixed step, deltaTime is the fixed step, as in Unity.
		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; }
		}

		internal static void BeginFrame(float frameTime)
		{
			unscaledDeltaTime = frameTime;
			frameDeltaTime = frameTime * timeScale;
			time += frameDeltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			time = 0f;
			frameCount = 0;
			frameDeltaTime = 0f;
			unscaledDeltaTime = 0f;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Output("Debug: " + message);
		}

		public static void LogWarning(object message)
		{
			Engine.Output("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Engine.Output("Error: " + message);
		}
	}

	public static class Application
	{
		public static string persistentDataPath = ".";

		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name);
		}

		public static void Quit()
		{
			Engine.Output("Quit");
			Engine.QuitRequested = true;
		}
	}

	public static class Screen
	{
		public static int width = 854;
		public static int height = 480;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Android phone";
		public static string operatingSystem = "Android OS 2.3.4 / API-10";
	}

	public static class iPhoneSettings
	{
		public static bool screenCanDarken = true;
	}

	public static class iPhoneUtils
	{
		public static void Vibrate()
		{
			Engine.Output("Vibrate");
		}
	}

	// The Java side of the device: the activity's resources hold a configuration whose fields the game reads.
	public class AndroidJavaObject : System.IDisposable
	{
		// hardKeyboardHidden and navigationHidden: 1 while the gamepad is slid open, 2 while closed.
		public static Dictionary<string, int> configuration = new Dictionary<string, int>();
		internal Dictionary<string, AndroidJavaObject> members = new Dictionary<string, AndroidJavaObject>();

		public T Call<T>(string methodName)
		{
			return (T)(object)members[methodName];
		}

		public T Get<T>(string fieldName)
		{
			int value;
			// An unknown field name gives 0 in this stub, and every object reads the same static
			// table, whereas Unity reads the field on the Java object itself and throws if it does
			// not exist.
			configuration.TryGetValue(fieldName, out value);
			return (T)(object)value;
		}

		/// <summary>
		/// This does nothing here, whereas Unity's Dispose releases the Java reference.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			AndroidJavaObject resources = new AndroidJavaObject();
			resources.members["getConfiguration"] = new AndroidJavaObject();
			AndroidJavaObject activity = new AndroidJavaObject();
			activity.members["getResources"] = resources;
			members["currentActivity"] = activity;
		}

		public T GetStatic<T>(string fieldName)
		{
			return (T)(object)members[fieldName];
		}
	}
}
