/*
 * Emits sparks and plays speedUpSound at the player's first contact point while the player moves
 * faster than minVelocity and Up or W is held. Start finds the Player-tagged object, hooks
 * OnCollision to its collision handler's enter and stay events, and keeps the particle system's
 * initial size, lifetime and colour. FixedUpdate keeps this object parented to the player at unit
 * world scale.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayerCollisionSparks : MonoBehaviour
{
    public AudioClip speedUpSound;
    Player player;
	Rigidbody playerbody;
	ParticleSystem sys;
	
	float startSize;
	float startLifetime;
	Color startColor;
	
	const float inheritVelocity = 0.3f;
	const float randomnessDegrees = 15;
	const float minTorque = 0.5f;
    const float minVelocity = 14f;

	// Use this for initialization
	void Start ()
	{
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<Player>();
        playerbody = player.rigidbody;
		PlayerCollisionHandler collisionHandler = player.GetComponent<PlayerCollisionHandler> ();
		collisionHandler.OnCollisionEnterEvent += OnCollision;
		collisionHandler.OnCollisionStayEvent += OnCollision;
		sys = GetComponent<ParticleSystem> ();
		startSize = sys.startSize;
		startLifetime = sys.startLifetime;
		startColor = sys.startColor;
	}

	void FixedUpdate ()
	{
		transform.parent = null;
		transform.localScale = Vector3.one;
		transform.parent = player.transform;
	}

	void OnCollision (Collision collision)
	{
		//surface inside which we will place our new smoke objects
		ContactPoint cp = collision.contacts [0];

		Vector3 angV = playerbody.velocity;

		// Comparing squared values avoids a square root: the limit 14 becomes 196, so any speed
		// above 14 passes.
		if(angV.sqrMagnitude > minVelocity*minVelocity){

            if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
            {
                //this is the vector that will be used for initial particle velocity, so tailor publicly
                Vector3 newVelocity = playerbody.velocity * inheritVelocity;

                // randomize the direction
                float randomAngle = ((Random.value - .5f) * 2) * randomnessDegrees;
                newVelocity = Quaternion.AngleAxis(randomAngle, Vector3.forward) * newVelocity;

                sys.Emit(cp.point, newVelocity, startSize * playerbody.transform.localScale.x, startLifetime, startColor);
                // Both the enter and stay events call this method, so the sound can play on every
                // physics step of sustained contact.
                audio.PlayOneShot(speedUpSound);
            }
		}
	}
}
