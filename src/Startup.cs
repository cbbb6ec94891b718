using UnityEngine;

public class Startup : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Loads the scene that follows this one in the build order.
        Application.LoadLevel(Application.loadedLevel + 1);
	}
}
