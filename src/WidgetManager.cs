/*
 * Keeps a LocalizeWidget's enabled flag in step with its object's activeInHierarchy, looking it up
 * on "ControlsInstructionText" while unset.
 */
using UnityEngine;

public class WidgetManager : MonoBehaviour {
	public LocalizeWidget lw;

	void Update(){
		if (lw != null) {
			if (lw.gameObject.activeInHierarchy == false && lw.enabled == true) {
				lw.enabled = false;
			}
			if (lw.gameObject.activeInHierarchy == true && lw.enabled == false) {
				lw.enabled = true;
			}
		} else {
			lw = GameObject.Find("ControlsInstructionText").GetComponent<LocalizeWidget>();
		}
	}
}
