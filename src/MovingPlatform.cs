/*
 * Moves a rigidbody back and forth between two transforms. A coroutine waits timeOut, starts a leg
 * and the elevator sound, waits until the leg's time is up, then stops the sound and does the same
 * in the other direction. FixedUpdate does the actual movement, advancing currentTime and easing
 * the body from fromDestination to toDestination.
 */
using UnityEngine;
using System.Collections;

public class MovingPlatform : MonoBehaviour 
{	
	public Transform destination1;
	public Transform destination2;
    
	public float travelTime = 1f;
	public float timeOut = 1f;

	private float currentTime;
	
	private Vector3 fromDestination;
	private Vector3 toDestination;

	public string elevatorSound = "Elevator";
	
	IEnumerator Start () 
	{
		if (destination1 != null) {
			rigidbody.position = destination1.position;
		}
		// With equal endpoints the platform stays still until the first leg starts.
		fromDestination = toDestination = rigidbody.position;
		
		StartCoroutine(Movement());

		yield return null;
	}

	IEnumerator Movement() 
	{
		if (destination1 == null || destination2 == null) 
		{
			Debug.LogWarning("Platform destinations missing", this);
			yield break;
		}

		while (enabled) 
		{
			yield return new WaitForSeconds(timeOut);
			SFXManager.Instance.PlaySound(elevatorSound);
			fromDestination = destination1.position;
			toDestination = destination2.position;
			
			currentTime = 0f;
			// currentTime advances only in FixedUpdate, so this wait ends after travelTime of
			// physics time. Pausing the component freezes currentTime, which holds the wait here
			// until UnPauze.
			while (currentTime < travelTime) 
			{
				yield return null;
			}

			SFXManager.Instance.StopSound(elevatorSound);			

			yield return new WaitForSeconds(timeOut);
			SFXManager.Instance.PlaySound(elevatorSound);
			fromDestination = destination2.position;
			toDestination = destination1.position;
			
			currentTime = 0f;
			while (currentTime < travelTime) 
			{
				yield return null;
			}

			SFXManager.Instance.StopSound(elevatorSound);			
		}

		yield break;
	}

	
	private void FixedUpdate ()
	{
		currentTime += Time.fixedDeltaTime;
		Vector3 position = Util.SmoothStep(fromDestination, toDestination, currentTime/travelTime); 
		rigidbody.MovePosition(position);
	}

    private void OnDisable()
    {
		SFXManager.Instance.StopSound(elevatorSound);
	}

	public void Pauze() 
	{
		enabled = false;
    }

	public void UnPauze() 
	{
		enabled = true;
    }
}
