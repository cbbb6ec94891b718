/*
 * Drives the camera through three chained coroutines. It first idles until input starts or
 * idleDuration passes. It then eases onto the player over focusDuration and after that follows the
 * player for as long as it is enabled. Orthographic size tracks the player's x scale as
 * defaultSize × scaleMultiplier × scale, which is 8 at scale 1 with the defaults. Follow speed
 * rises with the player's speed.
 */
using UnityEngine;
using System.Collections;

public class FollowCam : MonoBehaviour
{
	private Player player;
	
	public float idleDuration = 3f;
	private float focusDuration = 1f;
	public float defaultDamping = 5f;
	public float sizeDamping = 8f;
	
	public float defaultSize = 10f;
	public float scaleMultiplier = 0.8f;
	public float velocityMultiplier = 0.4f;
	
	private float currentDamping = 1f;

	private void Awake() 
	{
		player = FindObjectOfType(typeof(Player)) as Player;
		gameObject.AddComponent<CameraShaker>();
	}
	
	void Start()
	{
		StartCoroutine(Idle());
	}
	

	IEnumerator Idle() 
	{
		float time = 0f;
		
		//wait until start button is pushed or timer has reached idleDuration
		while (time < idleDuration && iO.InputManager.Instance.Idle) 
		{
			yield return null;
			time += Time.deltaTime;
		}
		
		StartCoroutine(Focus());
	}
	
	IEnumerator Focus() 
	{
		
		float time = 0f;
		float startCamSize = camera.orthographicSize;
		Vector3 startPos = transform.position;
		while (time < focusDuration) 
		{
			float t = time/focusDuration;
			
			Vector3 targetpos = player.transform.position;
			// Keeping the start z preserves the camera's depth while x and y ease toward the
			// player.
			targetpos.z = startPos.z;

			transform.position = Util.SmoothStep(startPos, targetpos, t);
			
			float targetsize = defaultSize*scaleMultiplier*player.transform.localScale.x;
			camera.orthographicSize = Mathf.SmoothStep(startCamSize, targetsize, t);
			yield return null;
			time += Time.deltaTime;
		}
		
		StartCoroutine(Follow());
	}

	IEnumerator Follow() 
	{
		while (enabled) 
		{
			Vector3 targetpos = player.transform.position;
			Vector3 currentPos = transform.position;
			targetpos.z = currentPos.z;
			transform.position = Vector3.Lerp(currentPos, targetpos, currentDamping*Time.deltaTime);
			float targetsize = defaultSize*scaleMultiplier*player.transform.localScale.x;
	   		camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, targetsize, sizeDamping*Time.deltaTime);
			// With the defaults, speed 10 gives sqrMagnitude 100 and log10 of 2, so damping is 5 ×
			// 2 × 0.4 = 4. Slower speeds fall back to the floor of 1. The new value is used by the
			// next frame's lerp.
			currentDamping = Mathf.Max(1f, defaultDamping*Mathf.Log10(player.rigidbody.velocity.sqrMagnitude)*velocityMultiplier);
			yield return null;
		}
	}
}
