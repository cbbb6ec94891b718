using UnityEngine;

// touch input system that uses joypads on the left and right hand sides of the screen
public class TouchSidesControlScheme : ControlScheme
{
	public float deadZone = 0.2f;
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
	private float brake;

	public override float GetTorqueAxis()
	{
		return Adjust(torque);
	}
	
	public override float GetScaleAxis()
	{
		return Adjust(scale);
	}

	public override float GetBrakeAxis()
	{
		// Brake is not dead-zoned; it is only 0 or 1.
		return brake;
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
		// special touch handling goes here
		HandleTouches();
		
		torque = 0.0f;
		scale = 0.0f;
		brake = 0.0f;

		// left
		if (leftFinger != -1)
		{
			// Holding a side steers toward it regardless of drag; both sides together sum to zero
			// torque.
			torque += -1.0f;
			Vector2 halfSize = areaSize / 2.0f;
			Vector2 vector = leftPos - leftOrigin;
			// Each side's vertical drag is dead-zoned separately before summing, then the sum is
			// dead-zoned again in GetScaleAxis.
			scale += Adjust(Mathf.Clamp(vector.y / halfSize.y, -1.0f, 1.0f));
		}
		
		// right
		if (rightFinger != -1)
		{
			torque += 1.0f;
			Vector2 halfSize = areaSize / 2.0f;
			Vector2 vector = rightPos - rightOrigin;
			scale += Adjust(Mathf.Clamp(vector.y / halfSize.y, -1.0f, 1.0f));
		}
		
		torque = Mathf.Clamp(torque, -1.0f, 1.0f);
		scale = Mathf.Clamp(scale, -1.0f, 1.0f);

		// Touching both halves at once means braking, while the opposite torques cancel.
		if (leftFinger != -1 && rightFinger != -1)
		{
			brake = 1.0f;
		}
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
				
				// Only the vertical drag is shown, since that is the only drag this scheme reads.
				center.y = Mathf.Clamp(Screen.height - leftPos.y, areaRect.yMin, areaRect.yMax);
				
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
				// Touches split at the screen's horizontal middle; each half keeps its first
				// finger until that finger ends or is cancelled.
				if (isLeft(t))
				{
					// takes control of left side
					if (leftFinger == -1)
					{
						leftFinger = t.fingerId;
						leftOrigin = leftPos = t.position;
					}
				}
				else
				{
					// takes control of right side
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
					// modify via left finger
					leftPos = t.position;
				}
				else if (t.fingerId == rightFinger)
				{
					// modify via right finger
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
		return t.position.x < (Screen.width / 2);
	}
}
