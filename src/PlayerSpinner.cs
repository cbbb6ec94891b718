/*
 * Each frame derives a multiplier of a tenth of the body's speed, capped at 1; for example, speed
 * 25 gives 1.
 */
using UnityEngine;

public class PlayerSpinner : MonoBehaviour {
	
	const float velocityThreshold = 2;
	
	public GameObject spinner;
	
	void Update() {
		float velocity = rigidbody.velocity.magnitude;
		
		float multiplier = velocity / 10;
		if (multiplier > 1) {
			multiplier = 1;
		}
	}
}
