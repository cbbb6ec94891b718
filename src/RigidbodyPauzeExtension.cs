/*
 * Pauses and resumes a Rigidbody through a RigidbodyPauzed helper, which Pauze adds to the
 * GameObject on first use.
 */
using UnityEngine;

public static class RigidbodyPauzeExtension {

	public static void Pauze(this Rigidbody body){
		RigidbodyPauzed pauzer = body.gameObject.GetComponent<RigidbodyPauzed>();
		if(pauzer == null){
			pauzer = body.gameObject.AddComponent<RigidbodyPauzed>();
		}
		pauzer.Pauze();
	}
	
	public static void UnPauze(this Rigidbody body){
		RigidbodyPauzed pauzer = body.gameObject.GetComponent<RigidbodyPauzed>();
		// UnPauze does nothing on a body that was never paused.
		if(pauzer != null){
			pauzer.UnPauze();
		}
	}
	
}
