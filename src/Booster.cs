/*
 * Pushes the last rigidbody that touched this object along the object's local right direction
 * every physics step, until that body stops touching it.
 */
using UnityEngine;

public class Booster : MonoBehaviour 
{
	public ForceMode forceMode;

	public float force = 1.0f;

	private Rigidbody target;

	private void OnCollisionEnter (Collision collision)
	{
		if (this.rigidbody)
		{
			this.target = collision.rigidbody;
		}
	}
	
	private void OnCollisionExit (Collision collision)
	{
		if (collision.rigidbody == this.target)
		{
			this.target = null;
		}
	}

	private void FixedUpdate ()
	{
		if (this.target)
		{
			this.target.AddForce(transform.right * this.force, this.forceMode);
		}
	}
}
