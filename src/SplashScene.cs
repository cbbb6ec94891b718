/*
 * Loads the scene after the current one in build order once 2.6 real-time seconds have passed
 * since Awake.
 */
using UnityEngine;

public class SplashScene : MonoBehaviour {
	
	private float timeNow;
	private float delay = 2.6f;
	
	void Awake() {
		timeNow = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
		if ( Time.realtimeSinceStartup - timeNow > delay )  {
			Application.LoadLevel(Application.loadedLevel+1);
		}
	}
}
