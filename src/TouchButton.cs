/*
 * Tracks a rectangular on-screen button from touches. Update must run once per frame before the
 * getters. It records whether any active touch lies in Area, and compares that with the previous
 * frame to set one-frame down and up edges. OnGUI draws Area with the given content and style.
 */
using UnityEngine;

public class TouchButton {

	
	public Rect Area;
	public GUIContent Content;
	public GUIStyle Style;
	
	bool lastFrame;
	bool currentFrame;
	
	bool down;
	bool up;
	
	public TouchButton(Rect area, GUIContent content, GUIStyle style) {
		Area = area;
		Content = content;
		Style = style;
		
		Reset();
	}
	
	public bool GetButtonDown() {
		return down;
	}
	
	public bool GetButtonUp() {
		return up;
	}
	
	public bool GetButton() {
		return currentFrame;
	}
	
	public void Update() {
		lastFrame = currentFrame;
		currentFrame = false;
		for(int i = 0; i < Input.touchCount; i++) {
			Touch t = Input.touches[i];

			// Ended and Canceled touches are skipped, so the button reads released on the frame
			// the finger lifts.
			if(t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved || t.phase == TouchPhase.Began) {
				Vector2 position = t.position;
				// Flipped to top-left origin to match the GUI Rect that Area is drawn with.
				position.y = Screen.height - position.y;
				if(Area.Contains(position)) {
					currentFrame = true;
					break;
				}
			}
		}
		
		// Each edge is true for exactly one Update after the held state changes.
		down = !lastFrame && currentFrame;
		up = lastFrame && !currentFrame;
		
	}
	
	public void Reset() {
		lastFrame = false;
		currentFrame = false;
		down = false;
		up = false;
	}
	
	public void OnGUI() {
		GUI.Box(Area, Content, Style);
	}
}
