using UnityEngine;

public class ResetRotation : MonoBehaviour {

	/// <summary>
	/// Runs after Update, so any rotation applied this frame is overridden before rendering. The
	/// world rotation stays identity even under a rotated parent.
	/// </summary>
	public void LateUpdate() {
		if (transform.rotation != Quaternion.Euler (0, 0, 0)) {
			transform.rotation = Quaternion.Euler (0, 0, 0);
		}
	}
}
