/*
 * Spins an icon, then loads the next scene by build index once 1.6 seconds of real time have
 * passed since Awake.
 */
using UnityEngine;

public class LoadingBar : MonoBehaviour 
{
	public GameObject iconObject;
	float timeNow;
	public float rotationSpeed = 60;
	float delay = 1.6f;
	
	void Awake(){
		timeNow = Time.realtimeSinceStartup;
	}
	
	void Update () {
		RotateIcon(rotationSpeed);
		
		// realtimeSinceStartup ignores timeScale, so the delay holds even when the game is paused.
		if(Time.realtimeSinceStartup - timeNow > delay){
			Application.LoadLevel(Application.loadedLevel +1);
		}
	}
	
	void RotateIcon(float speed){
		// rotationSpeed is in degrees per second, since it is scaled by deltaTime.
		iconObject.transform.Rotate(Vector3.back * (speed * Time.deltaTime));
	}

	private static float Truncate(float value, int digits)
	{
		double mult = Mathf.Pow(10.0f, digits);
		double result = System.Math.Truncate(mult * value)/mult;
		return (float)result;
	}
}
