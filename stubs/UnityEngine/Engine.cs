// Plain stand-in for the Unity engine: the player loop. Scenes are built by code that the host registers;
// this class wakes, starts and updates their components, runs fixed steps with physics, animation, sound,
// coroutines and OnGUI, and carries out destroys and level loads at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static List<GameObject> objects = new List<GameObject>();
		static List<Component> components = new List<Component>();
		static List<Object> toDestroy = new List<Object>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool building;
		static string levelToLoad;
		static float fixedTimeLeft;

		// Where Debug lines, level loads, quit and vibration are printed.
		public static Action<string> Output = Console.WriteLine;
		public static bool QuitRequested;
		public static string LoadedLevel = string.Empty;

		public static void RegisterScene(string name, Action build)
		{
			builders[name] = build;
		}

		// Forgets every object and the time, input and device state: a fresh player.
		public static void Reset()
		{
			objects.Clear();
			components.Clear();
			toDestroy.Clear();
			levelToLoad = null;
			fixedTimeLeft = 0f;
			QuitRequested = false;
			LoadedLevel = string.Empty;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			GUI.Reset();
		}

		// Builds the named scene (no callbacks while it builds), then wakes its active objects.
		public static void LoadScene(string name)
		{
			Action build;
			if (!builders.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			// A loaded scene brings its own lightmaps; no scene here has baked ones.
			LightmapSettings.lightmaps = new LightmapData[0];
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			LoadedLevel = name;
			Output("Loaded level " + name);
			AwakeAll();
		}

		public static void RequestLoad(string name)
		{
			levelToLoad = name;
		}

		// Marks an object and its children as an asset outside the scene.
		public static void MakePrefab(GameObject root)
		{
			root.isPrefab = true;
			foreach (Transform child in root.transform)
				MakePrefab(child.gameObject);
		}

		public static void RunFrame(float frameTime)
		{
			Time.BeginFrame(frameTime);
			StartAll();
			if (Time.timeScale > 0f)
			{
				fixedTimeLeft += Time.deltaTime;
				// Every owed fixed step runs, however long the frame was. Unity caps the time one
				// frame can add with Time.maximumDeltaTime, and this loop puts no such limit on
				// it.
				while (fixedTimeLeft >= Time.fixedDeltaTime)
				{
					fixedTimeLeft -= Time.fixedDeltaTime;
					Time.inFixedStep = true;
					// A behaviour that became active during the frame starts before its first fixed step too.
					foreach (MonoBehaviour b in Behaviours())
					{
						StartOne(b);
						Call(b, "FixedUpdate", null);
					}
					Physics.Step(Time.fixedDeltaTime);
					Time.inFixedStep = false;
				}
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				StartOne(b);
				Call(b, "Update", null);
			}
			// No LateUpdate message is sent in this loop after Update, unlike Unity's player loop,
			// which calls LateUpdate on every enabled behaviour each frame.
			foreach (Component c in SceneComponents(false))
			{
				Animation a = c as Animation;
				if (a != null)
					a.Advance(Time.deltaTime);
				AudioSource s = c as AudioSource;
				if (s != null)
					s.Advance(Time.unscaledDeltaTime);
			}
			foreach (MonoBehaviour b in Behaviours())
				foreach (Coroutine co in b.coroutines.ToArray())
				{
					co.Step(Time.deltaTime);
					if (co.done)
						b.coroutines.Remove(co);
				}
			// OnGUI runs once per frame here, with no separate layout, repaint or input events.
			// Unity calls it several times per frame, once for each GUI event.
			foreach (MonoBehaviour b in Behaviours())
				Call(b, "OnGUI", null);
			GUI.EndFrame();
			EndFrame();
			Input.EndFrame();
		}

		static void EndFrame()
		{
			while (toDestroy.Count > 0)
			{
				Object[] list = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in list)
					DestroyNow(o);
			}
			if (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				foreach (GameObject g in objects.ToArray())
					if (!g.destroyed && !g.isPrefab)
						DestroyNow(g);
				objects.RemoveAll(g => g.destroyed || g.isPrefab);
				components.RemoveAll(c => c.destroyed || c.go.isPrefab);
				Physics.Reset();
				LoadScene(name);
			}
		}

		internal static void Register(GameObject g)
		{
			objects.Add(g);
			components.Add(g.transform);
		}

		internal static void Added(Component c)
		{
			components.Add(c);
			if (!building && !c.go.isPrefab && c.go.activeSelf)
				AwakeOne(c);
		}

		internal static IEnumerable<GameObject> SceneObjects(bool includeInactive)
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && !g.isPrefab && (includeInactive || g.activeSelf))
					yield return g;
		}

		internal static IEnumerable<Component> SceneComponents(bool includeInactive)
		{
			foreach (Component c in components.ToArray())
				if (!c.destroyed && !c.go.destroyed && !c.go.isPrefab && (includeInactive || c.go.activeSelf))
					yield return c;
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (Component c in SceneComponents(false))
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.enabled && b.go.activeSelf && !b.destroyed)
					yield return b;
			}
		}

		internal static Object[] FindOfType(Type type, bool includeInactive)
		{
			List<Object> found = new List<Object>();
			if (type == typeof(GameObject))
				found.AddRange(SceneObjects(includeInactive));
			else
				foreach (Component c in SceneComponents(includeInactive))
					if (type.IsInstanceOfType(c))
						found.Add(c);
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}

		static void AwakeAll()
		{
			foreach (Component c in SceneComponents(false))
				AwakeOne(c);
		}

		static void AwakeOne(Component c)
		{
			if (c.awakened || c.destroyed || building || c.go.isPrefab || !c.go.activeSelf)
				return;
			c.awakened = true;
			Call(c, "Awake", null);
		}

		static void StartAll()
		{
			foreach (MonoBehaviour b in Behaviours())
				StartOne(b);
		}

		static void StartOne(MonoBehaviour b)
		{
			if (b.started || !b.awakened || !b.enabled || !b.go.activeSelf || b.destroyed)
				return;
			b.started = true;
			object result = Call(b, "Start", null);
			if (result is IEnumerator)
				b.StartCoroutine((IEnumerator)result);
		}

		// Only an object that goes from inactive to active wakes here; an active one wakes with its scene.
		internal static void SetActive(GameObject g, bool state, bool recursive)
		{
			// SetActive sends only Awake. No OnEnable or OnDisable message goes out when the flag
			// changes, whereas Unity sends them to the object's behaviours.
			bool wasActive = g.activeSelf;
			g.activeSelf = state;
			if (!state)
				foreach (Component c in g.components)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null)
						b.StopAllCoroutines();
				}
			if (recursive)
				foreach (Transform child in g.transform)
					SetActive(child.gameObject, state, true);
			if (state && !wasActive && !building && !g.isPrefab)
				foreach (Component c in g.components.ToArray())
					AwakeOne(c);
		}

		// Calls an instance message by name, public or private, as the engine does; returns its result.
		internal static object Call(Component c, string name, object argument)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null)
				return null;
			ParameterInfo[] parameters = m.GetParameters();
			try
			{
				return m.Invoke(c, parameters.Length == 0 ? null : new object[] { argument });
			}
			catch (TargetInvocationException e)
			{
				Output("Exception: " + e.InnerException);
				return null;
			}
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
					{
						found = m;
						break;
					}
			methods[key] = found;
			return found;
		}

		internal static void Destroy(Object o)
		{
			if ((object)o != null && !toDestroy.Contains(o))
				toDestroy.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed)
				return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null)
			{
				foreach (Transform child in g.transform)
					DestroyNow(child.gameObject);
				foreach (Component part in g.components.ToArray())
					DestroyComponent(part);
				g.destroyed = true;
				g.transform.SetParentKeepLocal(null);
				objects.Remove(g);
			}
			else if (c != null)
			{
				DestroyComponent(c);
				c.go.components.Remove(c);
			}
			else
				o.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.awakened)
				Call(c, "OnDestroy", null);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
				b.StopAllCoroutines();
			c.destroyed = true;
			components.Remove(c);
		}

		// Unity-style copy: new components get only their serialized fields; references into the copied
		// hierarchy point at the copies.
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CloneObjects(source, null, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue)
			{
				copy.transform.localPosition = position.Value;
				copy.transform.localRotation = rotation.Value;
			}
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component)
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Value is Component)
					((Component)pair.Value).OnCloned();
			if (!building)
				foreach (KeyValuePair<object, object> pair in map)
					if (pair.Value is Component)
						AwakeOne((Component)pair.Value);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			copy.transform.SetParentKeepLocal(parent);
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component made = (Component)Activator.CreateInstance(c.GetType(), true);
				made.go = copy;
				copy.components.Add(made);
				components.Add(made);
				map[c] = made;
			}
			foreach (Transform child in source.transform)
				CloneObjects(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
			Behaviour b = from as Behaviour;
			if (b != null)
				((Behaviour)to).enabled = b.enabled;
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "parentTransform" || f.Name == "children")
						continue;
					if (engineType)
						f.SetValue(to, CopyEngineValue(f.GetValue(from), map));
					else if (Serialized(f))
						f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
				}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType);
		}

		static bool SerializableType(Type type)
		{
			if (type.IsArray)
				return type.GetArrayRank() == 1 && SerializableType(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return SerializableType(type.GetGenericArguments()[0]);
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			if (type.Assembly == typeof(Engine).Assembly && type.IsValueType)
				return true;
			return type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type);
		}

		static object CopyValue(object value, Type type, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), type.GetElementType(), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				Type item = type.GetGenericArguments()[0];
				foreach (object o in list)
					copy.Add(CopyValue(o, item, map));
				return copy;
			}
			if (type.IsPrimitive || type.IsEnum || value is string || type.Assembly == typeof(Engine).Assembly)
				return value;
			object made = Activator.CreateInstance(type, true);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f))
						f.SetValue(made, CopyValue(f.GetValue(value), f.FieldType, map));
			return made;
		}

		// Engine components keep all their state; lists are copied so the copies don't share them.
		static object CopyEngineValue(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value is Object && map.TryGetValue(value, out mapped))
				return mapped;
			Array array = value as Array;
			if (array != null)
				return array.Clone();
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object o in list)
					copy.Add(o);
				return copy;
			}
			return value;
		}
	}
}
