// Plain stand-in for the Unity engine: renderers, materials, textures, meshes, particle emitters, cameras,
// lightmaps and the immediate-mode GUI. Plain state: nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
		}
	}

	public class Renderer : Component
	{
		bool ownMaterial;
		public bool enabled = true;
		public Material sharedMaterial;

		// The object's own copy of its material, made on first use.
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial != null)
				{
					sharedMaterial = new Material(sharedMaterial);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownMaterial = true;
			}
		}

		internal override void OnCloned()
		{
			ownMaterial = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		public Vector2[] uv = new Vector2[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	// Counts what it emits; no particles are simulated.
	public class ParticleEmitter : Component
	{
		public bool emit;
		public int emitted;

		public void Emit()
		{
			emitted++;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;

		float Aspect { get { return (float)Screen.width / Screen.height; } }

		// Half the view's height at one unit in front of a perspective camera, or in units when orthographic.
		float HalfHeight(float depth)
		{
			return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformDirection(position - transform.position);
			float half = HalfHeight(local.z);
			if (half == 0f)
				return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, local.z);
			return new Vector3(Screen.width * 0.5f * (1f + local.x / (half * Aspect)), Screen.height * 0.5f * (1f + local.y / half), local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float half = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x / (Screen.width * 0.5f) - 1f) * half * Aspect, (position.y / (Screen.height * 0.5f) - 1f) * half, position.z);
			return transform.position + transform.TransformDirection(local);
		}
	}

	// A screen-space picture: its rectangle is its pixel inset moved by its position in screen fractions.
	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Texture texture;
		public Color color = Color.grey;

		public bool HitTest(Vector3 screenPosition)
		{
			Rect r = pixelInset;
			r.x += transform.position.x * Screen.width;
			r.y += transform.position.y * Screen.height;
			return r.Contains(screenPosition);
		}
	}

	public class GUISkin : Object
	{
	}

	public static class GUI
	{
		static bool clicked;
		static Vector2 click;
		public static GUISkin skin;
		public static bool enabled = true;

		// A mouse click at (x, y), GUI coordinates (top left is 0, 0), for the next OnGUI.
		public static void Click(float x, float y)
		{
			click = new Vector2(x, y);
			clicked = true;
		}

		internal static void EndFrame()
		{
			clicked = false;
		}

		internal static void Reset()
		{
			clicked = false;
			enabled = true;
		}

		public static bool Button(Rect position, Texture image)
		{
			return clicked && position.Contains(click);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}

	public class LightmapData
	{
		public Texture2D lightmapFar;
		public Texture2D lightmapNear;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	// No resources are shipped with the game, so nothing is found.
	public static class Resources
	{
		public static Object Load(string path)
		{
			return null;
		}
	}
}
