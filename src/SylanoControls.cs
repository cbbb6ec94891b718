/*
 * Drives torque and brake with two touch buttons along the bottom-left of the screen, and scale
 * with vertical swipes. Update lays out and polls the buttons first and then processes swipes,
 * which skip touches that begin inside either button. Pressing both buttons gives brake 1 with
 * torque 0. Pressing one gives torque -1 or +1. Scale is the sum of each tracked finger's vertical
 * offset from its start, scaled over half the swipe area and dead-zoned. OnGUI draws the help
 * overlay and both buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class SylanoControls : ControlScheme {
	public const float swipeAreaInInches = 3f;
	public const float deadZone = 0.2f;

	const float deltaThreshold = 4f;
	
	public GUIContent left;
	public GUIContent right;
	public GUIStyle style;
	
	public float margin;
	
	public Rect leftButtonRect;
	public Rect rightButtonRect;
	
	/// <summary>
	/// Defaults to 256 px. OnEnable replaces it with 3 inches' worth of pixels when the screen
	/// reports a dpi.
	/// </summary>
	float swipeArea = 256f;
	
	TouchButton leftButton;
	TouchButton rightButton;

	/// <summary>
	/// One history per swiping finger, keyed by fingerId, in top-left-origin pixels. Entries are
	/// removed when the touch ends or is cancelled.
	/// </summary>
	Dictionary<int, TouchHistory> touches = new Dictionary<int, TouchHistory>();
		
	float torque;
	float scale;
	float brake;
	
	void OnEnable() {
		// Buttons are rebuilt on each enable from the inspector rects, so only their widths and
		// heights are kept. DoButtons recomputes their positions every frame.
		leftButton = new TouchButton(leftButtonRect, left, style);
		rightButton = new TouchButton(rightButtonRect, right, style);
		// Screen.dpi is 0 when the density is unknown; the last area (256 px at start) stays then.
		if(Screen.dpi != 0) {
			swipeArea = Screen.dpi * swipeAreaInInches;
		}

		touches.Clear();
	}
	
	public override void Update ()
	{

		// Buttons come first because DoSwipes tests touches against the button areas placed for
		// this frame.
		DoButtons();
		DoSwipes();
	}

	
	void DoButtons() {

		// Areas are in GUI coordinates with y downward. Left sits one margin from the left edge,
		// and right sits one margin past left's right edge, both one margin above the bottom.
		leftButton.Area.x = 0f + margin;
		rightButton.Area.x = leftButton.Area.xMax + margin;
		
		leftButton.Area.y = Screen.height - margin - leftButton.Area.height;
		rightButton.Area.y = Screen.height - margin - rightButton.Area.height;
		
		// Torque and brake are rebuilt from the button states each frame. Scale is rebuilt in
		// DoSwipes.
		torque = 0f;
		brake = 0f;

		
		leftButton.Update();
		rightButton.Update();
		
		// Both pressed means brake only, and torque stays 0.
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
	}
	
	void DoSwipes() {
		for (int i = 0; i < Input.touchCount; i++) {
			Touch t = Input.touches[i];
			
			bool started = touches.ContainsKey(t.fingerId);
			
			Vector2 position = t.position;
			// screen coordinates are swist; y=0 is at the bottom
			position.y = Screen.height - position.y;
			
			// Touches that begin on a button are never tracked, so pressing a button does not
			// change scale. A touch that begins elsewhere and slides onto a button is still
			// tracked.
			if (t.phase == TouchPhase.Began && !leftButton.Area.Contains(position) && !rightButton.Area.Contains(position) && !started) {
				TouchHistory th = new TouchHistory();
				th.startPosition = position;
				th.currentPosition = position;
				touches.Add(t.fingerId, th);
			} else if (t.phase == TouchPhase.Moved && started) {
				TouchHistory th = touches[t.fingerId];
				
				Vector2 delta = position - th.startPosition;
				
				if(Mathf.Abs(t.deltaPosition.y) > deltaThreshold) {
					// Unlike SwipeControls, a vertical reversal resets the whole start point, x
					// included. Only y feeds the result here.
					if(delta.y > 0 && -t.deltaPosition.y < 0 || delta.y < 0 && -t.deltaPosition.y > 0) {
						th.startPosition = position;
					}
				}
				
	
				
				th.currentPosition = position;
				th.previousDelta = t.deltaPosition;
	
  			} else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
				if(started) {
  					touches.Remove(t.fingerId);
				}
  			}
  		}
		
		scale = 0f;
		foreach(TouchHistory th in touches.Values) {
			// Only vertical motion counts. For example, an upward drag of 60 px with a 256 px area
			// gives -(-60)/128 ≈ 0.47.
			float f = th.currentPosition.y - th.startPosition.y;
			scale += DeadZoneAdjust(Mathf.Clamp(-f / (swipeArea/2f), -1f, 1f));
		}
	}
	
	void DoSwipes2() {
		for (int i = 0; i < Input.touchCount; i++) {
			Touch t = Input.touches[i];
			
			bool started = touches.ContainsKey(t.fingerId);
			
			Vector2 position = t.position;
			// screen coordinates are swist; y=0 is at the bottom
			position.y = Screen.height - position.y;
			
			if (t.phase == TouchPhase.Began && !leftButton.Area.Contains(position) && !rightButton.Area.Contains(position) && !started) {
				TouchHistory th = new TouchHistory();
				th.startPosition = position;
				th.currentPosition = position;
				touches.Add(t.fingerId, th);
			} else if (t.phase == TouchPhase.Moved && started) {
				TouchHistory th = touches[t.fingerId];
				
				Vector2 delta = position - th.startPosition;
				
				if(Mathf.Abs(t.deltaPosition.y) > deltaThreshold) {
					if(delta.y > 0 && -t.deltaPosition.y < 0 || delta.y < 0 && -t.deltaPosition.y > 0) {
						th.startPosition = position;
					}
				}
				
	
				
				th.currentPosition = position;
				th.previousDelta = t.deltaPosition;
	
  			} else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
				if(started) {
  					touches.Remove(t.fingerId);
				}
  			}
  		}
		
		foreach(TouchHistory th in touches.Values) {
			float s = scale;
			float f = th.currentPosition.y - th.startPosition.y;
			float d = swipeArea/2f;
			float n = -f/d;
			scale = DeadZoneAdjust(n);
			scale = Mathf.Clamp(s + scale/2f, -1f, 1f);
		}
	}
	
	float DeadZoneAdjust(float value) {
		if(Mathf.Abs(value) < deadZone) {
			value = 0;
		}
		return value;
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
	}
}

/// <summary>
/// Per-finger swipe record used by SylanoControls, with positions in flipped top-left-origin
/// pixels.
/// </summary>
class TouchHistory {
	public Vector2 startPosition;
	public Vector2 currentPosition;
	public Vector2 previousDelta;
}
