// Stand-in for Unity's physics (plain): bodies move by velocity with rolling friction, world-aligned box/sphere colliders, raycasts, trigger entry.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Rigidbody : Component
	{
		internal const float SleepSpeed = 0.01f;
		public float mass = 1f;
		public float maxAngularVelocity = 7f;
		Vector3 v, w, accel, deltaV;
		bool kinematic;

		public Vector3 velocity { get { return v; } set { if (!kinematic) v = value; } }
		public Vector3 angularVelocity { get { return w; } set { if (!kinematic) w = value; } }
		public bool isKinematic { get { return kinematic; } set { kinematic = value; if (value) Stop(); } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (kinematic) return;
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: accel = accel + force / m; break;
				case ForceMode.Acceleration: accel = accel + force; break;
				case ForceMode.Impulse: deltaV = deltaV + force / m; break;
				default: deltaV = deltaV + force; break;
			}
		}

		public bool IsSleeping() { return accel.sqrMagnitude == 0f && deltaV.sqrMagnitude == 0f && v.magnitude < SleepSpeed; }

		void Stop() { v = w = accel = deltaV = Vector3.zero; }

		// Pending forces of the last frame become velocity at the step (as Unity applies them).
		internal void ApplyForces(float dt)
		{
			// Unity also adds gravity each step to a non-kinematic body with useGravity set, which
			// is on by default; this stub applies no gravity, so a body's velocity changes only
			// through AddForce, velocity writes and the friction below.
			if (kinematic) { Stop(); return; }
			v = v + accel * dt + deltaV;
			accel = deltaV = Vector3.zero;
		}

		internal void ApplyFriction(float dt)
		{
			if (kinematic) { Stop(); return; }
			// Unity has no built-in slowing of a free body: with its default drag of 0, a body
			// keeps its speed. This stub takes 5 m/s off every moving body's speed each second,
			// whatever it touches. For example, 3 m/s over a 0.02 s step gives 2.9 m/s, and a
			// speed under 0.01 becomes zero along with the spin.
			float s = v.magnitude, ns = s - Physics.RollingFriction * dt;
			v = ns < SleepSpeed ? Vector3.zero : v * (ns / s);
			if (ns < SleepSpeed) w = Vector3.zero;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Live { get { return this != null && enabled && gameObject.activeInHierarchy; } }

		internal Rigidbody Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal virtual float MinExtent { get { return 0f; } }
		internal virtual bool Cast(Vector3 o, Vector3 d, out float t, out Vector3 n) { t = 0f; n = Vector3.zero; return false; }

		internal static Vector3 Abs(Vector3 a) { return new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z)); }

		internal static bool Overlap(Collider a, Collider b)
		{
			BoxCollider ba = a as BoxCollider, bb = b as BoxCollider;
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (ba != null && bb != null)
			{
				// Boxes are compared as world-aligned boxes, so the transform's rotation is
				// ignored here. Unity tests oriented boxes, so a rotated box can overlap in one
				// and not the other.
				Vector3 d = Abs(ba.WorldCenter - bb.WorldCenter), h = ba.HalfExtents + bb.HalfExtents;
				return d.x <= h.x && d.y <= h.y && d.z <= h.z;
			}
			if (sa != null && sb != null)
			{
				float r = sa.WorldRadius + sb.WorldRadius;
				return (sa.WorldCenter - sb.WorldCenter).sqrMagnitude <= r * r;
			}
			if (sa != null && bb != null) return SphereBox(sa, bb);
			if (sb != null && ba != null) return SphereBox(sb, ba);
			return false;
		}

		static bool SphereBox(SphereCollider s, BoxCollider b)
		{
			Vector3 c = s.WorldCenter, bc = b.WorldCenter, h = b.HalfExtents;
			Vector3 q = new Vector3(Math.Clamp(c.x, bc.x - h.x, bc.x + h.x), Math.Clamp(c.y, bc.y - h.y, bc.y + h.y), Math.Clamp(c.z, bc.z - h.z, bc.z + h.z));
			float r = s.WorldRadius;
			return (c - q).sqrMagnitude <= r * r;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal Vector3 HalfExtents { get { Vector3 s = Abs(transform.lossyScale); return new Vector3(Math.Abs(size.x) * s.x, Math.Abs(size.y) * s.y, Math.Abs(size.z) * s.z) * 0.5f; } }
		internal override float MinExtent { get { Vector3 h = HalfExtents; return 2f * Math.Min(h.x, Math.Min(h.y, h.z)); } }

		// Slab test; a ray starting inside the box does not hit it (as in Unity).
		static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		internal override bool Cast(Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			t = 0f; n = Vector3.zero;
			Vector3 c = WorldCenter, h = HalfExtents;
			float tIn = float.NegativeInfinity, tOut = float.PositiveInfinity;
			int axis = -1; float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				float oi = At(o, i), di = At(d, i), lo = At(c, i) - At(h, i), hi = At(c, i) + At(h, i);
				if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > tIn) { tIn = t1; axis = i; sign = di > 0f ? -1f : 1f; }
				if (t2 < tOut) tOut = t2;
				if (tIn > tOut) return false;
			}
			if (axis < 0 || tIn < 0f) return false;
			t = tIn;
			n = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal float WorldRadius { get { Vector3 s = Abs(transform.lossyScale); return Math.Abs(radius) * Math.Max(s.x, Math.Max(s.y, s.z)); } }
		internal override float MinExtent { get { return 2f * WorldRadius; } }

		internal override bool Cast(Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			t = 0f; n = Vector3.zero;
			Vector3 c = WorldCenter, oc = o - c;
			float r = WorldRadius, b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r;
			if (cc < 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			t = -b - (float)Math.Sqrt(disc);
			if (t < 0f) return false;
			n = r > 0f ? (o + d * t - c) / r : -d;
			return true;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		internal Collider c;
		public Collider collider { get { return c; } }
		public Transform transform { get { return c != null ? c.transform : null; } }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;
		internal const float RollingFriction = 5f;	// m/s²: 10 m/s rolls 10 m in 2 s, 20 m/s 40 m in 4 s
		const int MaxSubSteps = 64;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (RaycastHit h in Cast(origin, direction, maxDistance, layerMask))
				if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
			return found;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(origin, direction, maxDistance, layerMask);
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			float len = direction.magnitude;
			if (len < 1e-9f || maxDistance < 0f) return hits;
			Vector3 d = direction / len;
			foreach (Collider col in Object.FindObjectsOfType<Collider>())
			{
				if (!col.Live || (layerMask & (1 << col.gameObject.layer)) == 0) continue;
				float t; Vector3 n;
				if (col.Cast(origin, d, out t, out n) && t <= maxDistance)
					hits.Add(new RaycastHit { point = origin + d * t, normal = n, distance = t, c = col });
			}
			return hits;
		}

		sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
		{
			public bool Equals((Collider, Collider) a, (Collider, Collider) b) { return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2); }
			public int GetHashCode((Collider, Collider) p) { return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2); }
		}
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairComparer());

		// Called by the engine once per fixed step, after FixedUpdate.
		internal static void Simulate(float dt)
		{
			List<Collider> live = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.Live) live.Add(c);
			touching.RemoveWhere(p => !p.Item1.Live || !p.Item2.Live);
			List<Collider> triggers = live.FindAll(c => c.isTrigger);
			Dictionary<Collider, Rigidbody> owner = new Dictionary<Collider, Rigidbody>(ReferenceEqualityComparer.Instance as IEqualityComparer<Collider>);
			float minSize = float.PositiveInfinity;
			foreach (Collider c in live)
			{
				Rigidbody rb = c.Body;
				if (rb != null) owner[c] = rb;
				if ((rb != null || c.isTrigger) && c.MinExtent > 1e-3f) minSize = Math.Min(minSize, c.MinExtent);
			}
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
			{
				if (rb == null) continue;
				List<Collider> own = live.FindAll(c => owner.TryGetValue(c, out Rigidbody o) && ReferenceEquals(o, rb));
				rb.ApplyForces(dt);
				float disp = rb.velocity.magnitude * dt;
				int n = disp > 0f && !float.IsInfinity(minSize) ? Math.Clamp((int)Math.Ceiling(disp / (0.5f * minSize)), 1, MaxSubSteps) : 1;
				for (int i = 0; i < n && rb != null; i++)
				{
					if (!rb.isKinematic) rb.transform.position = rb.transform.position + rb.velocity * (dt / n);
					Detect(own, triggers);
				}
				if (rb != null) rb.ApplyFriction(dt);
			}
		}

		/// <summary>
		/// Only pairs with a trigger are checked, and each pair is sent only OnTriggerEnter, once
		/// when overlap begins. Unity also sends OnTriggerStay and OnTriggerExit, and it pushes
		/// solid colliders apart and sends OnCollision messages; here solid bodies pass through
		/// each other silently.
		/// </summary>
		static void Detect(List<Collider> own, List<Collider> triggers)
		{
			foreach (Collider a in own)
				foreach (Collider t in triggers)
				{
					if (ReferenceEquals(a, t) || own.Contains(t)) continue;
					var key = RuntimeHelpers.GetHashCode(a) <= RuntimeHelpers.GetHashCode(t) ? (a, t) : (t, a);
					if (!a.Live || !t.Live || !Collider.Overlap(a, t)) { touching.Remove(key); continue; }
					if (!touching.Add(key)) continue;
					Send(t, a);
					Send(a, t);
				}
		}

		// OnTriggerEnter goes to the collider's object and, if different, to its body's object.
		static void Send(Collider to, Collider other)
		{
			if (to == null) return;
			GameObject go = to.gameObject;
			Rigidbody rb = to.Body;
			Engine.Send_Message(go, "OnTriggerEnter", other);
			if (rb != null && to != null && !ReferenceEquals(rb.gameObject, go)) Engine.Send_Message(rb.gameObject, "OnTriggerEnter", other);
		}
	}
}
