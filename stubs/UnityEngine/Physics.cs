// Part of the engine stand-in (not Unity): rigidbodies, box-approximated colliders, joints, raycasts.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Approximates Unity physics with axis-aligned boxes. Each step moves the non-kinematic
	/// bodies, pushes them out of overlaps and snaps joint bodies into place. Only Enter and Exit
	/// messages are sent, whereas Unity uses the real collider shapes, solves contacts and also
	/// sends Stay messages. Rigidbody.AddForce changes velocity at once, while Unity applies forces
	/// during the next simulation step.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic, detectCollisions = true;
		public RigidbodyConstraints constraints;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		// Moves at once, so what the caller reads next (transform.position) is the new place.
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return;
			float dt = PhysicsWorld.Dt, m = mass > 0 ? mass : 1;
			velocity += mode == ForceMode.Force ? f * (dt / m) : mode == ForceMode.Acceleration ? f * dt : mode == ForceMode.Impulse ? f / m : f;
		}
		public void AddRelativeForce(Vector3 f, ForceMode mode) => AddForce(transform.rotation * f, mode);
	}

	public abstract class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		// Box in the object's local space (before its scale); the world box is the axis-aligned hull of it.
		internal abstract void LocalBox(out Vector3 center, out Vector3 half);
		public Bounds bounds
		{
			get
			{
				LocalBox(out Vector3 c, out Vector3 h);
				Transform t = transform; Vector3 s = t.lossyScale; Quaternion q = t.rotation;
				h = new Vector3(Math.Abs(h.x * s.x), Math.Abs(h.y * s.y), Math.Abs(h.z * s.z));
				Vector3 ax = Abs(q * Vector3.right), ay = Abs(q * Vector3.up), az = Abs(q * Vector3.forward);
				return new Bounds(t.position + q * Vector3.Scale(c, s), (ax * h.x + ay * h.y + az * h.z) * 2);
			}
		}
		static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override void LocalBox(out Vector3 c, out Vector3 h) { c = center; h = size * 0.5f; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center; public float radius = 0.5f;
		internal override void LocalBox(out Vector3 c, out Vector3 h) { c = center; h = Vector3.one * radius; }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center; public float radius = 0.5f, height = 2; public int direction = 1;
		internal override void LocalBox(out Vector3 c, out Vector3 h) { c = center; h = Vector3.one * radius; h[direction] = Math.Max(radius, height * 0.5f); }
	}

	public class MeshCollider : Collider
	{
		/// <summary>
		/// The mesh is ignored: every MeshCollider is a unit box at the origin, unlike Unity, which
		/// collides with the mesh's own shape.
		/// </summary>
		internal override void LocalBox(out Vector3 c, out Vector3 h) { c = Vector3.zero; h = Vector3.one * 0.5f; }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal; public Collider thisCollider, otherCollider; public float separation;
	}

	public class Collision
	{
		public Collider collider; public Rigidbody rigidbody; public Vector3 relativeVelocity; public ContactPoint[] contacts;
		public GameObject gameObject => collider is null ? null : collider.gameObject;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal; public float distance; public Collider collider;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		// Where the connected body is held, or null to leave it be.
		internal virtual Vector3? Hold(Vector3 at, Vector3 body) => at;
	}
	public class HingeJoint : Joint { }
	public class SpringJoint : Joint
	{
		public float minDistance, maxDistance;
		// Keeps the body between minDistance and maxDistance of the anchor.
		internal override Vector3? Hold(Vector3 at, Vector3 body)
		{
			Vector3 d = body - at; float m = d.magnitude;
			if (m > maxDistance) return at + (m > 0 ? d / m * maxDistance : Vector3.zero);
			if (m < minDistance && m > 0) return at + d / m * minDistance;
			return null;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static void IgnoreCollision(Collider a, Collider b) => IgnoreCollision(a, b, true);
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { if (ignore) PhysicsWorld.ignored.Add((a, b)); else PhysicsWorld.ignored.Remove((a, b)); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) => Raycast(origin, direction, out hit, distance, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) => Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = default; bool found = false;
			foreach (var c in PhysicsWorld.Colliders())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && PhysicsWorld.Cast(c, ray, distance, out RaycastHit h) && (!found || h.distance < hit.distance)) { hit = h; found = true; }
			return found;
		}
	}
}

namespace UnityEngine.StandIn
{
	/// <summary>The physics part of the fixed step: motion, joints, then collision and trigger messages.</summary>
	public static class PhysicsWorld
	{
		public static float Dt => Time.fixedDeltaTime;
		sealed class PairEq : IEqualityComparer<(Collider, Collider)>
		{
			public bool Equals((Collider, Collider) p, (Collider, Collider) q) =>
				ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2) || ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1);
			public int GetHashCode((Collider, Collider) p) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item1) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item2);
		}
		internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>(new PairEq());
		static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>(new PairEq());

		public static void Reset() { ignored.Clear(); touching.Clear(); }
		static bool Live(Object o) => o != null && ((Component)o).gameObject.activeInHierarchy;
		internal static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (var go in Engine.Objects)
				if (go != null && go.activeInHierarchy)
					foreach (var c in go.GetComponents<Collider>()) if (c != null && c.enabled) list.Add(c);
			return list;
		}

		internal static bool Cast(Collider c, Ray ray, float distance, out RaycastHit hit)
		{
			hit = default; Bounds b = c.bounds;
			if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float t, out Vector3 n) || t > distance) return false;
			hit = new RaycastHit { point = ray.GetPoint(t), normal = n, distance = t, collider = c };
			return true;
		}

		public static void Step()
		{
			var cols = Colliders();
			var owners = cols.ConvertAll(c => c.attachedRigidbody);
			// Motion.
			foreach (var go in Engine.Objects)
			{
				if (go == null || !go.activeInHierarchy) continue;
				foreach (var rb in go.GetComponents<Rigidbody>())
				{
					if (rb == null || rb.isKinematic) continue;
					Vector3 v = rb.velocity, w = rb.angularVelocity;
					if (rb.useGravity) v += Physics.gravity * Dt;
					v *= Math.Max(0, 1 - rb.drag * Dt); w *= Math.Max(0, 1 - rb.angularDrag * Dt);
					var k = rb.constraints;
					if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
					if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
					if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
					if ((k & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
					if ((k & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
					if ((k & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
					rb.velocity = v; rb.angularVelocity = w;
					if (v != Vector3.zero) rb.transform.position += v * Dt;
					if (w != Vector3.zero) rb.transform.rotation = Quaternion.AngleAxis(w.magnitude * Dt * Mathf.Rad2Deg, w) * rb.transform.rotation;
				}
			}
			// A body is pushed out of another object's solid collider along the shallowest axis,
			// keeping a hair of overlap so that it stays in contact.
			for (int i = 0; i < cols.Count; i++)
			{
				Collider a = cols[i]; Rigidbody rb = owners[i];
				if (rb == null || rb.isKinematic || !rb.detectCollisions || a.isTrigger) continue;
				Bounds box = a.bounds;
				for (int j = 0; j < cols.Count; j++)
				{
					Collider b = cols[j];
					if (b.isTrigger || ReferenceEquals(owners[j], rb) || ignored.Contains((a, b))) continue;
					Bounds other = b.bounds;
					if (!box.Intersects(other)) continue;
					int axis = Overlap(box, other, out Vector3 lo, out Vector3 hi, out float side);
					Vector3 shift = Vector3.zero;
					// Only position is corrected and velocity is left as it was, whereas Unity's
					// solver also removes the velocity that points into the contact.
					shift[axis] = Math.Max(0, hi[axis] - lo[axis] - 0.01f) * side;
					rb.transform.position += shift;
					box.center += shift;
				}
			}
			// Joints hold their connected body, after every body has moved.
			foreach (var go in Engine.Objects)
			{
				if (go == null || !go.activeInHierarchy) continue;
				foreach (var j in go.GetComponents<Joint>())
				{
					if (j == null || j.connectedBody == null) continue;
					Vector3? p = j.Hold(j.transform.TransformPoint(j.anchor), j.connectedBody.position);
					if (p.HasValue) { j.connectedBody.position = p.Value; j.connectedBody.velocity = Vector3.zero; }
				}
			}

			// Overlaps: each pair of boxes, one side with a body, not ignored.
			var now = new Dictionary<(Collider, Collider), bool>(new PairEq());
			var events = new List<(string, Collider, Collider)>();
			var boxes = new Bounds[cols.Count]; var bodies = new Rigidbody[cols.Count];
			for (int i = 0; i < cols.Count; i++) { boxes[i] = cols[i].bounds; bodies[i] = owners[i]; if (bodies[i] != null && !bodies[i].detectCollisions) bodies[i] = null; }
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					// A pair with no body is skipped, as in Unity. Two kinematic bodies still get
					// OnCollisionEnter and OnCollisionExit here, which Unity does not send them.
					if (ReferenceEquals(bodies[i], bodies[j]) || !boxes[i].Intersects(boxes[j]) || ignored.Contains((a, b))) continue;
					bool trig = a.isTrigger || b.isTrigger;
					now[(a, b)] = trig;
					if (!touching.ContainsKey((a, b))) events.Add((trig ? "OnTriggerEnter" : "OnCollisionEnter", a, b));
				}
			foreach (var kv in touching)
				if (!now.ContainsKey(kv.Key)) events.Add((kv.Value ? "OnTriggerExit" : "OnCollisionExit", kv.Key.Item1, kv.Key.Item2));
			touching = now;
			ignored.RemoveWhere(p => p.Item1 == null || p.Item2 == null);
			foreach (var (msg, a, b) in events) { Send(msg, a, b); Send(msg, b, a); }
		}

		// The overlap of two boxes and its shallowest axis; side is +1 or -1 as a lies on b's far or near side of it.
		static int Overlap(Bounds a, Bounds b, out Vector3 lo, out Vector3 hi, out float side)
		{
			lo = Vector3.Max(a.min, b.min); hi = Vector3.Min(a.max, b.max);
			Vector3 depth = hi - lo;
			int axis = 0; for (int i = 1; i < 3; i++) if (depth[i] < depth[axis]) axis = i;
			side = a.center[axis] >= b.center[axis] ? 1 : -1;
			return axis;
		}

		// Sends to self's object and, if another, to its body's object.
		static void Send(string msg, Collider self, Collider other)
		{
			if (!Live(self)) return;
			object arg = other;
			if (msg.StartsWith("OnCollision"))
			{
				bool alive = other != null;
				Rigidbody rs = self.attachedRigidbody, ro = alive ? other.attachedRigidbody : null;
				var col = new Collision { collider = other, rigidbody = ro, contacts = new ContactPoint[0],
					relativeVelocity = (ro != null ? ro.velocity : Vector3.zero) - (rs != null ? rs.velocity : Vector3.zero) };
				if (msg == "OnCollisionEnter")
				{
					// One contact: the middle of the overlap, normal along the shallowest axis toward self.
					Vector3 n = Vector3.zero;
					int axis = Overlap(self.bounds, other.bounds, out Vector3 lo, out Vector3 hi, out float side);
					n[axis] = side;
					col.contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f, normal = n, thisCollider = self, otherCollider = other, separation = lo[axis] - hi[axis] } };
				}
				arg = col;
			}
			GameObject g = self.gameObject;
			g.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
			var body = self.attachedRigidbody;
			if (body != null && body.gameObject != g && body.gameObject.activeInHierarchy) body.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
