using UnityEngine;

public class PlayerCollisionHandler : MonoBehaviour
{
	Vector3 weightedAverageVelocity = Vector3.zero;

	const float shakeAmount = 0f;
	// the scale at which the shaking effect should be enabled
	const float shakeScaleThreshold = 0.1f;
	
	// the velocity that must be achieved before scale-induced shaking may occur
	const float shakeVelocityThreshold = 0.2f;
	
	const float collisionDirectionThreshold = 0.5f;
	const string lineName = "Line";
	const string ballName = "Ball light";
	const string transporterName = "Transporter Thingy";
	
	float difference;
	float volume;
	float maxVelocity;

	public delegate void CollisionDelegate(Collision collision);
	
	public event CollisionDelegate OnCollisionEnterEvent;
	public event CollisionDelegate OnCollisionStayEvent;
	public event CollisionDelegate OnCollisionExitEvent;
	bool collisionWithObject;
	
	Player player;
	CameraShaker camshaker;

	void Start ()
	{
		player = GetComponent<Player>();
		camshaker = Camera.main.GetComponent<CameraShaker>();
		// Bounce volume scales against 20% above the player's top speed, e.g. maxVelocity 50 gives
		// 60.
		maxVelocity = player.maxVelocity * 1.2f;
	}

	void FixedUpdate ()
	{
		// check if this is a collision caused by (small) scale
		float dotVelocity = Vector3.Dot(weightedAverageVelocity.normalized, rigidbody.velocity.normalized);
		
		// only shake when the cause of the collision has come from the scale...
		if (dotVelocity < collisionDirectionThreshold && player.Scale > shakeScaleThreshold)
		{
			float a = player.Scale * shakeAmount * rigidbody.velocity.magnitude;
			
			camshaker.Shake(a);
		}
		
		// This is a decaying sum, not a true average: 90% of the old value plus the current
		// velocity. Only its direction is used above.
		weightedAverageVelocity = weightedAverageVelocity * 0.9f + rigidbody.velocity;
	}

	void OnCollisionEnter (Collision collision)
	{
		CollisionSound (collision);
		if (OnCollisionEnterEvent != null) {
			OnCollisionEnterEvent(collision);
		}
	}
	
	void OnCollisionStay(Collision collision)
	{
		if (OnCollisionStayEvent != null) {
			OnCollisionStayEvent(collision);
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		if (OnCollisionExitEvent != null) {
			OnCollisionExitEvent(collision);
		}
	}
	
	float GetCollisionVelocity (Collision collision)
	{
		Vector3 pos = Vector3.zero;
		int numPos = collision.contacts.Length;
		if (numPos > 0) {
			int i = 0;
			for (i = 0; i < numPos; ++i) {
				pos += collision.contacts[i].point;
			}
			// After the loop i equals numPos, so this is the mean contact point. With no contacts
			// pos stays at the world origin.
			pos /= i;
		}
		Vector3 dirvec = pos - transform.position;
		dirvec.Normalize();
		// Speed toward the contact centre, with the sign dropped.
		float projectedVelocity = Mathf.Abs(-Vector3.Dot(dirvec,rigidbody.velocity));
		return projectedVelocity;
	}

	void CollisionSound (Collision opponent)
	{
		// Matched by exact GameObject name, so a renamed object plays no sound.
		switch (opponent.gameObject.name) {
		case ballName:
			if (SFXManager.Instance != null) {
				SFXManager.Instance.PlayOneTime("BallT");
			}
			break;
		case lineName:
			difference = GetCollisionVelocity (opponent);
			// The speed as a share of the limit, clamped to 0..1, e.g. limit 72 and speed 18 give 0.25.
			volume = Mathf.InverseLerp(0, maxVelocity, difference);
			if (SFXManager.Instance != null) {
				SFXManager.Instance.PlayOneTime("Bounce", volume, 1);
			}
			break;
		}
	}
}
