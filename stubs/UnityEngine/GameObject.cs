// Stand-in for UnityEngine's GameObject: keeps its components, tag and active state; activation and messages run through the Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions {
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		Transform ownTransform;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			tag = "Untagged";
			ownTransform = new Transform();
			ownTransform.gameObject = this;
			components.Add(ownTransform);
			Engine.Register(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
		/// its tag manager.
		/// </summary>
		public string tag { get; set; }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy {
			get {
				if (!activeSelfFlag) return false;
				Transform parent = ownTransform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		// True when this object is part of a prefab asset (its root was made with Engine.CreatePrefab).
		internal bool IsAsset { get { return ownTransform.root.gameObject.isAsset; } }
		internal bool IsLiveInScene { get { return !destroyed && !IsAsset && activeInHierarchy; } }

		public void SetActive(bool value) {
			if (value == activeSelfFlag) return;
			bool wasLive = IsLiveInScene;
			activeSelfFlag = value;
			Engine.ActivationChanged(this, wasLive);
		}

		public T AddComponent<T>() where T : Component {
			return (T)Engine.AddComponent(this, typeof(T));
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T) return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>() {
			List<T> result = new List<T>();
			foreach (Component c in components) {
				if (c is T) result.Add((T)(object)c);
			}
			return result.ToArray();
		}

		public T GetComponentInChildren<T>() {
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		// Depth first from this object, skipping inactive objects, as Unity does.
		public T[] GetComponentsInChildren<T>() {
			List<T> result = new List<T>();
			CollectInChildren(this, result);
			return result.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, List<T> result) {
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components) {
				if (c is T) result.Add((T)(object)c);
			}
			foreach (Transform child in go.transform.children) CollectInChildren(child.gameObject, result);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SendMessage(string methodName) {
			Engine.SendMessage(this, methodName, null, false);
		}

		public void SendMessage(string methodName, object value) {
			Engine.SendMessage(this, methodName, value, true);
		}

		// A message without a receiver is skipped silently whatever the option.
		public void SendMessage(string methodName, SendMessageOptions options) {
			Engine.SendMessage(this, methodName, null, false);
		}

		public void BroadcastMessage(string methodName) {
			Engine.BroadcastMessage(this, methodName);
		}

		/// <summary>
		/// Only whole names are compared here, while Unity also accepts a hierarchy path with
		/// slashes between a parent's and a child's name.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.LiveObjects()) {
				if (go.name == name) return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects()) {
				if (go.tag == tag) result.Add(go);
			}
			return result.ToArray();
		}
	}
}
