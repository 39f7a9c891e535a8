// Plain stand-in for the Unity engine: game objects with Unity 3 activation and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool isPrefab;
		Transform myTransform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			myTransform = new Transform();
			myTransform.go = this;
			components.Add(myTransform);
			Engine.Register(this);
		}

		public Transform transform { get { return myTransform; } }

		// Unity 3: each object has its own flag; a parent's flag does not switch its children.
		public bool active
		{
			get { return activeSelf; }
			set { Engine.SetActive(this, value, false); }
		}

		// What the EZ GUI replacement asks: in Unity 3 that is the object's own flag.
		public bool activeInHierarchy { get { return activeSelf; } }

		public void SetActiveRecursively(bool state)
		{
			Engine.SetActive(this, state, true);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return GetComponent(typeof(T)) as T;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					found.Add((T)c);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject g, bool includeInactive, List<T> found) where T : Component
		{
			if (includeInactive || g.activeSelf)
				foreach (Component c in g.components)
					if (c is T && !c.destroyed)
						found.Add((T)c);
			foreach (Transform child in g.transform)
				Collect(child.gameObject, includeInactive, found);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		/// <summary>
		/// A message that no component takes is dropped silently here, whereas Unity's default
		/// option logs an error saying the message has no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			if (!activeSelf)
				return;
			foreach (Component c in components.ToArray())
				if (!c.destroyed)
					Engine.Call(c, methodName, value);
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject g in Engine.SceneObjects(false))
			{
				Transform t = g.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.name == path[i])
				{
					t = t.parent;
					i--;
				}
				if (i < 0 && (!name.StartsWith("/") || t == null))
					return g;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// Any string counts as a tag here, so an undefined tag simply finds nothing. Unity throws
		/// for a tag that is not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in Engine.SceneObjects(false))
				if (g.tag == tag)
					found.Add(g);
			return found.ToArray();
		}
	}
}
