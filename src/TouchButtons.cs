using UnityEngine;

// touch input with buttons, like playing on an SNES
public class TouchButtons : ControlScheme
{
	public GUIStyle buttonStyle;
	public GUIContent downContent;
	public GUIContent upContent;
	public GUIContent leftContent;
	public GUIContent rightContent;

	private const float buttonSizeInInches = 0.6f;
	private float buttonSizeInPixels = 128.0f;

	private bool up = false;
	private bool down = false;
	private bool left = false;
	private bool right = false;
	
	private Rect downRect;
	private Rect upRect;
	private Rect leftRect;
	private Rect rightRect;
	private Rect downHitRect;
	private Rect upHitRect;
	private Rect leftHitRect;
	private Rect rightHitRect;

	private void OnEnable()
	{
		up = false;
		down = false;
		left = false; 
		right = false;
	}
	private void OnDisable()
	{
		up = false;
		down = false;
		left = false; 
		right = false;
	}
	
	private void OnGUI()
	{
		if (!Game.IsTouchEnabled && !Game.IsEditor)
		{
			// no touch enabled
			return;
		}			
				
		DrawHelpOverlay();

		// Screen.dpi reports 0 when the density is unknown, so the size is only recomputed when it
		// is known; otherwise the last value (128 px at start) stays.
		if (Screen.dpi != 0)
		{
			// Example: at 320 dpi a 0.6 inch button is 192 px wide.
			buttonSizeInPixels = Screen.dpi * buttonSizeInInches;
		}

		downRect.height = buttonSizeInPixels;
		downRect.width = buttonSizeInPixels;
		upRect.height = buttonSizeInPixels;
		upRect.width = buttonSizeInPixels;
		leftRect.height = buttonSizeInPixels;
		leftRect.width = buttonSizeInPixels;
		rightRect.height = buttonSizeInPixels;
		rightRect.width = buttonSizeInPixels;

		// Down and up sit at the bottom right, left and right at the bottom left, staggered by
		// whole and 0.6-button offsets so each pair forms a diagonal.
		downRect.x = Screen.width - downRect.width * 1.7f;
		downRect.y = Screen.height - downRect.height * 1.1f;
		
		upRect.x = Screen.width - upRect.width * 1.1f;
		upRect.y = Screen.height - upRect.height * 2.1f;
		
		leftRect.x = leftRect.width * 0.1f; 
		leftRect.y = Screen.height - leftRect.height * 2.1f;
		
		rightRect.x = rightRect.width * 0.7f;
		rightRect.y = Screen.height - rightRect.height * 1.1f;
		
		// Hit rects extend each button toward the screen edge or corner, so a mouse press slightly
		// outside the drawn button still counts.
		downHitRect = downRect;
		downHitRect.xMin -= downHitRect.width;
		downHitRect.yMax = Screen.height;

		upHitRect = upRect;
		upHitRect.xMax = Screen.width;
		upHitRect.yMin -= upHitRect.height;

		leftHitRect = leftRect;
		leftHitRect.xMin = 0.0f;
		leftHitRect.yMin -= leftHitRect.height;

		rightHitRect = rightRect;
		rightHitRect.xMax += rightHitRect.width;
		rightHitRect.yMax = Screen.height;
		
		// Fields are written from OnGUI, which runs several times per frame; the repaint pass
		// leaves the final value the axes read.
		down = TouchButton(downRect, downHitRect, downContent, buttonStyle);
		
		up = TouchButton(upRect, upHitRect, upContent, buttonStyle);
		
		left = TouchButton(leftRect, leftHitRect, leftContent, buttonStyle);
		
		right = TouchButton(rightRect, rightHitRect, rightContent, buttonStyle);
	}

	// NOTE: this will respond to touches and mouse input
	// modified this version from the one at http://answers.unity3d.com/questions/47629/what-is-the-best-way-to-make-mobile-style-virtual.html
	// to allow touching outside button rect area but within hitrect area
	private static bool TouchButton(Rect buttonRect, Rect hitboxRect, GUIContent content, GUIStyle style)
	{
		// The control ID must be requested on every event in the same order so hotControl keeps
		// pointing at this button between passes.
		int id = GUIUtility.GetControlID(FocusType.Passive);
		Event current = Event.current;
		
		bool isClicked = false;

		// iterate through all touches
		foreach (var knownTouch in Input.touches)
		{
			if ((knownTouch.phase == TouchPhase.Began) ||
				(knownTouch.phase == TouchPhase.Moved) ||
				(knownTouch.phase == TouchPhase.Stationary))
			{
				Vector2 p = knownTouch.position;
				// Touch positions have their origin at the bottom, GUI rects at the top, so y is
				// flipped before the test.
				p.y = Screen.height - p.y;
				
				// check each touch against our button
				if (buttonRect.Contains(p))
				{
					// make the button active if our button has been touched
					GUIUtility.hotControl = id;
					
					isClicked = true;
				}
			}
		}
		
		switch (current.type)
		{
			case EventType.MouseDown:
				
				// same inside rect check as for touches but for mouse interface
				if (hitboxRect.Contains(current.mousePosition))
				{
					// if mouse is down within rect, button is active
					GUIUtility.hotControl = id;
					isClicked = true;
					// Consuming the event stops the buttons drawn after this one from also
					// claiming the same press.
					current.Use ();

					return true;
				}
				break;

			case EventType.MouseDrag:
				
				// as above
				if (hitboxRect.Contains(current.mousePosition))
				{
					GUIUtility.hotControl = id;
					isClicked = true;
					current.Use();
				}
				else if (GUIUtility.hotControl == id)
				{
					GUIUtility.hotControl = 0;
					current.Use();
				}
				
				break;
			
			case EventType.MouseUp:
				
				// Release only clears hot state this button owns, leaving another pressed control
				// untouched.
				if (GUIUtility.hotControl == id)
				{
					GUIUtility.hotControl = 0;
				}				
				break;
			
			// if this is a repaint request, just draw our button
			// unity does not automatically provide button press/release state so need this to reset mouse state back to unpressed
			case EventType.Repaint:
				
				// set button state according to whether the button was pressed
				var buttonState = (isClicked || GUIUtility.hotControl == id) ? style.active : style.normal;
				
				// draw button background
				GUI.DrawTexture(buttonRect, buttonState.background);
				
				// draw button texture
				Texture2D icon = (Texture2D)content.image;
				// The icon is drawn at its native size centred on the button, so it can spill over
				// a small button; content.image must be a Texture2D.
				GUI.DrawTexture(new Rect(0, 0, icon.width, icon.height) { center = buttonRect.center }, icon);
				
				break;
		}
		
		// A button held by mouse stays pressed across events until MouseUp or a drag out of its
		// hit rect clears hotControl.
		return (isClicked || GUIUtility.hotControl == id);
	}

	/// <summary>
	/// Pressing left and right together cancels to 0; the result is always -1, 0 or 1.
	/// </summary>
	public override float GetTorqueAxis()
	{
		float ret = 0.0f;

		if (left)
		{
			ret -= 1.0f;
		}

		if (right)
		{
			ret += 1.0f;
		}

		return ret;
	}
	
	/// <summary>
	/// Same rule as torque: up and down together give 0.
	/// </summary>
	public override float GetScaleAxis()
	{
		float ret = 0.0f;
		
		if (down)
		{
			ret -= 1.0f;
		}
		
		if (up)
		{
			ret += 1.0f;
		}
		
		return ret;
	}
	
	public override void Update()
	{

	}
}
