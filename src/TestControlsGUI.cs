/*
 * Shows one button per ControlScheme component on this GameObject, labelled with its type name.
 * Clicking a button disables every scheme and enables only that one.
 */
using UnityEngine;

public class TestControlsGUI : MonoBehaviour {
	
	ControlScheme[] controlSchemes;
	
	void Start() {
		// Collected once at Start, so schemes added later get no button.
		controlSchemes = GetComponents<ControlScheme>();
	}
	
	void OnGUI() {
		GUILayout.BeginHorizontal();
		for(int i = 0; i < controlSchemes.Length; i++) {
			ControlScheme cs = controlSchemes[i];
			if(GUILayout.Button(cs.GetType().Name, 
				GUILayout.MinHeight(50), GUILayout.MinWidth(50))) {
				EnableControlScheme(i);
			}
		}
		GUILayout.EndHorizontal();
    }
	
	void EnableControlScheme(int index) {
		foreach(ControlScheme cs in controlSchemes) {
			cs.enabled = false;
		}
		controlSchemes[index].enabled = true;
	}
}
