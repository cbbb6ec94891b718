/*
 * Turns touches on four on-screen arrow keys into torque and scale axis values. Start lays the
 * keys out once, using keyStyle's fixed size and margins, inside an area anchored to the screen's
 * bottom-right corner. OnGUI draws the keys relative to that area, while Update tests each touch
 * against screen-absolute copies of the same rects.
 */
using UnityEngine;
using SmartLocalization;

// touch input system to mimic keyboard buttons on a PC
public class TouchKeysControlScheme : ControlScheme
{
	public GUIStyle keyStyle;
	public GUIContent left;
	public GUIContent right;
	public GUIContent up;
	public GUIContent down;
	
	private Rect leftRect;
	private Rect rightRect;
	private Rect upRect;
	private Rect downRect;
	private Rect area;
	
	private Rect upRectAbs;
	private Rect downRectAbs;
	private Rect leftRectAbs;
	private Rect rightRectAbs;

	private float torque;
	private float scale;

	public override float GetTorqueAxis()
	{
		return torque;
	}

	public override float GetScaleAxis()
	{
		return scale;
	}

	public override void Update()
	{
		torque = 0.0f;
		scale = 0.0f;
		
		foreach (var t in Input.touches)
		{
			// screen y coords appear to be from the bottom of the screen, not good for unity...

			Vector2 p = new Vector2(t.position.x, Screen.height - t.position.y);

			// Every touch adds to the sums with no clamping, so two fingers on up give a scale of
			// 2, and up plus down cancel to 0.
			if (upRectAbs.Contains(p))
			{
				scale += 1.0f;
			}

			if (downRectAbs.Contains(p))
			{
				scale += -1.0f;
			}

			if (leftRectAbs.Contains(p))
			{
				torque += -1.0f;
			}

			if (rightRectAbs.Contains(p))
			{
				torque += 1.0f;
			}
		}
	}

	private void Start()
	{
		// Up sits in the middle column, one key width plus both margins from the left; with width
		// 64 and margins 4 its x is 72.
		upRect = new Rect(keyStyle.fixedWidth + keyStyle.margin.left + keyStyle.margin.right, 
						keyStyle.margin.top, 
						keyStyle.fixedWidth, 
						keyStyle.fixedHeight);
		
		leftRect = new Rect(keyStyle.margin.left, upRect.yMax + keyStyle.margin.top, upRect.width, upRect.height);
		
		downRect = new Rect(leftRect.xMax + keyStyle.margin.left, leftRect.y, leftRect.width, leftRect.height);
		
		rightRect = new Rect(downRect.xMax + keyStyle.margin.left, leftRect.y, leftRect.width, leftRect.height);
		
		area = new Rect(0.0f, 0.0f, rightRect.xMax + keyStyle.margin.right, rightRect.yMax + keyStyle.margin.bottom);
		
		// The screen size is read only here, so the area is not repositioned later.
		area.x = Screen.width - area.width;
		area.y = Screen.height - area.height;

		// The buttons are drawn inside a GUI group that offsets them by the area's origin. Touch
		// positions are in whole-screen coordinates, so the hit tests need these shifted copies.
		upRectAbs = new Rect(area.x + upRect.x, area.y + upRect.y, upRect.width, upRect.height);
		downRectAbs = new Rect(area.x + downRect.x, area.y + downRect.y, downRect.width, downRect.height);
		leftRectAbs = new Rect(area.x + leftRect.x, area.y + leftRect.y, leftRect.width, leftRect.height);
		rightRectAbs = new Rect(area.x + rightRect.x, area.y + rightRect.y, rightRect.width, rightRect.height);
	}
	
	private void OnGUI()
	{
		DrawHelpOverlay();
		
		GUI.BeginGroup(area);
		
		GUI.Button(upRect, up, keyStyle);
		GUI.Button(leftRect, left, keyStyle);
		GUI.Button(downRect, down, keyStyle);
		GUI.Button(rightRect, right, keyStyle);
		
		GUI.EndGroup();
	}
}
