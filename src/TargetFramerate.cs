using UnityEngine;

public class TargetFramerate : MonoBehaviour {
    public int targetFramerate = 30;

	// Use this for initialization
	void Awake () {
        // Runs in Awake so the cap applies before the first frame of the scene.
        Application.targetFrameRate = targetFramerate;
	}
}
