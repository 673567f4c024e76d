// Stand-in for the Unity engine's physics: box colliders, rigidbodies moved by their velocity,
// enter messages when two boxes start to overlap, and raycasts. Written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }
	public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 h = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			Quaternion r = transform.rotation;
			// The rotated box is widened to an axis-aligned box that encloses it, so tilted boxes
			// can overlap here where Unity's oriented test finds no contact.
			Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
			Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
				Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			min = c - e;
			max = c + e;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;
		/// <summary>
		/// Drag is never applied and there is no gravity, unlike Unity, where drag slows the body
		/// and gravity is on by default.
		/// </summary>
		public float drag;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Impulse ? force : force * EngineHost.FrameTime; }
		public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += mode == ForceMode.Impulse ? torque : torque * EngineHost.FrameTime; }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		static bool[,] ignored = new bool[32, 32];
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}

		internal static void Clear()
		{
			ignored = new bool[32, 32];
			touching.Clear();
		}

		static List<Collider> Colliders()
		{
			return EngineHost.colliders.FindAll(c => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy);
		}

		/// <summary>Moves every rigidbody by its velocity in small sub-steps, so that no fast box passes through another unseen.</summary>
		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			float fastest = 0;
			foreach (GameObject go in EngineHost.objects)
			{
				Rigidbody rb = go.activeInHierarchy ? go.rigidbody : null;
				if (rb == null) continue;
				bodies.Add(rb);
				fastest = Math.Max(fastest, rb.velocity.magnitude * dt);
			}
			int steps = Math.Min(20, Math.Max(1, (int)Math.Ceiling(fastest)));
			for (int s = 0; s < steps; s++)
			{
				foreach (Rigidbody rb in bodies)
				{
					if (rb.destroyed) continue;
					// Bodies pass through one another, because the only response to overlap is a
					// message, unlike Unity, which pushes solid colliders apart.
					rb.transform.position += rb.velocity * (dt / steps);
					float turn = rb.angularVelocity.magnitude * (dt / steps) * 57.29578f;
					if (turn > 0) rb.transform.rotation = Quaternion.AngleAxis(turn, rb.angularVelocity) * rb.transform.rotation;
				}
				Contacts();
			}
		}

		static void Contacts()
		{
			List<Collider> all = Colliders();
			int n = all.Count;
			Vector3[] min = new Vector3[n], max = new Vector3[n];
			for (int i = 0; i < n; i++) all[i].Bounds(out min[i], out max[i]);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < n; i++)
			{
				if (all[i].rigidbody == null) continue;
				for (int j = 0; j < n; j++)
				{
					Collider a = all[i], b = all[j];
					if (i == j || (j < i && b.rigidbody != null) || a.gameObject == b.gameObject) continue;
					if (ignored[a.gameObject.layer, b.gameObject.layer]) continue;
					if (min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y || min[i].z > max[j].z || min[j].z > max[i].z) continue;
					var pair = (a, b);
					now.Add(pair);
					if (!touching.Contains(pair)) entered.Add(pair);
				}
			}
			touching = now;
			// Only enter messages are sent, unlike Unity, which also sends Stay and Exit messages.
			foreach (var (a, b) in entered)
			{
				if (a.isTrigger || b.isTrigger)
				{
					a.gameObject.SendMessageQuiet("OnTriggerEnter", b);
					b.gameObject.SendMessageQuiet("OnTriggerEnter", a);
				}
				else
				{
					a.gameObject.SendMessageQuiet("OnCollisionEnter", new Collision { collider = b });
					b.gameObject.SendMessageQuiet("OnCollisionEnter", new Collision { collider = a });
				}
			}
		}

		/// <summary>The nearest enabled collider that the ray meets within the distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float best = distance;
			foreach (Collider c in Colliders())
			{
				Vector3 min, max;
				c.Bounds(out min, out max);
				// With near starting at 0, a collider that contains the ray's origin counts as
				// hit, unlike Unity, which ignores colliders that the ray starts inside.
				float near = 0, far = best;
				if (!Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref near, ref far)
					|| !Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref near, ref far)
					|| !Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref near, ref far)) continue;
				best = near;
				hit = new RaycastHit { collider = c };
			}
			return hit.collider != null;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}
}
