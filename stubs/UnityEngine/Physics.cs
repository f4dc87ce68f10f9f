// Stand-in for Unity's physics, plain: sphere and box colliders; rigidbodies move by their velocity,
// forces and drag in the fixed step (no rotation dynamics, friction, stacking or joints); overlaps
// raise the trigger and collision messages; ray and sphere casts test the colliders by layer mask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Simulate moves each non-kinematic rigidbody by gravity, drag and velocity. It then tests the
	/// live collider pairs, pushes overlapping non-trigger bodies apart and strips the velocity
	/// that points into the contact. Comparing the pairs with the previous step's touching set
	/// decides whether Enter, Stay or Exit is sent. Ray and sphere casts share the Cast test and
	/// return hits sorted by distance.
	/// </summary>
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public Vector3 centerOfMass { get; set; }
		public bool freezeRotation { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		/// <summary>
		/// Every mode changes velocity at once, with Force and Acceleration scaled by
		/// fixedDeltaTime, so velocity reads back changed before the step; Unity gathers the forces
		/// and applies them in the next physics step.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode m) {
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			switch (m) {
				case ForceMode.Force: velocity += f / mass * dt; break;
				case ForceMode.Acceleration: velocity += f * dt; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				default: velocity += f; break;
			}
		}
		public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f)); }
		public void AddRelativeForce(Vector3 f, ForceMode m) { AddForce(transform.TransformDirection(f), m); }
		/// <summary>
		/// The position is ignored, so no torque arises from an off-centre force as it would in
		/// Unity.
		/// </summary>
		public void AddForceAtPosition(Vector3 f, Vector3 p) { AddForce(f); }
		public void AddForceAtPosition(Vector3 f, Vector3 p, ForceMode m) { AddForce(f, m); }
		/// <summary>
		/// Torque is divided by mass instead of the inertia tensor, the overload with a mode
		/// ignores that mode, and Simulate only damps angularVelocity and never turns the body by
		/// it.
		/// </summary>
		public void AddTorque(Vector3 t) { if (!isKinematic) angularVelocity += t / mass * Time.fixedDeltaTime; }
		public void AddTorque(Vector3 t, ForceMode m) { AddTorque(t); }
		public void Sleep() { velocity = Vector3.zero; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody {
			get { for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.isPrefab; } }
		internal virtual Vector3 WorldCenter { get { return transform.position; } }
		internal virtual Vector3 Closest(Vector3 p) { return WorldCenter; }
		internal virtual float Radius { get { return 0; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal override float Radius {
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
		internal override Vector3 Closest(Vector3 p) {
			Vector3 d = p - WorldCenter;
			return d.magnitude <= Radius ? p : WorldCenter + d.normalized * Radius;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal Vector3 Half { get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
		internal override float Radius { get { return 0; } }
		internal override Vector3 Closest(Vector3 p) {
			Quaternion r = transform.rotation;
			Vector3 l = Quaternion.Inverse(r) * (p - WorldCenter), h = Half;
			l = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
			return WorldCenter + r * l;
		}
	}
	/// <summary>
	/// A capsule is a sphere of radius here and its height is ignored; as a SphereCollider subclass
	/// it is also found by lookups for SphereCollider, which Unity's CapsuleCollider is not.
	/// </summary>
	public class CapsuleCollider : SphereCollider { public float height { get; set; } = 2; }
	/// <summary>
	/// A mesh collider is a box of size, one unit by default, with no mesh; lookups for BoxCollider
	/// find it too, unlike Unity.
	/// </summary>
	public class MeshCollider : BoxCollider { }

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) {
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); } else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}

		internal static void Forget(Component c) {
			Collider col = c as Collider;
			if (col == null) return;
			touching.RemoveWhere(p => p.Item1 == (object)col || p.Item2 == (object)col);
			ignored.RemoveWhere(p => p.Item1 == (object)col || p.Item2 == (object)col);
		}

		static List<Collider> Colliders() {
			return Engine.LiveObjects().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList();
		}

		/// <summary>Contact between two colliders: the point on b and the normal pushing a out of b.</summary>
		static bool Overlap(Collider a, Collider b, out Vector3 point, out Vector3 normal, out float depth) {
			Vector3 ca = a.WorldCenter;
			if (a is BoxCollider && !(b is BoxCollider)) {
				bool hit = Overlap(b, a, out point, out normal, out depth);
				normal = -normal;
				return hit;
			}
			if (a is BoxCollider) return BoxBox((BoxCollider)a, (BoxCollider)b, out point, out normal, out depth);
			Vector3 p = b.Closest(ca), d = ca - p;
			float dist = d.magnitude;
			if (b is SphereCollider) {
				Vector3 cb = b.WorldCenter, n = ca - cb;
				dist = n.magnitude;
				depth = a.Radius + b.Radius - dist;
				normal = dist > 1e-6f ? n / dist : Vector3.up;
				point = cb + normal * b.Radius;
				return depth >= 0;
			}
			point = p;
			normal = dist > 1e-6f ? d / dist : Vector3.up;
			depth = a.Radius - dist;
			return depth >= 0;
		}

		static bool BoxBox(BoxCollider a, BoxCollider b, out Vector3 point, out Vector3 normal, out float depth) {
			Quaternion ra = a.transform.rotation, rb = b.transform.rotation;
			Vector3[] axA = { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward };
			Vector3[] axB = { rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
			Vector3 ha = a.Half, hb = b.Half, t = a.WorldCenter - b.WorldCenter;
			var axes = axA.Concat(axB).ToList();
			foreach (Vector3 x in axA) foreach (Vector3 y in axB) { Vector3 c = Vector3.Cross(x, y); if (c.sqrMagnitude > 1e-6f) axes.Add(c.normalized); }
			depth = float.MaxValue; normal = Vector3.up;
			foreach (Vector3 ax in axes) {
				float pa = 0, pb = 0;
				for (int i = 0; i < 3; i++) { pa += ha[i] * Math.Abs(Vector3.Dot(axA[i], ax)); pb += hb[i] * Math.Abs(Vector3.Dot(axB[i], ax)); }
				float sep = Vector3.Dot(t, ax), over = pa + pb - Math.Abs(sep);
				if (over < 0) { point = Vector3.zero; return false; }
				if (over < depth) { depth = over; normal = sep >= 0 ? ax : -ax; }
			}
			point = b.Closest(a.WorldCenter);
			return true;
		}

		internal static void Simulate(float dt) {
			var cols = Colliders();
			foreach (Rigidbody rb in Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList()) {
				if (rb.isKinematic || rb.destroyed) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
				rb.angularVelocity *= Math.Max(0, 1 - rb.angularDrag * dt);
				rb.transform.position += rb.velocity * dt;
			}
			var now = new HashSet<(Collider, Collider)>();
			var contacts = new Dictionary<(Collider, Collider), (Vector3, Vector3)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb || ignored.Contains((a, b))) continue;
					Vector3 p, n; float depth;
					if (!Overlap(a, b, out p, out n, out depth)) continue;
					now.Add((a, b));
					contacts[(a, b)] = (p, n);
					if (a.isTrigger || b.isTrigger) continue;
					Resolve(ra, n, depth, rb == null || rb.isKinematic ? 1 : 0.5f);
					Resolve(rb, -n, depth, ra == null || ra.isKinematic ? 1 : 0.5f);
				}
			var before = touching;
			touching = now;
			foreach (var pair in now) {
				var (p, n) = contacts[pair];
				Raise(pair.Item1, pair.Item2, before.Contains(pair) ? "Stay" : "Enter", p, n);
			}
			foreach (var pair in before.Where(x => !now.Contains(x)).ToList())
				if (!pair.Item1.destroyed && !pair.Item2.destroyed) Raise(pair.Item1, pair.Item2, "Exit", Vector3.zero, Vector3.up);
		}

		static void Resolve(Rigidbody rb, Vector3 normal, float depth, float share) {
			if (rb == null || rb.isKinematic) return;
			rb.transform.position += normal * depth * share;
			float into = Vector3.Dot(rb.velocity, normal);
			if (into < 0) rb.velocity -= normal * into;
		}

		static void Raise(Collider a, Collider b, string phase, Vector3 point, Vector3 normal) {
			bool trigger = a.isTrigger || b.isTrigger;
			Send(a, b, trigger, phase, point, normal);
			Send(b, a, trigger, phase, point, -normal);
		}

		/// <summary>
		/// Only enabled MonoBehaviours receive these messages here, whereas Unity also sends
		/// trigger and collision messages to disabled ones.
		/// </summary>
		static void Send(Collider self, Collider other, bool trigger, string phase, Vector3 point, Vector3 normal) {
			object arg = other;
			if (!trigger) {
				Vector3 va = self.attachedRigidbody != null ? self.attachedRigidbody.velocity : Vector3.zero;
				Vector3 vb = other.attachedRigidbody != null ? other.attachedRigidbody.velocity : Vector3.zero;
				arg = new Collision {
					collider = other, relativeVelocity = va - vb,
					contacts = new[] { new ContactPoint { point = point, normal = normal } }
				};
			}
			string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
			var targets = new List<GameObject> { self.gameObject };
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
			foreach (GameObject g in targets)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.destroyed && g.activeInHierarchy) {
						try { Messages.Send(c, msg, arg, true); } catch (Exception e) { Engine.LogException(e); }
					}
		}

		/// <summary>Distance along the ray to where a collider (grown by radius) is entered; a ray that
		/// starts inside it does not hit it.</summary>
		static bool Cast(Collider c, Vector3 o, Vector3 d, float radius, out float t, out Vector3 normal) {
			t = 0; normal = Vector3.up;
			if (c is BoxCollider) {
				BoxCollider b = (BoxCollider)c;
				Quaternion inv = Quaternion.Inverse(b.transform.rotation);
				Vector3 lo = inv * (o - b.WorldCenter), ld = inv * d, h = b.Half + Vector3.one * radius;
				float tmin = float.MinValue, tmax = float.MaxValue; int axis = 0;
				for (int i = 0; i < 3; i++) {
					if (Math.Abs(ld[i]) < 1e-9f) { if (Math.Abs(lo[i]) > h[i]) return false; continue; }
					float t1 = (-h[i] - lo[i]) / ld[i], t2 = (h[i] - lo[i]) / ld[i];
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					tmax = Math.Min(tmax, t2);
				}
				if (tmin > tmax || tmin < 0) return false;
				t = tmin;
				Vector3 n = Vector3.zero; n[axis] = ld[axis] > 0 ? -1 : 1;
				normal = b.transform.rotation * n;
				return true;
			}
			Vector3 oc = o - c.WorldCenter;
			float r = c.Radius + radius, bq = Vector3.Dot(oc, d), cq = oc.sqrMagnitude - r * r;
			if (cq < 0) return false;
			float disc = bq * bq - cq;
			if (disc < 0) return false;
			t = -bq - (float)Math.Sqrt(disc);
			if (t < 0) return false;
			normal = (o + d * t - c.WorldCenter).normalized;
			return true;
		}

		static RaycastHit[] CastAll(Vector3 origin, Vector3 direction, float radius, float distance, int layerMask) {
			Vector3 d = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t; Vector3 n;
				if (!Cast(c, origin, d, radius, out t, out n) || t > distance) continue;
				hits.Add(new RaycastHit { collider = c, distance = t, normal = n, point = origin + d * t - n * radius });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, float.PositiveInfinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) {
			return SphereCast(origin, 0, direction, out hit, distance, layerMask);
		}
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit) {
			return SphereCast(origin, radius, direction, out hit, float.PositiveInfinity, DefaultRaycastLayers);
		}
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance) {
			return SphereCast(origin, radius, direction, out hit, distance, DefaultRaycastLayers);
		}
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance, int layerMask) {
			RaycastHit[] all = CastAll(origin, direction, radius, distance, layerMask);
			hit = all.FirstOrDefault();
			return all.Length > 0;
		}
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction) {
			return SphereCastAll(origin, radius, direction, float.PositiveInfinity, DefaultRaycastLayers);
		}
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance) {
			return SphereCastAll(origin, radius, direction, distance, DefaultRaycastLayers);
		}
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask) {
			return CastAll(origin, direction, radius, distance, layerMask);
		}
	}
}
