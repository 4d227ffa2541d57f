// Stand-in for the Unity engine: plain physics (sphere and box colliders, raycasts, rigidbodies that fall and
// stop on what they touch, OnCollisionEnter).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Force, Impulse, VelocityChange }

	public abstract class Collider : Component {
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r) { return r; }
				}
				return null;
			}
		}
		// Hit distance along the ray and the surface normal, or false.
		internal abstract bool Cast(Ray ray, out float distance, out Vector3 normal);
		internal abstract void Bounds(out Vector3 min, out Vector3 max);
	}

	public sealed class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }

		internal override bool Cast(Ray ray, out float distance, out Vector3 normal) {
			Vector3 c = WorldCenter, oc = ray.origin - c;
			float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), q = Vector3.Dot(oc, oc) - r * r, disc = b * b - q;
			distance = -b - Mathf.Sqrt(Math.Max(disc, 0));
			normal = (ray.GetPoint(distance) - c).normalized;
			return disc >= 0 && distance >= 0;
		}
		internal override void Bounds(out Vector3 min, out Vector3 max) {
			float r = WorldRadius;
			min = WorldCenter - new Vector3(r, r, r);
			max = WorldCenter + new Vector3(r, r, r);
		}
	}

	public sealed class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool Cast(Ray ray, out float distance, out Vector3 normal) {
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, lo = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
			float near = 0, far = float.PositiveInfinity;
			int axis = -1;
			normal = Vector3.zero;
			distance = 0;
			for (int i = 0; i < 3; i++) {
				float hi = lo[i] + (i == 0 ? size.x : i == 1 ? size.y : size.z);
				if (Math.Abs(da[i]) < 1e-9f) {
					if (oa[i] < lo[i] || oa[i] > hi) { return false; }
					continue;
				}
				float t1 = (lo[i] - oa[i]) / da[i], t2 = (hi - oa[i]) / da[i];
				if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = i; }
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) { return false; }
			}
			distance = near;
			if (axis >= 0) {
				Vector3 n = axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
				normal = transform.TransformDirection(da[axis] > 0 ? -n : n);
			}
			return true;
		}
		internal override void Bounds(out Vector3 min, out Vector3 max) {
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++) {
				Vector3 p = transform.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}
	}

	public sealed class Rigidbody : Component {
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
		internal HashSet<Collider> touching = new HashSet<Collider>();

		internal override Object CloneRaw() {
			Rigidbody r = (Rigidbody)base.CloneRaw();
			r.touching = new HashSet<Collider>();
			return r;
		}

		public void AddForce(Vector3 force, ForceMode mode) {
			// This stub's Rigidbody has no mass, so Impulse acts like VelocityChange and Force
			// adds force times the fixed step, as if the mass were 1. Unity divides both by the
			// body's mass.
			if (!isKinematic) { velocity += mode == ForceMode.Force ? force * World.FixedStep : force; }
		}
		/// <summary>
		/// The position is ignored, so no torque results. Unity also spins the body when the point
		/// is off its centre of mass.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }
	}

	public class Collision {
		public Collider collider;
	}

	public struct RaycastHit {
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null; } }
	}

	public static class Physics {
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in Host.Live<Collider>()) {
				float d;
				Vector3 n;
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Cast(ray, out d, out n) || d > distance || d >= hitInfo.distance) { continue; }
				hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c };
			}
			return hitInfo.collider != null;
		}

		// Loose bodies fall and move; a body that starts to touch a collider gets OnCollisionEnter; what it touches stops its fall.
		internal static void Step(float dt) {
			List<Collider> colliders = Host.Live<Collider>();
			foreach (Rigidbody body in Host.Live<Rigidbody>()) {
				if (body.isKinematic) { continue; }
				if (body.useGravity) { body.velocity += gravity * dt; }
				Vector3 move = body.velocity * dt;
				body.transform.position += move;
				HashSet<Collider> now = new HashSet<Collider>();
				foreach (Collider own in colliders) {
					if (own.attachedRigidbody != body) { continue; }
					foreach (Collider other in colliders) {
						if (other.attachedRigidbody != body && Overlap(own, other)) { now.Add(other); }
					}
				}
				if (now.Count > 0 && move.y < 0) {
					body.transform.position -= new Vector3(0, move.y, 0);
					body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
				}
				foreach (Collider other in now) {
					// Only the moving body is told, and OnCollisionStay or OnCollisionExit is
					// never sent. Unity sends OnCollisionEnter to both objects.
					if (!body.touching.Contains(other)) { body.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = other }, SendMessageOptions.DontRequireReceiver); }
				}
				body.touching = now;
			}
		}

		/// <summary>
		/// Tests world axis-aligned bounding boxes, so a sphere or a rotated box can report contact
		/// where Unity's exact shape test would not.
		/// </summary>
		static bool Overlap(Collider a, Collider b) {
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax);
			b.Bounds(out bmin, out bmax);
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}
	}
}
