/*
 * Turns emission of every listed particle system on while the body moves faster than 2 units per
 * second, and keeps it on while the Player is dying.
 */
using UnityEngine;

public class PlayerParticleTrails : MonoBehaviour {

    const float velocityThreshold = 2;

    public ParticleSystem[] particleSystems;
    
    void Update() {
        float velocity = rigidbody.velocity.magnitude;
        bool shouldBeOn = (velocity > velocityThreshold);

        if (GetComponent<Player>().dying)
        {
            shouldBeOn = true;
        }

        for (int i = 0; i < particleSystems.Length; ++i)
        {
            particleSystems[i].enableEmission = shouldBeOn;
        }
    }
}
