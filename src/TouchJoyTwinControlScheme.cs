using UnityEngine;

// double joypad/thumbstick control, both do the same thing basically, +x = +torque, +y = +scale. Use to have control closer to center.
public class TouchJoyTwinControlScheme : ControlScheme
{
	public float deadZone = 0.2f;
	/// <summary>
	/// When true, stick centres are pinned every frame and touches only move the handles, not the
	/// origins.
	/// </summary>
	public bool fixedPosition = true; // use to force joysticks to be in place at startup (avoid weird animation effect)
	public bool centerY = true; // center vertically on screen
	public float margin = 20.0f; // distance from v and h hot corners for joypads
	public Vector2 areaSize = new Vector2(250.0f, 250.0f);
	public Vector2 handleSize = new Vector2(64.0f, 64.0f);
	
	public GUIStyle leftAreaStyle;
	public GUIStyle leftHandleStyle;
	public GUIStyle rightAreaStyle;
	public GUIStyle rightHandleStyle;
	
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
		if (Mathf.Abs(value) < deadZone)
		{
			value = 0.0f;
		}
		return value;
	}
	
	public override void Update()
	{
		if (fixedPosition)
		{
			if (centerY)
			{
				// Integer division: an odd screen height such as 1081 gives 540.
				leftOrigin.y = rightOrigin.y = Screen.height / 2;
			}
			
			// Each stick sits margin plus half its area from its side; example: margin 20, width
			// 250 gives x = 145 from the edge.
			leftOrigin.x = 0.0f + margin + areaSize.x / 2.0f; 
			rightOrigin.x = Screen.width - margin - areaSize.x / 2.0f;
		}

		// special touch handling goes here
		HandleTouches();

		torque = 0.0f;
		scale = 0.0f;

		if (leftFinger != -1)
		{
			Vector2 halfSize = areaSize / 2.0f;
			Vector2 vector = leftPos - leftOrigin;
			// Both sticks add into the same axes and are clamped afterwards, so two half-pushes in
			// one direction reach full value.
			torque += vector.x / halfSize.x;
			scale += vector.y / halfSize.y;
		}
		
		if (rightFinger != -1)
		{
			Vector2 halfSize = areaSize / 2.0f;
			Vector2 vector = rightPos - rightOrigin;
			torque += vector.x / halfSize.x;
			scale += vector.y / halfSize.y;
		}

		// Clamping after summing keeps each axis within -1..1 even when both sticks are pushed
		// fully.
		torque = Mathf.Clamp(torque, -1.0f, 1.0f);
		scale = Mathf.Clamp(scale, -1.0f, 1.0f);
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
			if (fixedPosition || (leftFinger != -1))
			{
				Vector2 center = new Vector2(leftOrigin.x, Screen.height - leftOrigin.y);				
				Vector2 halfSize = areaSize / 2.0f;
				Vector2 pos = center - halfSize;
				Rect areaRect = new Rect(pos.x, pos.y, areaSize.x, areaSize.y);
				
				GUI.Box(areaRect, string.Empty, leftAreaStyle);
	
				if (leftFinger != -1)
				{
					center.x = Mathf.Clamp(leftPos.x, areaRect.xMin, areaRect.xMax);
					center.y = Mathf.Clamp(Screen.height - leftPos.y, areaRect.yMin, areaRect.yMax);
					
					Rect handleRect = Rect(center, handleSize);
					
					GUI.Box(handleRect, string.Empty, leftHandleStyle);
				}
			}
			
			if (fixedPosition || (rightFinger != -1))
			{
				Vector2 center = new Vector2(rightOrigin.x, Screen.height - rightOrigin.y);
				Vector2 halfSize = areaSize / 2.0f;
				Vector2 pos = center - halfSize;
				Rect areaRect = new Rect(pos.x, pos.y, areaSize.x, areaSize.y);

				GUI.Box(areaRect, string.Empty, rightAreaStyle);
				
				if (rightFinger != -1)
				{
					center.x = Mathf.Clamp(rightPos.x, areaRect.xMin, areaRect.xMax);
					center.y = Mathf.Clamp(Screen.height - rightPos.y, areaRect.yMin, areaRect.yMax);
					
					Rect handleRect = Rect(center, handleSize);
					
					GUI.Box(handleRect, string.Empty, rightHandleStyle);
				}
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
				if (isLeft(t))
				{
					// left side of screen
					if (leftFinger == -1)
					{
						leftFinger = t.fingerId;
						leftPos = t.position;
						// With fixed sticks, a touch away from the centre gives an immediate
						// nonzero reading on its first frame.
						if (!fixedPosition)
						{
							leftOrigin = leftPos;
						}
					}
				}
				else
				{
					// right side of screen
					if (rightFinger == -1)
					{
						rightFinger = t.fingerId;
						rightPos = t.position;
						if (!fixedPosition)
						{
							rightOrigin = rightPos;
						}
					}
				}
			}
			else if (t.phase == TouchPhase.Moved)
			{
				if (t.fingerId == leftFinger)
				{
					leftPos = t.position;
				}
				else if (t.fingerId == rightFinger)
				{
					rightPos = t.position;
				}
			}
			else if (t.phase == TouchPhase.Ended || 
			         t.phase == TouchPhase.Canceled)
			{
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
		// Integer half of the width; a touch exactly at the middle counts as right.
		return t.position.x < (Screen.width / 2);
	}
}
