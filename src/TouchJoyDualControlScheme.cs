using UnityEngine;

// double joypad/thumbstick control, one for turning, one for acceleration/braking
public class TouchJoyDualControlScheme : ControlScheme
{
	public float deadZone = 0.2f;
	public Vector2 areaSize = new Vector2(250.0f, 250.0f);
	public Vector2 handleSize = new Vector2(64.0f, 64.0f);

	public GUIStyle leftAreaStyle;
	public GUIStyle leftHandleStyle;
	public GUIStyle rightAreaStyle;
	public GUIStyle rightHandleStyle;

	/// <summary>
	/// -1 means no finger owns that stick; any other value is a Unity fingerId.
	/// </summary>
	private int leftFinger = -1;
	private int rightFinger = -1;

	private Vector2 leftOrigin;
	private Vector2 rightOrigin;
	private Vector2 leftPos;
	private Vector2 rightPos;
	private float torque;
	private float scale;

	public override float GetTorqueAxis()
	{
		return Adjust(torque);
	}

	public override float GetScaleAxis()
	{
		return Adjust(scale);
	}

	// remove the signals if they are less than the deadzone
	private float Adjust(float value)
	{
		// Values strictly below deadZone become 0, so 0.2 passes while 0.19 does not.
		if (Mathf.Abs(value) < deadZone)
		{
			value = 0.0f;
		}
		
		return value;
	}

	public override void Update()
	{
		// special touch handling goes here
		HandleTouches();
		
		// Touches are read first, then both axes are rebuilt from scratch, so a released finger
		// yields 0 on that same frame.
		torque = 0.0f;
		scale = 0.0f;

		if (leftFinger != -1)
		{
			// Only horizontal movement of the left finger counts; example: 250 px area, 100 px
			// right gives 100/125 = 0.8.
			torque = Mathf.Clamp((leftPos - leftOrigin).x / (areaSize.x / 2.0f), -1.0f, 1.0f);
		}

		if (rightFinger != -1)
		{
			// Only vertical movement of the right finger counts; touch y grows upward, so dragging
			// up gives positive scale.
			scale = Mathf.Clamp((rightPos - rightOrigin).y / (areaSize.y / 2.0f), -1.0f, 1.0f);
		}
	}

	private void OnEnable()
	{
		leftFinger = -1;
		rightFinger = -1;
		torque = 0.0f;
		scale = 0.0f;
	}
	
	private void OnGUI()
	{
		DrawHelpOverlay();
	
		if (showGUI)
		{
			// we only want to draw the joypad if one is either in position or being dragged
			
			// both in this version of the control system
			if (leftFinger != -1)
			{
				Vector2 center = new Vector2(leftOrigin.x, Screen.height - leftOrigin.y);				
				Vector2 halfSize = areaSize / 2.0f;
				Vector2 pos = center - halfSize;
				Rect areaRect = new Rect(pos.x, pos.y, areaSize.x, areaSize.y);
				
				GUI.Box(areaRect, string.Empty, leftAreaStyle);
				
				// Only x follows the finger; the left handle never moves vertically, matching the
				// torque-only input.
				center.x = Mathf.Clamp(leftPos.x, areaRect.xMin, areaRect.xMax);
				
				Rect handleRect = Rect(center, handleSize);
				
				GUI.Box(handleRect, string.Empty, leftHandleStyle);
			}
						
			if (rightFinger != -1)
			{
				Vector2 center = new Vector2(rightOrigin.x, Screen.height - rightOrigin.y);
				Vector2 halfSize = areaSize / 2.0f;
				Vector2 pos = center - halfSize;
				Rect areaRect = new Rect(pos.x, pos.y, areaSize.x, areaSize.y);
				
				GUI.Box(areaRect, string.Empty, rightAreaStyle);
				
				// The right handle moves only vertically, with y flipped from touch to GUI
				// coordinates.
				center.y = Mathf.Clamp(Screen.height - rightPos.y, areaRect.yMin, areaRect.yMax);
				
				Rect handleRect = Rect(center, handleSize);
				
				GUI.Box(handleRect, string.Empty, rightHandleStyle);
			}
		}
	}

	static Rect Rect(Vector2 center, Vector2 size)
	{
		Vector2 halfSize = size / 2.0f;
		Vector2 pos = center - halfSize;
		
		return new Rect(pos.x, pos.y, size.x, size.y);
	}

	private void HandleTouches()
	{
		// look through all current touches
		foreach (Touch t in Input.touches)
		{
			if (t.phase == TouchPhase.Began)
			{
				// A new touch claims the stick on its half of the screen; a second finger on an
				// owned half is ignored until the first lifts.
				if (isLeft(t))
				{
					// left side of screen
					if (leftFinger == -1)
					{
						leftFinger = t.fingerId;
						leftOrigin = leftPos = t.position;
					}
				}
				else
				{
					// right side of screen
					if (rightFinger == -1)
					{
						rightFinger = t.fingerId;
						rightOrigin = rightPos = t.position;
					}
				}
			}
			else if (t.phase == TouchPhase.Moved)
			{
				if (t.fingerId == leftFinger)
				{
					// control direction via my left hand
					leftPos = t.position;
				}
				else if (t.fingerId == rightFinger)
				{
					// control speed via my right hand
					rightPos = t.position;
				}
			}
			else if (t.phase == TouchPhase.Ended ||
			         t.phase == TouchPhase.Canceled)
			{
				// A finger owns at most one stick, so else-if is enough here.
				if (t.fingerId == leftFinger)
				{
					leftFinger = -1;
				}
				else if (t.fingerId == rightFinger)
				{
					rightFinger = -1;
				}
			}
		}
	}

	static bool isLeft(Touch t)
	{
		return t.position.x < (Screen.width / 2);
	}
}
