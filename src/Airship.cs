/*
 * Moves a rigidbody along the world x axis in a repeating four-state cycle. It pushes forward
 * until x velocity reaches highspeed, then coasts for timeathighspeed seconds. Next it pushes
 * backward until x velocity falls to lowspeed, then waits timeatlowspeed seconds before starting
 * again. Every frame it also holds the body at y = 0, z = 0 with no rotation.
 */
using UnityEngine;

public class Airship : MonoBehaviour {

	public float lowspeed;
	public float highspeed;
	public float speedupforce;
	public float slowdownforce;
	public float timeathighspeed;
	public float timeatlowspeed;

	//Status functions like this:
	private int status;
	//1: up speed
	//2: high
	//3: down speed
	//4: at low (timeAtLowSpeed)

	private float timer;

	void Awake () 
	{
		status = 1;
		timer = 0;
	}

	void Update ()
	{
		timer += Time.deltaTime;

		if (status == 1)
		{
			if (rigidbody.velocity.x >= highspeed)
			{
				status = 2;
				timer = 0;
			}
			else
			{
				rigidbody.AddForce (speedupforce, 0, 0);
			}
		}
		else if (status == 2)
		{
			if (timer >= timeathighspeed)
			{
				status = 3;
				timer = 0;
			}
		}
		else if (status == 3)
		{
			if (rigidbody.velocity.x <= lowspeed)
			{
				status = 4;
				timer = 0;
			}
			else
			{
				rigidbody.AddForce (-slowdownforce, 0, 0);
			}
		}
		else if (status == 4)
		{
			if (timer >= timeatlowspeed)
			{
				status = 1;
				timer = 0;
			}
		}

		// These lines run after the state step in every state, so forces only ever change motion
		// along x.
		rigidbody.rotation = Quaternion.identity;
		rigidbody.position = new Vector3 (rigidbody.position.x, 0, 0);
		rigidbody.velocity = new Vector3 (rigidbody.velocity.x, 0, 0);
	}
}
