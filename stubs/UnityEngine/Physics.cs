// Stand-in for UnityEngine's physics types: Rigidbody keeps velocity and mass and turns forces into velocity changes; no collisions, gravity or movement.
using System.Collections.Generic;

namespace UnityEngine {

	public enum ForceMode {
		Force,
		Acceleration,
		Impulse,
		VelocityChange
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		public bool useGravity = true;

		bool sleeping;

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation {
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		// The change in velocity that a force or torque gives in one physics step, per mode.
		Vector3 Change(Vector3 force, ForceMode mode) {
			switch (mode) {
				case ForceMode.Force:
					return force / mass * Time.fixedDeltaTime;
				case ForceMode.Acceleration:
					return force * Time.fixedDeltaTime;
				case ForceMode.Impulse:
					return force / mass;
				default:
					return force;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode) {
			if (isKinematic) {
				return;
			}
			sleeping = false;
			velocity += Change(force, mode);
		}

		public void AddForce(Vector3 force) {
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(float x, float y, float z) {
			AddForce(new Vector3(x, y, z), ForceMode.Force);
		}

		public void AddTorque(float x, float y, float z) {
			if (isKinematic) {
				return;
			}
			sleeping = false;
			angularVelocity += Change(new Vector3(x, y, z), ForceMode.Force);
		}

		public void MovePosition(Vector3 position) {
			transform.position = position;
		}

		// A sleeping body stands still until something wakes it.
		public void Sleep() {
			sleeping = true;
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}

		public void WakeUp() {
			sleeping = false;
		}

		public bool IsSleeping() {
			return sleeping;
		}
	}

	public class Collider : Component {
		public bool enabled = true;

		// The Rigidbody on this GameObject or the nearest parent that has one.
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) {
						return body;
					}
				}
				return null;
			}
		}
	}

	public class MeshCollider : Collider {
		public Mesh sharedMesh;
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	// What the host passes with OnCollisionEnter/Stay/Exit: the other collider and the contacts.
	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public static class Physics {
		static List<KeyValuePair<Collider, Collider>> ignored = new List<KeyValuePair<Collider, Collider>>();

		public static void IgnoreCollision(Collider collider1, Collider collider2) {
			if (!GetIgnoreCollision(collider1, collider2)) {
				ignored.Add(new KeyValuePair<Collider, Collider>(collider1, collider2));
			}
		}

		public static bool GetIgnoreCollision(Collider collider1, Collider collider2) {
			foreach (KeyValuePair<Collider, Collider> pair in ignored) {
				if ((pair.Key == collider1 && pair.Value == collider2) || (pair.Key == collider2 && pair.Value == collider1)) {
					return true;
				}
			}
			return false;
		}
	}
}
