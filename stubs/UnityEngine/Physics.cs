// Stand-in for the Unity engine's physics: rigidbodies under gravity and forces, a moving sphere bouncing off boxes and spheres, triggers and ray casts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class PhysicMaterial : Object
	{
		public float bounciness;
		public float dynamicFriction = 0.6f;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f;
		public bool isKinematic;
		internal Vector3 m_force;

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: m_force += f; break;
				case ForceMode.Acceleration: m_force += f * mass; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				case ForceMode.VelocityChange: velocity += f; break;
			}
		}

		/// <summary>Torque only spins the body (a unit inertia), which the ball's flight does not depend on.</summary>
		public void AddTorque(float x, float y, float z, ForceMode mode) { AddTorque(new Vector3(x, y, z), mode); }
		public void AddTorque(Vector3 t, ForceMode mode)
		{
			if (isKinematic) return;
			angularVelocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? t / (mode == ForceMode.Impulse ? mass : 1f) : t * Time.fixedDeltaTime / mass;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		PhysicMaterial m_material;
		public PhysicMaterial material { get { if (m_material == null) m_material = new PhysicMaterial(); return m_material; } set { m_material = value; } }
		public Rigidbody attachedRigidbody { get { return gameObject.rigidbody; } }

		/// <summary>The closest point of the collider to a world point (the point itself when inside), and whether it is inside.</summary>
		internal abstract Vector3 ClosestPoint(Vector3 p, out bool inside, out Vector3 outward);
		internal abstract bool RaycastLocal(Ray ray, out float distance, out Vector3 normal);
		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 ClosestPoint(Vector3 p, out bool inside, out Vector3 outward)
		{
			Vector3 local = transform.InverseTransformPoint(p) - center;
			Vector3 half = size * 0.5f;
			inside = true;
			Vector3 q = local;
			for (int i = 0; i < 3; i++)
			{
				if (q[i] < -half[i]) { q[i] = -half[i]; inside = false; }
				else if (q[i] > half[i]) { q[i] = half[i]; inside = false; }
			}
			outward = Vector3.zero;
			if (inside)
			{
				// Out through the nearest face, measured in world units.
				Vector3 scale = transform.lossyScale;
				int k = 0;
				for (int i = 1; i < 3; i++)
					if ((half[i] - Math.Abs(local[i])) * Math.Abs(scale[i]) < (half[k] - Math.Abs(local[k])) * Math.Abs(scale[k])) k = i;
				Vector3 axis = Vector3.zero;
				axis[k] = local[k] >= 0 ? 1 : -1;
				outward = transform.TransformDirection(axis).normalized;
				Vector3 onFace = local;
				onFace[k] = half[k] * axis[k];
				return transform.TransformPoint(onFace + center);
			}
			return transform.TransformPoint(q + center);
		}

		internal override bool RaycastLocal(Ray ray, out float distance, out Vector3 normal)
		{
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint(ray.origin) - center;
			Vector3 d = toLocal.MultiplyVector(ray.direction);
			Vector3 half = size * 0.5f;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			int axis = 0;
			float sign = -1;
			distance = 0;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < -half[i] || o[i] > half[i]) return false;
					continue;
				}
				float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
				float s = -1;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1; }
				if (t1 > tMin) { tMin = t1; axis = i; sign = s; }
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			if (tMax < 0) return false;
			float tHit = tMin >= 0 ? tMin : 0;
			Vector3 localHit = o + d * tHit + center;
			Vector3 n = Vector3.zero;
			n[axis] = sign;
			normal = transform.TransformDirection(n).normalized;
			distance = (transform.TransformPoint(localHit) - ray.origin).magnitude;
			return true;
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					Vector3 w = transform.TransformPoint(corner);
					for (int a = 0; a < 3; a++) { min[a] = Math.Min(min[a], w[a]); max[a] = Math.Max(max[a], w[a]); }
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}

		internal override Vector3 ClosestPoint(Vector3 p, out bool inside, out Vector3 outward)
		{
			Vector3 c = WorldCenter, d = p - c;
			float r = WorldRadius, m = d.magnitude;
			inside = m < r;
			outward = m > 1e-6f ? d / m : Vector3.up;
			return c + outward * r;
		}

		internal override bool RaycastLocal(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 c = WorldCenter, oc = ray.origin - c;
			float r = WorldRadius;
			float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
			float disc = b * b - q;
			distance = 0;
			normal = Vector3.zero;
			if (disc < 0) return false;
			float t = -b - (float)Math.Sqrt(disc);
			if (t < 0) t = -b + (float)Math.Sqrt(disc);
			if (t < 0) return false;
			distance = t;
			normal = (ray.GetPoint(t) - c).normalized;
			return true;
		}

		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(r, r, r) * 2); } }
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		/// <summary>Layer 2 ("Ignore Raycast") is left out by default.</summary>
		public const int DefaultRaycastLayers = ~(1 << 2);

		static HashSet<(Collider, Collider)> s_triggerPairs = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> s_contactPairs = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			s_triggerPairs.Clear();
			s_contactPairs.Clear();
		}

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in PlayerLoop.s_objects)
				if (go.active)
					foreach (Collider c in go.GetComponents<Collider>())
						if (c.enabled) list.Add(c);
			return list;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers); }

		/// <summary>The nearest collider the ray meets within the distance, triggers included, among the layers in the mask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				Vector3 n;
				if (c.RaycastLocal(ray, out d, out n) && d <= maxDistance && (!found || d < hit.distance))
				{
					found = true;
					hit.distance = d;
					hit.point = ray.GetPoint(d);
					hit.normal = n;
					hit.collider = c;
				}
			}
			return found;
		}

		/// <summary>One fixed step: bodies move under gravity and forces, a sphere body bounces off solid colliders (by the average of the two bouncinesses), then triggers report.</summary>
		internal static void Step(float dt)
		{
			List<Collider> colliders = LiveColliders();
			HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
			foreach (Collider own in colliders.ToArray())
			{
				Rigidbody body = own.attachedRigidbody;
				if (body == null || body.isKinematic || own.isTrigger) continue;
				body.velocity += (gravity + body.m_force / body.mass) * dt;
				body.m_force = Vector3.zero;
				SphereCollider sphere = own as SphereCollider;
				float radius = sphere != null ? sphere.WorldRadius : 0.1f;
				float travel = body.velocity.magnitude * dt;
				int steps = Math.Max(1, (int)Math.Ceiling(travel / (radius * 0.5f)));
				for (int s = 0; s < steps; s++)
				{
					body.transform.position += body.velocity * (dt / steps);
					// Only a sphere collider is pushed out of other colliders here, so a body with
					// any other collider passes through everything, unlike Unity, where every
					// collider shape collides.
					if (sphere != null) Collide(sphere, body, colliders, contacts);
				}
				float spin = body.angularVelocity.magnitude;
				if (spin > 1e-6f) body.transform.rotation = Quaternion.AngleAxis(spin * dt * Mathf.Rad2Deg, body.angularVelocity) * body.transform.rotation;
			}
			// Only OnCollisionEnter is sent, and only for pairs that are new this step; Unity also
			// sends OnCollisionStay while contact lasts and OnCollisionExit when it ends, and this
			// stub raises neither.
			foreach ((Collider, Collider) pair in contacts)
				if (!s_contactPairs.Contains(pair))
				{
					Rigidbody rb = pair.Item1.attachedRigidbody;
					Send(pair.Item1.gameObject, "OnCollisionEnter", new Collision { collider = pair.Item2, relativeVelocity = rb.velocity });
					Send(pair.Item2.gameObject, "OnCollisionEnter", new Collision { collider = pair.Item1, relativeVelocity = -rb.velocity });
				}
			s_contactPairs = contacts;
			Triggers(colliders);
		}

		static void Collide(SphereCollider sphere, Rigidbody body, List<Collider> colliders, HashSet<(Collider, Collider)> contacts)
		{
			foreach (Collider other in colliders)
			{
				if (other.isTrigger || other.gameObject == sphere.gameObject || other.attachedRigidbody == body) continue;
				Vector3 c = sphere.WorldCenter;
				bool inside;
				Vector3 outward;
				Vector3 q = other.ClosestPoint(c, out inside, out outward);
				Vector3 d = c - q;
				float dist = d.magnitude, r = sphere.WorldRadius;
				if (!inside && dist >= r) continue;
				Vector3 n = inside ? outward : d / dist;
				body.transform.position += n * (inside ? dist + r : r - dist);
				float vn = Vector3.Dot(body.velocity, n);
				if (vn < 0)
				{
					float bounce = (sphere.material.bounciness + other.material.bounciness) * 0.5f;
					Vector3 tangent = body.velocity - n * vn;
					// Friction uses the sphere's own dynamicFriction alone, scaled by 0.1 on each
					// contact sub-step, and ignores the other collider's material; Unity combines
					// the friction of both materials, by their average by default.
					body.velocity = tangent * (1f - Math.Min(1f, sphere.material.dynamicFriction * 0.1f)) - n * vn * bounce;
				}
				contacts.Add((sphere, other));
			}
		}

		static void Triggers(List<Collider> colliders)
		{
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider trigger in colliders)
			{
				if (!trigger.isTrigger) continue;
				foreach (Collider other in colliders)
				{
					// Unity raises trigger messages when either collider has a rigidbody, but this
					// stub needs one on the other collider, so a trigger that carries its own
					// rigidbody reports nothing against a collider without one.
					if (other == trigger || other.gameObject == trigger.gameObject || other.attachedRigidbody == null) continue;
					if (Overlaps(trigger, other)) now.Add((trigger, other));
				}
			}
			foreach ((Collider, Collider) pair in now)
			{
				string message = s_triggerPairs.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
				Send(pair.Item1.gameObject, message, pair.Item2);
				Send(pair.Item2.gameObject, message, pair.Item1);
			}
			foreach ((Collider, Collider) pair in s_triggerPairs)
				if (!now.Contains(pair) && pair.Item1 && pair.Item2)
				{
					Send(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
					Send(pair.Item2.gameObject, "OnTriggerExit", pair.Item1);
				}
			s_triggerPairs = now;
		}

		static bool Overlaps(Collider a, Collider b)
		{
			SphereCollider sphere = b as SphereCollider;
			Collider other = a;
			if (sphere == null) { sphere = a as SphereCollider; other = b; }
			bool inside;
			Vector3 outward;
			if (sphere != null)
			{
				Vector3 q = other.ClosestPoint(sphere.WorldCenter, out inside, out outward);
				return inside || (q - sphere.WorldCenter).magnitude < sphere.WorldRadius;
			}
			// Two non-sphere colliders overlap here when their world-axis-aligned bounds do, so
			// rotated boxes can report a trigger before they touch; Unity tests the actual shapes.
			Bounds ba = a.bounds, bb = b.bounds;
			for (int i = 0; i < 3; i++)
				if (ba.max[i] < bb.min[i] || bb.max[i] < ba.min[i]) return false;
			return true;
		}

		static void Send(GameObject go, string message, object argument)
		{
			if (!go || !go.active) return;
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
				if (PlayerLoop.IsLive(b)) PlayerLoop.Invoke(b, message, argument);
		}
	}
}
