/*
 * While the player is inside this trigger, its scale is capped at maxScale; the cap is lifted when
 * it leaves.
 */
using UnityEngine;

public class LimitPlayerSizeTrigger : MonoBehaviour 
{	
	public float maxScale = 1f;

	private void OnTriggerEnter (Collider collider)
	{
		Player player = collider.GetComponentInChildren <Player> ();

		if (player != null) 
		{
			player.SetTempScaleLimit (maxScale);
        }
    }

	private void OnTriggerExit (Collider collider) 
	{
		Player player = collider.GetComponentInChildren <Player> ();
		
		if (player != null) 
		{
			player.RemoveTempScaleLimit ();
		}
	}
}
