// Stand-in for UnityEngine's Transform: local position/rotation/scale in a parent chain, world values computed from it, child lookup by name and path.
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space {
		World,
		Self
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world position, rotation and scale, as Unity does.
		public Transform parent {
			get { return parentTransform; }
			set {
				if (ReferenceEquals(value, parentTransform)) return;
				bool wasLive = gameObject.IsLiveInScene;
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				SetParentRaw(value);
				position = worldPosition;
				rotation = worldRotation;
				localScale = Divide(worldScale, parentTransform == null ? Vector3.one : parentTransform.lossyScale);
				Engine.ActivationChanged(gameObject, wasLive);
			}
		}

		internal void SetParentRaw(Transform value) {
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		public Transform root {
			get {
				Transform t = this;
				while (t.parentTransform != null) t = t.parentTransform;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		// Looks among the direct children, one path segment ("a/b") per level.
		public Transform Find(string name) {
			Transform current = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform child in current.children) {
					if (child.name == part) {
						next = child;
						break;
					}
				}
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name) {
			return Find(name);
		}

		public Vector3 position {
			get {
				if (parentTransform == null) return localPosition;
				return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
			}
			set {
				if (parentTransform == null) {
					localPosition = value;
				} else {
					Vector3 relative = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
					localPosition = Divide(relative, parentTransform.lossyScale);
				}
			}
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		/// <summary>
		/// Multiplies the local scales down the parent chain and ignores every rotation. Under a
		/// rotated parent with unequal axes this differs from Unity, whose lossyScale comes from
		/// the world matrix. For example, a child turned 90° about z under a parent scaled (2, 1,
		/// 1) gets (2, 1, 1) here, where Unity gives about (1, 2, 1).
		/// </summary>
		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Matrix4x4 localToWorldMatrix {
			get { return Matrix4x4.TRS(position, rotation, lossyScale); }
		}

		// Moves along the object's own axes.
		public void Translate(Vector3 translation) {
			position = position + rotation * translation;
		}

		public void Rotate(Vector3 eulerAngles) {
			Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z, Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) {
			ApplyRotation(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo) {
			ApplyRotation(Quaternion.AngleAxis(angle, axis), relativeTo);
		}

		void ApplyRotation(Quaternion q, Space relativeTo) {
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		static Vector3 Divide(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}
}
