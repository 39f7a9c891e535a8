// The host's helper for building scenes in code: objects, components and the values an inspector would hold.
using System;
using UnityEngine;

static class Make
{
	/// <summary>
	/// Creates an object named name; with a parent it is reparented and its local position and
	/// rotation are zeroed, so it sits at the parent's origin. With a null parent it stays at the
	/// scene root.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
		}
		return go;
	}

	public static GameObject Obj(string name, GameObject parent, Vector3 position)
	{
		// The position is set after reparenting, so it is relative to the parent; with no parent
		// it is the world position.
		GameObject go = Obj(name, parent);
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// The component is added first and then set runs on it, so set can fill the values an
	/// inspector would hold. A null set leaves the component's defaults.
	/// </summary>
	public static T Add<T>(GameObject go, Action<T> set) where T : Component
	{
		T c = go.AddComponent<T>();
		if (set != null)
			set(c);
		return c;
	}

	/// <summary>
	/// Each component gets an object of its own under parent, named name.
	/// </summary>
	public static T Comp<T>(string name, GameObject parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static SpriteText Text(string name, GameObject parent, string text)
	{
		SpriteText t = Comp<SpriteText>(name, parent);
		t.Text = text;
		return t;
	}

	// A button; with a caption it gets a text child, as EZ GUI buttons carry one.
	public static T Button<T>(string name, GameObject parent, string caption) where T : AutoSpriteControlBase
	{
		// The caption becomes a SpriteText child named "Text". The control's Text then reads and
		// writes that child, because spriteText searches again while it is null.
		T b = Comp<T>(name, parent);
		if (caption != null)
			Text("Text", b.gameObject, caption);
		return b;
	}

	public static UIButton Button(string name, GameObject parent, string caption)
	{
		return Button<UIButton>(name, parent, caption);
	}

	/// <summary>
	/// For example, count 3 gives Placement0, Placement1 and Placement2 under parent; count 0 gives
	/// an empty array.
	/// </summary>
	public static GameObject[] Containers(GameObject parent, int count)
	{
		GameObject[] list = new GameObject[count];
		for (int i = 0; i < count; i++)
			list[i] = Obj("Placement" + i, parent);
		return list;
	}

	public static AudioSource Sound(GameObject go, string clip, float length)
	{
		AudioSource s = go.AddComponent<AudioSource>();
		s.clip = new AudioClip(clip, length);
		return s;
	}

	/// <summary>
	/// The arguments come in triples of name, length and wrap mode, such as "Idle", 1,
	/// WrapMode.Loop, so their count must be a multiple of three. Convert.ToSingle lets the length
	/// be an int or a float.
	/// </summary>
	public static Animation Clips(GameObject go, params object[] nameLengthModes)
	{
		Animation a = go.AddComponent<Animation>();
		for (int i = 0; i < nameLengthModes.Length; i += 3)
		{
			string name = (string)nameLengthModes[i];
			a.AddClip(new AnimationClip(name, Convert.ToSingle(nameLengthModes[i + 1]), (WrapMode)nameLengthModes[i + 2]), name);
		}
		return a;
	}

	public static Camera Camera(string name, GameObject parent, bool orthographic)
	{
		Camera camera = Comp<Camera>(name, parent);
		camera.orthographic = orthographic;
		return camera;
	}

	/// <summary>
	/// Returns the same root, so the call can wrap a Make expression.
	/// </summary>
	public static GameObject Prefab(GameObject root)
	{
		Engine.MakePrefab(root);
		return root;
	}
}
