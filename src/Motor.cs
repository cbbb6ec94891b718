using UnityEngine;

public class Motor : MonoBehaviour 
{	
	public Space space; 
	public Vector3 axis = Vector3.right;

	public float speed = 1f;

	void Update () 
    {
		// The rotor loop plays while a motor runs; PlaySound leaves a playing loop alone.
		if(SFXManager.Instance != null)
			SFXManager.Instance.PlaySound("Rotor");
		// speed is in degrees per second around the axis, in the chosen space.
		transform.Rotate (axis, speed * Time.deltaTime, space);
	}

    private void OnDisable()
    {
		// Stops the shared rotor sound even if other motors are still running.
		if(SFXManager.Instance != null)
			SFXManager.Instance.StopSound("Rotor");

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
