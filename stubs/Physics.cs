// Stand-in for the Unity engine (UnityEngine): colliders as axis-aligned boxes centred on their
// object, rigidbodies that move by their velocity, and the trigger and collision messages.
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Impulse }
	public enum RigidbodyConstraints { None, FreezeAll }

	public class Collider : Component {
		public bool isTrigger;
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
				return null;
			}
		}
		public new Rigidbody rigidbody { get { return attachedRigidbody; } }
		internal virtual Vector3 Size () { return Vector3.zero; }
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3 (1, 1, 1);
		internal override Vector3 Size () { return size; }
	}

	// A body of mass 1: an impulse adds straight to its velocity.
	public class Rigidbody : Component {
		public RigidbodyConstraints constraints;
		public bool useGravity;
		public Vector3 velocity;

		public void AddForce (float x, float y, float z, ForceMode mode) { velocity = velocity + new Vector3 (x, y, z); }

		// Pushes away from a point lowered by upwardsModifier, less with distance, none past radius.
		public void AddExplosionForce (float force, Vector3 position, float radius, float upwardsModifier, ForceMode mode) {
			float distance = (transform.position - position).magnitude;
			Vector3 d = transform.position - new Vector3 (position.x, position.y - upwardsModifier, position.z);
			if (distance > radius || d.magnitude == 0) return;
			velocity = velocity + d * (force * (1 - distance / radius) / d.magnitude);
		}
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public ContactPoint[] contacts { get; internal set; }
	}

	public static class Physics {
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		// Each step: bodies free of constraints move, then every pair of boxes of different
		// objects is compared.
		internal static void Step (float dt) {
			List<Collider> colliders = new List<Collider> ();
			foreach (GameObject go in Engine.objects.ToArray ()) {
				if (!go.activeInHierarchy) continue;
				Rigidbody body = go.rigidbody;
				if (body != null && body.constraints == RigidbodyConstraints.None) {
					if (body.useGravity) body.velocity = body.velocity + new Vector3 (0, -9.81f * dt, 0);
					go.transform.position = go.transform.position + body.velocity * dt;
				}
				foreach (Component c in go.components)
					if (c is Collider) colliders.Add ((Collider)c);
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (a.transform.root == b.transform.root || !Overlap (a, b)) continue;
					now.Add ((a, b));
					bool entered = !touching.Contains ((a, b));
					if (a.isTrigger || b.isTrigger) {
						Message (entered ? "OnTriggerEnter" : "OnTriggerStay", a, b, b);
						Message (entered ? "OnTriggerEnter" : "OnTriggerStay", b, a, a);
					} else if (entered) {
						Vector3 pa = a.transform.position, pb = b.transform.position;
						ContactPoint[] point = { new ContactPoint { point = (pa + pb) * 0.5f } };
						Message ("OnCollisionEnter", a, b, new Collision { gameObject = b.gameObject, contacts = point });
						Message ("OnCollisionEnter", b, a, new Collision { gameObject = a.gameObject, contacts = point });
					}
				}
			foreach ((Collider, Collider) pair in touching)
				if (!now.Contains (pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger)
					&& pair.Item1.gameObject.inScene && pair.Item2.gameObject.inScene
					&& pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy) {
					Message ("OnTriggerExit", pair.Item1, pair.Item2, pair.Item2);
					Message ("OnTriggerExit", pair.Item2, pair.Item1, pair.Item1);
				}
			touching = now;
		}

		static bool Overlap (Collider a, Collider b) {
			Vector3 pa = a.transform.position, pb = b.transform.position, sa = a.Size (), sb = b.Size ();
			return System.Math.Abs (pa.x - pb.x) * 2 < sa.x + sb.x
				&& System.Math.Abs (pa.y - pb.y) * 2 < sa.y + sb.y
				&& System.Math.Abs (pa.z - pb.z) * 2 < sa.z + sb.z;
		}

		// Goes to the collider's object and, where that has no Rigidbody of its own, to the
		// object whose Rigidbody it belongs to.
		static void Message (string message, Collider to, Collider other, object value) {
			to.gameObject.Send (message, value, true, false);
			Rigidbody body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject) body.gameObject.Send (message, value, true, false);
		}
	}
}
