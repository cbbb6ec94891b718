using UnityEngine;

/// <summary>
/// When using this and calling Pauze() and UnPauze() the rigidbody is set kinematic.
/// This is quite a bit faster then using body.Sleep() and body.WakeUp();
/// </summary>
[RequireComponent (typeof (Rigidbody))]
public class RigidbodyPauzed : MonoBehaviour {
	
	bool pauzed = false;
	bool kinematic;
	bool sleeping;
	Vector3 velocity;
	Vector3 angularVelocity;
	
	
	public void Pauze(){
		// Repeated Pauze calls are ignored, so the first saved state is kept.
		if(pauzed == false){
			kinematic = rigidbody.isKinematic;
			// A body that was already kinematic is left alone and stays kinematic after UnPauze.
			if(kinematic == false){
				sleeping = rigidbody.IsSleeping();
				velocity = rigidbody.velocity;
				angularVelocity = rigidbody.angularVelocity;
				
				// The sleeping flag saved above decides whether UnPauze wakes the body.
				rigidbody.Sleep();
				rigidbody.isKinematic = true;
			}	
			pauzed = true;
		}
	}
	
	public void UnPauze(){
		if(pauzed == true){
			if(kinematic == false){
				rigidbody.isKinematic = false;
				if(sleeping == false){
					rigidbody.WakeUp();
				}
				// Restored after isKinematic is cleared, since kinematic bodies ignore velocity.
				rigidbody.velocity = velocity;
				rigidbody.angularVelocity = angularVelocity;
			}
			pauzed = false;
		}
	}
	
}
