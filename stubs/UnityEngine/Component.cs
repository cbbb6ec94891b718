// Stand-in for UnityEngine's Component and Behaviour: the part of a GameObject, its lookups and shortcut properties; enabled sends OnEnable/OnDisable.
namespace UnityEngine {
	public class Component : Object {
		internal GameObject owner;
		internal bool awoken;

		public GameObject gameObject {
			get { return owner; }
			internal set { owner = value; }
		}

		/// <summary>
		/// A component removed with Destroy keeps its owner here, so transform and gameObject still
		/// answer, where Unity throws MissingReferenceException.
		/// </summary>
		public Transform transform { get { return owner.transform; } }

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Behaviour : Component {
		bool enabledFlag = true;
		// True while OnEnable has been sent and OnDisable not yet.
		internal bool enableNotified;

		public bool enabled {
			get { return enabledFlag; }
			set {
				if (value == enabledFlag) return;
				enabledFlag = value;
				Engine.EnabledChanged(this);
			}
		}

		internal void SetEnabledSilently(bool value) {
			enabledFlag = value;
		}
	}
}
