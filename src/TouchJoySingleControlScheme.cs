using UnityEngine;

// single joypad/thumbstick control system, drag joypad to turn/accelerate/decelerate
public class TouchJoySingleControlScheme : ControlScheme
{
	public float deadZone = 0.2f;
	public Vector2 areaSize = new Vector2(250.0f, 250.0f);
	public Vector2 handleSize = new Vector2(64.0f, 64.0f);

	public GUIStyle areaStyle;
	public GUIStyle handleStyle;

	/// <summary>
	/// -1 means no finger controls the stick; only the first new touch anywhere takes it.
	/// </summary>
	private int finger = -1;

	private Vector2 origin;
	private Vector2 pos;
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
		// special touch handling goes here
		HandleTouches();

		torque = 0.0f;
		scale = 0.0f;

		if (finger != -1)
		{
			Vector2 halfSize = areaSize / 2.0f;
			Vector2 vector = pos - origin;

			torque = Mathf.Clamp(vector.x / halfSize.x, -1.0f, 1.0f);
			// Both axes use the drag from the touch-down point; example: 250 px area, drag (62.5,
			// -125) gives torque 0.5, scale -1.
			scale = Mathf.Clamp(vector.y / halfSize.y, -1.0f, 1.0f);
		}
	}

	private void OnGUI()
	{
		DrawHelpOverlay();
		
		if (showGUI && (finger != -1))
		{
			// we only want to draw the joypad if one is either in position or being dragged
			
			// single in this version of the control system
			Vector2 center = new Vector2(origin.x, Screen.height - origin.y);
			Rect areaRect = Rect(center, areaSize);
			
			GUI.Box(areaRect, string.Empty, areaStyle);
			
			// The handle is clamped to the area edges while the input value is clamped separately
			// to -1..1.
			center.x = Mathf.Clamp(pos.x, areaRect.xMin, areaRect.xMax);
			center.y = Mathf.Clamp(Screen.height - pos.y, areaRect.yMin, areaRect.yMax);
			
			Rect handleRect = Rect(center, handleSize);
			
			GUI.Box(handleRect, string.Empty, handleStyle);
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
				if (finger == -1)
				{
					// take take control of this finger
					finger = t.fingerId;
					// The stick is centred where the finger first lands, so the start of a drag
					// always reads zero.
					origin = pos = t.position;
				}
			}
			else if (t.phase == TouchPhase.Moved)
			{
				if (t.fingerId == finger)
				{
					// control via my finger
					pos = t.position;
				}
			}
			else if (t.phase == TouchPhase.Ended ||
			         t.phase == TouchPhase.Canceled)
			{
				if (t.fingerId == finger)
				{
					finger = -1;
				}
			}
		}
	}
}
