// Stands in for Unity's physics, plainly: rigidbodies integrated each fixed step, resting on
// static colliders, contact messages from overlapping axis-aligned bounds, raycasts and sphere
// overlaps against those bounds. No other collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Simulate first takes the bounds of every enabled collider that is neither a trigger nor
	/// under a body, and moves each live body against them. It then recomputes all bounds, padded
	/// by 0.01, and sorts them by min x. Overlapping pairs that have a body on at least one side
	/// and do not share one body are compared with the last step's set, which gives the enter and
	/// exit messages. Each message goes to the collider's object and, if that object is not the
	/// body's own, to the body's object.
	/// </summary>
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// In this stub angularVelocity, angularDrag and the rotation freeze flags are stored but
		/// never applied, and a body never turns; Unity rotates a body by its angular velocity each
		/// step.
		/// </summary>
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Force) velocity += force * (Time.fixedDeltaTime / mass);
			else if (mode == ForceMode.Acceleration) velocity += force * Time.fixedDeltaTime;
			else if (mode == ForceMode.Impulse) velocity += force / mass;
			else velocity += force;
		}
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 d = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
			float dist = d.magnitude;
			if (explosionRadius > 0 && dist > explosionRadius) return;
			float falloff = explosionRadius > 0 ? 1f - dist / explosionRadius : 1f;
			AddForce((dist < 0.0001f ? Vector3.up : d / dist) * explosionForce * falloff);
		}

		internal void Integrate(float dt, List<KeyValuePair<Collider, Bounds>> statics)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			velocity = velocity * Math.Max(0f, 1f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			Vector3 next = transform.position + velocity * dt;
			Collider own = GetComponent<Collider>();
			// Resting: a body moving down onto a static top stops there; one up to 0.25 inside a top (a
			// static collider moved up into it, e.g. a lift) is pushed back onto it.
			if (velocity.y <= 0 && own != null && own.enabled && !own.isTrigger)
			{
				Bounds b = own.bounds;
				float bottom = b.min.y, nextBottom = bottom + velocity.y * dt;
				foreach (var pair in statics)
				{
					if (pair.Key.gameObject == gameObject) continue;
					Bounds s = pair.Value;
					if (b.max.x <= s.min.x || b.min.x >= s.max.x || b.max.z <= s.min.z || b.min.z >= s.max.z) continue;
					float top = s.max.y;
					if (bottom >= top - 0.25f && nextBottom < top)
					{
						next.y = transform.position.y + (top - bottom);
						velocity.y = 0;
						nextBottom = top;
					}
				}
			}
			transform.position = next;
		}
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		public Bounds bounds
		{
			get
			{
				Vector3 c = LocalCenter, e = LocalSize * 0.5f, position = transform.position, scale = transform.lossyScale;
				Quaternion rotation = transform.rotation;
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = position + rotation * Vector3.Scale(scale, c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
		/// <summary>
		/// This stub tests the ray only against the collider's world-aligned bounds; Unity tests
		/// the collider's real shape, such as a sphere or a rotated box.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float d;
			if (!bounds.IntersectRay(ray, out d) || d < 0 || d > distance) return false;
			hitInfo = Physics.Hit(this, ray, d);
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize
		{
			get
			{
				float h = Math.Max(height, radius * 2), d = radius * 2;
				return new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
			}
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		/// <summary>
		/// relativeVelocity is never filled in and stays zero here; Unity sets it to the relative
		/// speed of the two bodies at contact.
		/// </summary>
		public Vector3 relativeVelocity;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~4;
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Reset() { touching.Clear(); }

		internal static List<Collider> Colliders()
		{
			return Engine.objects.Where(g => g.live).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
		}

		internal static void Simulate(float dt)
		{
			List<Collider> all = Colliders();
			var statics = all.Where(c => !c.isTrigger && c.attachedRigidbody == null).Select(c => new KeyValuePair<Collider, Bounds>(c, c.bounds)).ToList();
			foreach (Rigidbody body in Engine.objects.Where(g => g.live).SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
				if (!body.destroyed) body.Integrate(dt, statics);
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
			Bounds[] bounds = all.Select(c => c.bounds).ToArray();
			// Sweep along x: only colliders whose x ranges overlap are paired.
			int[] order = Enumerable.Range(0, all.Count).OrderBy(i => bounds[i].min.x).ToArray();
			for (int a = 0; a < order.Length; a++)
			{
				int i = order[a];
				Bounds ba = bounds[i];
				ba.extents += Vector3.one * 0.01f;
				for (int b = a + 1; b < order.Length && bounds[order[b]].min.x <= ba.max.x; b++)
				{
					int j = order[b];
					if ((bodies[i] == null && bodies[j] == null) || ReferenceEquals(bodies[i], bodies[j]) || !ba.Intersects(bounds[j])) continue;
					now.Add(i < j ? new KeyValuePair<Collider, Collider>(all[i], all[j]) : new KeyValuePair<Collider, Collider>(all[j], all[i]));
				}
			}
			foreach (var pair in now)
				if (!touching.Contains(pair)) Contact(pair.Key, pair.Value, true);
			foreach (var pair in touching)
				if (!now.Contains(pair) && pair.Key && pair.Value) Contact(pair.Key, pair.Value, false);
			touching = now;
		}

		static void Contact(Collider a, Collider b, bool enter)
		{
			// Triggers get only OnTriggerEnter in this stub, and collisions get only Enter and
			// Exit; Unity also sends OnTriggerExit, OnTriggerStay and OnCollisionStay.
			if (a.isTrigger || b.isTrigger)
			{
				if (!enter) return;
				Send(a, "OnTriggerEnter", b);
				Send(b, "OnTriggerEnter", a);
				return;
			}
			string message = enter ? "OnCollisionEnter" : "OnCollisionExit";
			Send(a, message, new Collision { gameObject = b.gameObject, collider = b });
			Send(b, message, new Collision { gameObject = a.gameObject, collider = a });
		}

		static void Send(Collider to, string message, object arg)
		{
			if (!to || !to.gameObject.live) return;
			to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		internal static RaycastHit Hit(Collider c, Ray ray, float d)
		{
			Bounds b = c.bounds;
			Vector3 p = ray.GetPoint(d), n = Vector3.up, q = p - b.center;
			float best = float.MaxValue;
			for (int axis = 0; axis < 3; axis++)
			{
				float v = axis == 0 ? q.x : axis == 1 ? q.y : q.z, e = axis == 0 ? b.extents.x : axis == 1 ? b.extents.y : b.extents.z;
				float gap = Math.Abs(e - Math.Abs(v));
				if (gap < best)
				{
					best = gap;
					float s = v < 0 ? -1 : 1;
					n = axis == 0 ? new Vector3(s, 0, 0) : axis == 1 ? new Vector3(0, s, 0) : new Vector3(0, 0, s);
				}
			}
			return new RaycastHit { point = p, normal = n, distance = d, collider = c };
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Raycast(origin, direction, out h, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Ray ray = new Ray(origin, direction);
			float best = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				float d;
				// A ray starting inside a collider skips it (one starting on its surface, within a hair, hits it).
				if (((1 << c.gameObject.layer) & layerMask) == 0 || !c.bounds.IntersectRay(ray, out d) || d < -0.001f || d > distance || d >= best) continue;
				best = d;
				hitInfo = Hit(c, ray, d);
			}
			return best < float.MaxValue;
		}

		/// <summary>
		/// This overlaps the sphere with each collider's world-aligned bounds, not its real shape,
		/// so a box corner may count as touching when in Unity it does not.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().Where(c =>
			{
				Bounds b = c.bounds;
				Vector3 min = b.min, max = b.max;
				Vector3 closest = new Vector3(Math.Max(min.x, Math.Min(position.x, max.x)), Math.Max(min.y, Math.Min(position.y, max.y)), Math.Max(min.z, Math.Min(position.z, max.z)));
				return (closest - position).magnitude <= radius;
			}).ToArray();
		}
	}
}
