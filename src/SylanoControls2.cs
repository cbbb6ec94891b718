/*
 * Gives torque, brake and scale from four touch buttons placed in a row along the bottom edge:
 * left, right, top, bottom. Update repositions and polls them every frame and rebuilds all three
 * axes from their held states. OnGUI draws them.
 */
using UnityEngine;

public class SylanoControls2 : ControlScheme {
	public GUIContent left;
	public GUIContent right;
	public GUIContent top;
	public GUIContent bottom;
	public GUIStyle style;
	public float margin;

	public Rect leftButtonRect;
	public Rect rightButtonRect;
	public Rect topButtonRect;
	public Rect bottomButtonRect;

	TouchButton leftButton;
	TouchButton rightButton;
	TouchButton topButton;
	TouchButton bottomButton;

	float torque;
	float scale;
	float brake;

	void OnEnable() {
		leftButton = new TouchButton(leftButtonRect, left, style);
		rightButton = new TouchButton(rightButtonRect, right, style);
		topButton = new TouchButton(topButtonRect, top, style);
		bottomButton = new TouchButton(bottomButtonRect, bottom, style);
	}

	public override void Update ()
	{
		DoButtons();
	}

	void DoButtons() {
		// Each button sits one margin past the previous one's right edge and one margin above the
		// screen bottom, in GUI coordinates with y downward.
		leftButton.Area.x = 0f + margin;
		rightButton.Area.x = leftButton.Area.xMax + margin;

		leftButton.Area.y = Screen.height - margin - leftButton.Area.height;
		rightButton.Area.y = Screen.height - margin - rightButton.Area.height;

		topButton.Area.x = rightButton.Area.xMax + margin;
		topButton.Area.y = Screen.height - margin - topButton.Area.height;

		bottomButton.Area.x = topButton.Area.xMax + margin;
		bottomButton.Area.y = Screen.height - margin - bottomButton.Area.height;

		// All three axes are rebuilt from scratch each frame, so they follow only what is held
		// now.
		torque = 0f;
		scale = 0f;
		brake = 0f;

		leftButton.Update();
		rightButton.Update();
		topButton.Update();
		bottomButton.Update();

		// Left and right together give brake 1 with torque 0. Either one alone gives torque -1 or
		// +1.
		if(leftButton.GetButton() && rightButton.GetButton()) {
			brake = 1;
		} else {
			if(leftButton.GetButton()) {
				torque--;
			}
			
			if(rightButton.GetButton()) {
				torque++;
			}
		}

		// Top and bottom held together cancel to scale 0.
		if(topButton.GetButton()) {
			scale++;
		}

		if(bottomButton.GetButton()) {
			scale--;
		}
	}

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

	void OnGUI() {
		DrawHelpOverlay();
		leftButton.OnGUI();
		rightButton.OnGUI();
		topButton.OnGUI();
		bottomButton.OnGUI();
	}
}
