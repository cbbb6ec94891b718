/*
 * Enables emission on each listed particle system only while the body's speed is above 1 unit per
 * second.
 */
using UnityEngine;

public class TricycleParticleTrails : MonoBehaviour {
	
	const float velocityThreshold = 1;
	
	public ParticleSystem[] particleSystems;
	
	void Update() {
		float velocity = rigidbody.velocity.magnitude;
		bool shouldBeOn = (velocity > velocityThreshold);
		
		for (int i = 0; i < particleSystems.Length; ++i)
		{
			particleSystems[i].enableEmission = shouldBeOn;
		}
	}
}
