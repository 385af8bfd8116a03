// Stand-in for the engine's physics: box colliders, rays cast against them (nearest hit),
// rigidbodies moved each frame by their forces, gravity and drag, and OnCollisionEnter sent once
// when two colliders, one of them with a rigidbody, come to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A box: its centre and size in the object's own space.
	public class Collider : Component
	{
		internal Vector3 m_center = Vector3.zero;
		internal Vector3 m_size = Vector3.one;
		private bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		internal bool Live { get { return m_enabled && !m_destroyed && gameObject.activeInHierarchy; } }

		// The box in world space, as an axis-aligned bounds around its corners.
		internal void WorldBounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = m_center + Vector3.Scale(m_size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 p = transform.TransformPoint(corner);
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}

		// Distance along the ray to the box, or -1 when it misses.
		internal float Intersect(Ray ray)
		{
			Vector3 origin = transform.InverseTransformPoint(ray.m_origin);
			Vector3 direction = transform.InverseTransformPoint(ray.m_origin + ray.m_direction) - origin;
			Vector3 min = m_center - m_size * 0.5f, max = m_center + m_size * 0.5f;
			float near = float.MinValue, far = float.MaxValue;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int axis = 0; axis < 3; axis++)
			{
				if (Math.Abs(d[axis]) < 1e-9f)
				{
					if (o[axis] < lo[axis] || o[axis] > hi[axis]) return -1f;
					continue;
				}
				float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || far < 0f) return -1f;
			float t = Math.Max(near, 0f);
			return (transform.TransformPoint(origin + direction * t) - ray.m_origin).magnitude;
		}
	}

	public sealed class Rigidbody : Component
	{
		internal Vector3 m_velocity = Vector3.zero;
		private Vector3 m_force = Vector3.zero;
		// The engine's inspector setting, for the host: a body that gravity does not pull.
		internal bool useGravity = true;

		public Rigidbody()
		{
			mass = 1f;
		}

		public float mass { get; set; }
		public float drag { get; set; }

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force)
		{
			m_force += force;
		}

		// A copy starts at rest: velocity and pending forces are the original's motion, not its
		// settings, as with the engine's Instantiate.
		internal override Component CloneComponent()
		{
			Rigidbody copy = (Rigidbody)base.CloneComponent();
			copy.m_velocity = Vector3.zero;
			copy.m_force = Vector3.zero;
			return copy;
		}

		internal void Integrate(float deltaTime)
		{
			Vector3 acceleration = m_force / (mass > 0f ? mass : 1f) + (useGravity ? Physics.s_gravity : Vector3.zero);
			m_force = Vector3.zero;
			m_velocity += acceleration * deltaTime;
			m_velocity *= Math.Max(0f, 1f - drag * deltaTime);
			transform.position += m_velocity * deltaTime;
		}
	}

	public class Collision
	{
		private readonly GameObject m_other;

		internal Collision(GameObject other)
		{
			m_other = other;
		}

		public GameObject gameObject { get { return m_other; } }
	}

	public struct RaycastHit
	{
		internal Collider m_collider;
		internal float m_distance;

		public Collider collider { get { return m_collider; } }
		public Transform transform { get { return m_collider == null ? null : m_collider.transform; } }
	}

	public sealed class Physics
	{
		internal static readonly Vector3 s_gravity = new Vector3(0f, -9.81f, 0f);
		private static readonly HashSet<string> s_contacts = new HashSet<string>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			hitInfo.m_distance = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				float d = c.Intersect(ray);
				if (d >= 0f && d <= distance && d < hitInfo.m_distance)
				{
					hitInfo.m_collider = c;
					hitInfo.m_distance = d;
				}
			}
			return hitInfo.m_collider != null;
		}

		private static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.AllObjects())
			{
				Collider c = go.GetComponent<Collider>();
				if (c != null && c.Live) list.Add(c);
			}
			return list;
		}

		// Moves the rigidbodies, then tells both sides of each new contact.
		internal static void Step(float deltaTime)
		{
			foreach (GameObject go in Engine.AllObjects())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null && go.activeInHierarchy) body.Integrate(deltaTime);
			}
			List<Collider> colliders = Colliders();
			HashSet<string> touching = new HashSet<string>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.rigidbody == null && b.rigidbody == null) continue;
					if (!Overlap(a, b)) continue;
					string key = a.GetHashCode() + ":" + b.GetHashCode();
					touching.Add(key);
					if (s_contacts.Contains(key)) continue;
					foreach (Component c in a.gameObject.m_components.ToArray()) Engine.Call(c, "OnCollisionEnter", new Collision(b.gameObject));
					foreach (Component c in b.gameObject.m_components.ToArray()) Engine.Call(c, "OnCollisionEnter", new Collision(a.gameObject));
				}
			}
			s_contacts.Clear();
			s_contacts.UnionWith(touching);
		}

		private static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin, amax, bmin, bmax;
			a.WorldBounds(out amin, out amax);
			b.WorldBounds(out bmin, out bmax);
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}
	}
}
