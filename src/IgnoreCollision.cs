using UnityEngine;

public class IgnoreCollision : MonoBehaviour 
{
	
	public Collider ToIgnore;

	//Ignores collison between this gameobject and the one referenced in the variable ToIgnore (Can be circular, needs to be set only on one side).
	void Start () 
	{
		if (ToIgnore == null) 
		{
			return;
		}

		// Ignoring works both ways, so only one of the two objects needs this component.
		Physics.IgnoreCollision(collider, ToIgnore);
	}
}
