/*
 * Plays the Bounce sound when two balls with the same name collide, once per hit.
 */
using UnityEngine;

public class BallCollider : MonoBehaviour 
{
    private string BallName;

    void Awake()
    {
        this.BallName = this.transform.name;
    }

	private void OnCollisionEnter (Collision collision) 
	{
		// Both balls receive this event, so only the one with the lower instance ID plays the
		// sound.
		if (collision.transform.name == this.BallName && collision.gameObject.GetInstanceID() > this.gameObject.GetInstanceID())
		{
			if (SFXManager.Instance != null)
				SFXManager.Instance.PlayOneTime("Bounce");
		}
	}
}
