// Plain stand-in for the Unity engine: colliders with world bounds, raycasts, rigidbodies that move by their
// velocity, and trigger messages. There is no other collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center = Vector3.zero;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		// World-space box around the collider; the subclasses give its local size.
		public Bounds bounds
		{
			get
			{
				Vector3 half = Vector3.Scale(transform.lossyScale, LocalExtents());
				Quaternion r = transform.rotation;
				Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
				Vector3 extents = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
					Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
				return new Bounds(transform.TransformPoint(center), extents * 2f);
			}
		}

		internal virtual Vector3 LocalExtents()
		{
			return Vector3.one * 0.5f;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalExtents() { return size * 0.5f; }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override Vector3 LocalExtents() { return Vector3.one * radius; }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override Vector3 LocalExtents()
		{
			float half = Mathf.Max(height * 0.5f, radius);
			return new Vector3(direction == 0 ? half : radius, direction == 1 ? half : radius, direction == 2 ? half : radius);
		}
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;

		internal override Vector3 LocalExtents()
		{
			return new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius);
		}

		/// <summary>
		/// Moves by the whole motion with no collision or sliding and always returns None, unlike
		/// Unity's controller, which stops and slides along colliders and sets the flags for the
		/// sides it touched.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			return CollisionFlags.None;
		}
	}

	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class Rigidbody : Component
	{
		internal bool sleeping;
		public Vector3 velocity = Vector3.zero;
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;
		public bool freezeRotation;

		public void Sleep()
		{
			sleeping = true;
			velocity = Vector3.zero;
		}

		public void WakeUp()
		{
			sleeping = false;
		}
	}

	/// <summary>
	/// Holds no data in this stub, unlike Unity's, which carries contact points and relative
	/// velocity.
	/// </summary>
	public class Collision
	{
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			ignored.Clear();
			touching.Clear();
		}

		public static void IgnoreCollision(Collider a, Collider b)
		{
			IgnoreCollision(a, b, true);
		}

		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (ignore)
			{
				ignored.Add((a, b));
				ignored.Add((b, a));
			}
			else
			{
				ignored.Remove((a, b));
				ignored.Remove((b, a));
			}
		}

		static List<Collider> Live()
		{
			List<Collider> found = new List<Collider>();
			foreach (Component c in Engine.SceneComponents(false))
			{
				Collider col = c as Collider;
				if (col != null && col.enabled)
					found.Add(col);
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
		}

		// Every enabled collider of an active object on a layer of the mask, nearest first; a collider that
		// the ray starts inside is skipped.
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (ray.direction.sqrMagnitude == 0f)
				return hits.ToArray();
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Bounds b = c.bounds;
				float d;
				// Tests the ray against the world box around each collider, so spheres and
				// capsules are hit at their box's faces, where Unity tests the real shape.
				if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > distance)
					continue;
				RaycastHit hit = new RaycastHit();
				hit.collider = c;
				hit.distance = d;
				hit.point = ray.GetPoint(d);
				// The normal is the reversed ray direction, not the surface normal Unity reports.
				hit.normal = -ray.direction;
				hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			return RaycastAll(ray, distance, DefaultRaycastLayers);
		}

		// Moves the rigidbodies, then sends trigger messages for the pairs that overlap.
		internal static void Step(float dt)
		{
			foreach (Component c in Engine.SceneComponents(false))
			{
				Rigidbody body = c as Rigidbody;
				if (body == null || body.isKinematic || body.sleeping)
					continue;
				if (body.useGravity)
					body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
			}
			List<Collider> live = Live();
			// Each collider's body, bounds and whether it moves, worked out once a step rather than once a pair.
			Rigidbody[] bodies = new Rigidbody[live.Count];
			Bounds[] boxes = new Bounds[live.Count];
			for (int i = 0; i < live.Count; i++)
			{
				bodies[i] = live[i].attachedRigidbody;
				boxes[i] = live[i].bounds;
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					bool moves = a is CharacterController || bodies[i] != null || b is CharacterController || bodies[j] != null;
					if (!a.isTrigger && !b.isTrigger || !moves || ignored.Contains((a, b)))
						continue;
					if (bodies[i] != null && bodies[i] == bodies[j])
						continue;
					// Overlap is likewise judged on world boxes rather than on the colliders' true
					// shapes.
					if (boxes[i].Intersects(boxes[j]))
						now.Add((a, b));
				}
			foreach ((Collider, Collider) pair in now)
				Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach ((Collider, Collider) pair in touching)
				if (!now.Contains(pair) && pair.Item1 && pair.Item2 && pair.Item1.gameObject.active && pair.Item2.gameObject.active)
					Send(pair, "OnTriggerExit");
			touching = now;
		}

		static void Send((Collider, Collider) pair, string message)
		{
			Tell(pair.Item1, pair.Item2, message);
			Tell(pair.Item2, pair.Item1, message);
		}

		static void Tell(Collider self, Collider other, string message)
		{
			if (!self)
				return;
			self.gameObject.SendMessage(message, other);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
				body.gameObject.SendMessage(message, other);
		}
	}
}
