/*
 * Uses the gyroscope's gravity vector, remapped to the last landscape or upside-down orientation,
 * for torque. Touches override it: a touch on the left half brakes and zeroes torque, and one on
 * the right half sets scale to -1 in the lower half or +1 in the upper half. OnEnable and
 * OnDisable switch the gyro on and off. OnGUI can also show a debug readout of the raw and
 * remapped gravity.
 */
using UnityEngine;

public class TiltControlScheme : ControlScheme {

	public bool debug = false;
	
	public float deadZone = 0.2f;
	public float sensitivity = 5f;

	public Rect debugRect = new Rect(100f, 100f, 400f, 400f);


	float torque;
	float scale;
	float brake;
	
	DeviceOrientation currentOrientation;

	#region implemented abstract members of ControlScheme

	public override float GetTorqueAxis ()
	{
		return torque;
	}
	

	public override float GetScaleAxis ()
	{
		return scale;
	}
	
	public override float GetBrakeAxis ()
	{
		return brake;
	}

	public override void Update ()
	{
		// Only these three orientations are stored. Portrait and face up or down keep the previous
		// value.
		if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft ||
		   Input.deviceOrientation == DeviceOrientation.LandscapeRight ||
		   Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown) {
			currentOrientation = Input.deviceOrientation;
		}
		
		// TransformGyroToWorld returns a zero vector for any stored orientation it has no case
		// for, such as Portrait taken at enable, and then torque is 0.
		Vector3 worldGravity = TransformGyroToWorld(Input.gyro.gravity);
		// With sensitivity 5, gravity x of 0.1 gives 0.5 and is kept, while 0.03 gives 0.15 and
		// falls under the 0.2 dead zone. Torque is not clamped here.
		torque = Adjust(CalcTorque(worldGravity));
		scale = 0;
		brake = 0;
		
		// Touch positions are bottom-up, so y below half the height is the lower half and gives
		// scale -1. When several touches land on the right half, the last one sets scale.
		foreach(Touch t in Input.touches) {
			if(t.position.x < Screen.width/2) {
				torque = 0;
				brake = 1;
			} else {
				if(t.position.y < Screen.height/2) {
					scale = -1;
				} else {
					scale = 1;
				}
			}
		}
	}
	
	void OnGUI() {
		DrawHelpOverlay();
		
		if(debug) {
			Vector3 gravity = Input.gyro.gravity;
			Vector3 transformed = TransformGyroToWorld(gravity);
			
			string str = string.Empty;
				str += "gyro support:  " + SystemInfo.supportsGyroscope + System.Environment.NewLine;
				str += "gyro interval: " + Input.gyro.updateInterval + System.Environment.NewLine;
				str += "gravity: " + System.Environment.NewLine;
				str += gravity.x + System.Environment.NewLine;
				str += gravity.y + System.Environment.NewLine;
				str += gravity.z + System.Environment.NewLine;
				
				str += "transformed: " + System.Environment.NewLine;
				str += transformed.x + System.Environment.NewLine;
				str += transformed.y + System.Environment.NewLine;
				str += transformed.z + System.Environment.NewLine;
				
				str += "results: " + System.Environment.NewLine;
				str += torque + System.Environment.NewLine;
				str += scale + System.Environment.NewLine;
				str += brake;
				
			GUI.Box(debugRect, str);
		}
	}
	
	Vector3 TransformGyroToWorld(Vector3 input) {
		Vector3 retVal = Vector3.zero;
		
		// Each case swaps and negates gravity components so that x measures sideways tilt for that
		// hold. Any other orientation leaves all three components at 0.
		switch(currentOrientation) {
		case DeviceOrientation.LandscapeLeft :
			retVal.x = -input.y;
			retVal.y = input.z;
			retVal.z = input.x;
			break;
		case DeviceOrientation.LandscapeRight :
			retVal.x = -input.y;
			retVal.y = input.x;
			retVal.z = -input.z;
			break;
		case DeviceOrientation.PortraitUpsideDown:
			retVal.x = -input.y;
			retVal.y = -input.x;
			retVal.z = -input.z;
			break;
		}
		
		return retVal;
	}
	
	float CalcTorque(Vector3 gravity) {
		return gravity.x * sensitivity;
	}
	
	float CalcScale(Vector3 gravity) {
		return gravity.z * sensitivity;
	}
	
	float Adjust(float value) {
		if(Mathf.Abs(value) < deadZone) {
			value = 0;
		}
		return value;
	}
	
	#endregion

	/// <summary>
	/// Unity calls OnEnable and OnDisable as the scheme is switched on and off, so the gyro runs
	/// only while the scheme is enabled.
	/// </summary>
	void Start() {
		OnEnable();
	}
	
	void OnEnable() {
		Input.gyro.enabled = true;
		currentOrientation = Input.deviceOrientation;
	}
	
	void OnDisable() {
		Input.gyro.enabled = false;
	}
}
