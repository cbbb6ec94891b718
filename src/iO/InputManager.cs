/*
 * Holds one shared instance that sums torque, scale and brake from every enabled ControlScheme on
 * its GameObject. It enables the player's stored scheme choice together with
 * StandardControlScheme. Each getter caches its sum. LateUpdate then sets the idle state from
 * those cached values, so Idle reflects the last queries made before that LateUpdate. Accessing
 * Instance when none exists builds a GameObject carrying StandardControlScheme and InputManager
 * and instantiates a prefab from Resources.
 */
using UnityEngine;

namespace iO {
	public class InputManager : MonoBehaviour {
		private const string CONTROLSKEY = "setting-controls-pref";
		public ControlScheme[] selectableControlSchemes;
		ControlScheme[] currentControlSchemes;
		
		/// <summary>
		/// Getter returns the stored index, or 0 if none is saved. Setter switches schemes first
		/// and then saves the index.
		/// </summary>
		public int PreferredControlScheme {
			get {
				return PlayerPrefs.GetInt(CONTROLSKEY, 0);
			}
			set {
				SwitchControlScheme(value);
				PlayerPrefs.SetInt(CONTROLSKEY, value);
			}
		}
		
		float cachedTorque;
		float cachedScale;
		float cachedBrake;
		bool freshInput;
		
		static InputManager instance;
	
		public static InputManager Instance {
			get {
				AssertExistence();
				return instance;
			}
		}

		static void AssertExistence() {
			if (instance == null) {
				GameObject go = new GameObject();
				go.AddComponent<StandardControlScheme>();
				// AddComponent runs Awake at once, and that sets instance. Because
				// selectableControlSchemes is empty on this new object, Awake's scheme switch does
				// nothing.
				instance = go.AddComponent<InputManager>();
				instance.name = typeof(InputManager).Name;
				
				Instantiate(Resources.Load("InControl", typeof(GameObject)));
			}
		}
		
		void Awake() {
			if (instance != null) {
				Debug.LogError("Multiple InputManagers present in the scene!", this);
			}
			instance = this;
			
			// Only ControlScheme components on this same GameObject are summed or disabled.
			currentControlSchemes = GetComponents<ControlScheme>();
			
			SwitchControlScheme(PreferredControlScheme);
			
			// Pushes the current help-overlay flag to every scheme found above.
			ShowHelpOverlay = showHelpOverlay;
		}
		
		void LateUpdate() {
			freshInput = !Mathf.Approximately(cachedTorque, 0f) ||
				!Mathf.Approximately(cachedScale, 0f) ||
				!Mathf.Approximately(cachedBrake, 0f);
		}
		
		public float GetTorqueAxis() {
			float f = 0;
			foreach(ControlScheme cs in currentControlSchemes) {
				if(cs.enabled) {
					f += cs.GetTorqueAxis();
				}
			}
			// Only torque is clamped to ±1. Scale and brake may exceed it: two swipes of 0.8 give
			// scale 1.6.
			if(f > 1) {
				f = 1;
			} else if(f < -1) {
				f = -1;
			}
			cachedTorque = f;
			return f;
		}
		
		public float GetScaleAxis() {
			float f = 0;
			foreach(ControlScheme cs in currentControlSchemes) {
				if(cs.enabled) {
					f += cs.GetScaleAxis();
				}
			}
			cachedScale = f;
			return f;
		}
		
		public float GetBrakeAxis() {
			float f = 0;
			foreach(ControlScheme cs in currentControlSchemes) {
				if(cs.enabled) {
					f += cs.GetBrakeAxis();
				}
			}
			cachedBrake = f;
			return f;
		}
		
		public void SwitchControlScheme(int index) {
			if(currentControlSchemes != null && selectableControlSchemes != null) {
				if(index < selectableControlSchemes.Length) {//otherwise ignore
					foreach(ControlScheme cs in currentControlSchemes) {
						cs.enabled = false;
					}
					// The chosen scheme is enabled after all are disabled, and
					// StandardControlScheme is then re-enabled, so controller input always adds to
					// the touch scheme. GetComponent requires a StandardControlScheme on this
					// GameObject.
					selectableControlSchemes[index].enabled = true;
					GetComponent<StandardControlScheme>().enabled = true;
				}
			}
		}
		
		bool showHelpOverlay;
		public bool ShowHelpOverlay {
			get {
				return showHelpOverlay;
			}
			set {
				showHelpOverlay = value;
				foreach(ControlScheme cs in currentControlSchemes) {
					cs.showHelpOverlay = value;
				}
			}
		}
		
		public bool Idle {
			get {
				return !freshInput;
			}
		}
		
		public bool IdleScale {
			get {
				// Calls GetScaleAxis, so reading this also updates cachedScale.
				return Mathf.Approximately(GetScaleAxis(), 0f);
			}
		}
	}
}
