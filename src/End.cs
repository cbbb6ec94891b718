/*
 * Finishes the level when the player reaches this object. The player is frozen and disabled and
 * the camera shakes. The completion particles and the End sound play, the level timer stops, the
 * end effects start and the in-game buttons are hidden. LevelManager is told to complete the level
 * one second later, and Update lets the cancel button skip that wait.
 */
using UnityEngine;

public class End : MonoBehaviour
{
	private const float delay = 1f;
	private const float camShakeRadius = 0.2f;

	public ParticleSystem[] completedParticleSystems;
	private CameraShaker camshaker;
	private bool didInvokeEnd = false;
	private EndEffects endEffects;
	private int count;

	void Start ()
	{
		camshaker = Camera.main.GetComponent<CameraShaker>();
		endEffects = GetComponent<EndEffects>();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player") 
		{
			// Making the player kinematic stops the physics engine from moving it any further.
			other.rigidbody.isKinematic = true;
			Player p = other.GetComponent<Player>();
			p.ended = true;
			p.enabled = false;
			
			camshaker.Shake(camShakeRadius);

			foreach (ParticleSystem p2 in completedParticleSystems) 
			{
				p2.enableEmission = true;
				p2.Play(true);
			}

			if (SFXManager.Instance != null) {
				SFXManager.Instance.PlayOneTime("End");
			}
			if (LevelManager.Instance != null) 
			{
				didInvokeEnd = true;
				LevelManager.Instance.Invoke("CompleteLevel", delay);
            }

			if (LevelTimer.Instance != null) {
				LevelTimer.Instance.Stop();
            }

            if(endEffects != null)
                endEffects.Trigger();

			this.Invoke ("DisableInGameButtons", 0f);
        }
    }
	
    private void Update()
    {
		if (ControllerInputMapper.GetCancelButton())
		{
            // Pressing cancel while the end is still waiting skips the one second delay and
            // completes the level at once, once per press.
            count++;

			// IsInvoking is false once CompleteLevel has already run, so a press after that point
			// does nothing.
			if (didInvokeEnd && count == 1 && LevelManager.Instance.IsInvoking("CompleteLevel"))
			{
				LevelManager.Instance.CancelInvoke();
				LevelManager.Instance.CompleteLevel();
			}
        }
        else count = 0;
    }

	void OnCollisionEnter(Collision collision) {
		// Solid colliders are sent through the same end logic as triggers.
		OnTriggerEnter(collision.collider);
	}

	void DisableInGameButtons() {
	
		InGameButtons b = FindObjectOfType(typeof(InGameButtons)) as InGameButtons;
		if (b != null) {
			NGUITools.SetActive(b.gameObject, false);
		}
	}
}
