/*
 * Shrinks the object's scale uniformly when its X scale exceeds the screen width in pixels.
 */
using UnityEngine;

public class SplashLogo : MonoBehaviour 
{
	void Awake () {
		
		Vector3 imgSize = transform.localScale;
		
		if ( imgSize.x > Screen.width ) {
			float scaleFactor = Screen.width / imgSize.x;
			transform.localScale = imgSize * scaleFactor;
		}
	}
}
