/*
 * Turns finger drags into torque (horizontal) and scale (vertical). Each frame, Update keeps one
 * record per finger with its start and current position in top-left-origin pixels. It then adds up
 * every tracked finger's offset from its start, scaled to ±1 over half the swipe area, and the
 * getters return those sums. When a finger reverses direction fast enough, its start point moves
 * to where it is, so the offset begins again from zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwipeControls : ControlScheme {
	public const float swipeAreaInInches = 3f;
	public const float deadZone = 0.2f;
	/// <summary>
	/// Pixels per frame that a touch must move before a reversal resets its start point.
	/// </summary>
	const float deltaThreshold = 4f;
	
	float torque;
	float scale;
	
	/// <summary>
	/// Full deflection needs half this distance. At 100 dpi the area is 300 px, so a 150 px drag
	/// gives ±1.
	/// </summary>
	float swipeArea = 256f;
	
	class TouchHistory {
		public Vector2 startPosition;
		public Vector2 currentPosition;
		public Vector2 previousDelta;
	}

	Dictionary<int, TouchHistory> touches = new Dictionary<int, TouchHistory>();
	
	void OnEnable() {
		// Screen.dpi is 0 when the density is unknown; the last area (256 px at start) stays then.
		if(Screen.dpi != 0) {
			swipeArea = Screen.dpi * swipeAreaInInches;
		}
		
		touches.Clear();
	}
	
	public override void Update ()
	{
		DoSwipes();
	}
	
	
	void DoSwipes() {
		for (int i = 0; i < Input.touchCount; i++) {
			Touch t = Input.touches[i];
			
			bool started = touches.ContainsKey(t.fingerId);
			
			Vector2 position = t.position;
			// screen coordinates are swist; y=0 is at the bottom
			position.y = Screen.height - position.y;
			
			// A Began touch whose fingerId is already tracked is ignored, so the first start point
			// is kept.
			if (t.phase == TouchPhase.Began && !started) {
				TouchHistory th = new TouchHistory();
				th.startPosition = position;
				th.currentPosition = position;
				touches.Add(t.fingerId, th);
			} else if (t.phase == TouchPhase.Moved && started) {
				TouchHistory th = touches[t.fingerId];
				
				Vector2 delta = position - th.startPosition;
				
				if(Mathf.Abs(t.deltaPosition.y) > deltaThreshold) {
					// deltaPosition.y is in Unity's bottom-up coordinates while position.y has
					// been flipped, hence the negation. The start resets when the drag so far and
					// this frame's motion point opposite ways.
					if(delta.y > 0 && -t.deltaPosition.y < 0 || delta.y < 0 && -t.deltaPosition.y > 0) {
						th.startPosition.y = position.y;
					}
				}
				
				if(Mathf.Abs(t.deltaPosition.x) > deltaThreshold) {
					if(delta.x > 0 && t.deltaPosition.x < 0 || delta.x < 0 && t.deltaPosition.x > 0) {
						th.startPosition.x = position.x;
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
		
		// calculate torque and scale
		torque = 0;
		scale = 0;
		foreach(TouchHistory th in touches.Values) {
			Vector2 deltaPosition = th.currentPosition - th.startPosition;

			// Swipe area 300: a 75 px drag right gives 75/150 = 0.5 torque. Each finger is clamped
			// on its own, so two fingers can sum past 1.
			torque += DeadZoneAdjust(Mathf.Clamp(deltaPosition.x / (swipeArea/2f), -1f, 1f));
			// Negated because flipped y grows downward, so an upward drag gives positive scale.
			scale += DeadZoneAdjust(Mathf.Clamp(-deltaPosition.y / (swipeArea/2f), -1f, 1f));
		}
	}
	
	float DeadZoneAdjust(float value) {
		// Values under 0.2 become 0 and larger ones pass through unchanged, so the output jumps
		// from 0 to 0.2.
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
	
	void OnGUI() {
		DrawHelpOverlay();
	}
}
