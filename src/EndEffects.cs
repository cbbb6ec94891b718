/*
 * Plays the end-of-level animation. The player is teleported onto this object, held at a flattened
 * scale for one second, then pulsed and shrunk along a sine curve until it is deactivated. Both
 * particle objects are widened and set to emit particles that live longer. The camera is snapped
 * over the player.
 */
using UnityEngine;
using System.Collections;

public class EndEffects : MonoBehaviour {

	private static readonly Vector3 DefaultScale = new Vector3(1f, 0.5f, 1f);

	public GameObject particles;
	public GameObject particles2;
	
	public void Trigger() {
		StartCoroutine(TriggerRoutine());
    }

    IEnumerator TriggerRoutine()
    {
        float timer = 1f;

        Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        player.Teleport(player.transform.position, transform.position, false);
        player.transform.localScale = DefaultScale;
	
        particles.transform.localScale = new Vector3(2f, 0.1f, 2f);
        particles.particleSystem.emissionRate = 70f;
        particles.particleSystem.startLifetime = 4f;

        particles2.transform.localScale = new Vector3(2f, 0.1f, 2f);
        particles2.particleSystem.emissionRate = 70f;
        particles2.particleSystem.startLifetime = 4f;
        
        FollowCam maincamRef = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<FollowCam>();
        maincamRef.transform.position = player.transform.position - new Vector3(0f, 0f, 10f);

		float time = Time.timeSinceLevelLoad;
        int elseCount = 0;
		while (enabled) 
		{
			if (timer > 0f) 
			{
                timer -= Time.deltaTime;
                player.transform.localScale = DefaultScale;
			}
			else 
			{
                // The start time is captured only once, so the sine phase starts at zero when the
                // hold ends.
                if (elseCount < 1)
                {
                    elseCount++;
                    time = Time.timeSinceLevelLoad;

                }
				// The sine argument grows more negative over time, so scale falls from
				// DefaultScale and reaches zero when the sine hits -1/8, about 0.63 s after the
				// hold ends.
				player.transform.localScale = DefaultScale + DefaultScale*Mathf.Sin((time-Time.timeSinceLevelLoad)/5f)*8f;
				if (player.transform.localScale.magnitude < 0.05f) 
				{
					player.transform.gameObject.SetActive(false);
				}
			}
		
			yield return null;
		}
	}
}
