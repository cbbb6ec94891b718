/*
 * Turns on-screen touches into a torque direction and a scale value, using positions scaled so
 * that the screen centre is (0,0) and the edges are ±1. GetXAxisTouch1 locks a left or right
 * direction from the first touch outside the centre dead zone and keeps it until every finger is
 * lifted. GetYAxisTouch1 reads that stored direction, so its result depends on the direction the
 * last torque query set. A later touch on the opposite side becomes an anchor, and its vertical
 * drag from where it began is the scale. Update does nothing, because both axes are computed when
 * they are queried.
 */
using UnityEngine;

public class LannorenControlScheme : ControlScheme {

	public float minHeightTouchInput = -0.8f;
	public float maxHeightTouchInput = 0.8f;
	public float centerDeadZone = 0.3f;
	
	bool movingLeft;
	bool movingRight;
	
	bool canMoveLeft;
	bool canMoveRight;
	
	/// <summary>
	/// Sentinel meaning no anchor finger; it is restored whenever no touches remain.
	/// </summary>
	int anchorId = -1337;
	
	float anchorPosition;
	
	public enum ControlMode {
		Keyboard,
		TouchMode
	}
	
	public enum Direction {
		None,
		Left,
		Right
	}

	/// <summary>
	/// Stays Left or Right from the frame it is chosen until a frame with zero touches resets it to
	/// None.
	/// </summary>
	Direction currentDirection;
	
	public override float GetTorqueAxis () {
		return GetXAxisTouch1();
	}
	
	public override float GetScaleAxis () {
		return GetYAxisTouch1();
	}

	public override void Update ()
	{
		
	}
	
	protected virtual float GetXAxisTouch1() {
		float xAxis = 0f;
		Vector2 pos = Vector2.zero;
		// With a 0.3 dead zone, a touch at rel.x 0.5 sets movingRight, and one at -0.2 sets
		// neither flag.
		if(Input.touchCount >= 1) {
			movingLeft = false;
			movingRight = false;
			
			foreach(Touch t in Input.touches) {
				Vector2 rel = GetRelativeScreenPosition(t.position);
				pos += rel;

				
				if(rel.x > centerDeadZone) {
					movingRight = true;
				}
				
				if(rel.x < -centerDeadZone) {
					movingLeft = true;
				}
			}
			
			
			
			// A side's flag is re-armed on any touched frame with no finger on that side, and on a
			// frame with no touches.
			if(!movingLeft) {
				canMoveLeft = true;
			}
			
			if(!movingRight) {
				canMoveRight = true;
			}
			

			// Left is tested first, so if both sides are pressed while the direction is None, Left
			// wins and the Right test then fails.
			if(movingLeft && currentDirection == Direction.None && canMoveLeft) {
				canMoveLeft = false;
				currentDirection = Direction.Left;

			}
			
			if(movingRight && currentDirection == Direction.None && canMoveRight) {
				canMoveRight = false;
				currentDirection = Direction.Right;
			}
			
			
		} else {
			canMoveLeft = true;
			canMoveRight = true;
			
			// Only lifting every finger clears the locked direction.
			currentDirection = Direction.None;

		}
		
		if(currentDirection == Direction.None) {
			xAxis = 0f;
		} else if(currentDirection == Direction.Left) {
			xAxis = -1f;
		} else if(currentDirection == Direction.Right) {
			xAxis = 1f;
		}
		
		

		
		return xAxis;
	}
	
	protected virtual float GetYAxisTouch1() {
		if(Input.touchCount >= 1) {
			foreach(Touch t in Input.touches) {
				Vector2 rel = GetRelativeScreenPosition(t.position);
				
				// check if we are on the left or right, and it's a new touch.
				if(currentDirection == Direction.Left && rel.x > centerDeadZone && t.phase == TouchPhase.Began) {
					anchorId = t.fingerId;
					anchorPosition = rel.y;
					
					print("Setting anchor position: " + anchorPosition);
				}
				
				if(currentDirection == Direction.Right && rel.x < -centerDeadZone && t.phase == TouchPhase.Began) {
					anchorId = t.fingerId;
					anchorPosition = rel.y;
					print("Setting anchor position: " + anchorPosition);
				}
				
				// The first touch in the list with the anchor's id decides the result. On the
				// frame it begins the difference is 0, so the value starts at zero.
				if(t.fingerId == anchorId) {
					// calculate
					float triggerSpeed = rel.y - anchorPosition;
					print(t.fingerId + " || " + triggerSpeed);
					
					
					return Mathf.Clamp(triggerSpeed, -1f, 1f);
				}
			}
		} else {
			// All fingers lifted, so a new touch that gets the anchor's id is no anchor.
			anchorId = -1337;
		}
		
		return 0f;
	}
	
	/// <summary>
	/// On an 800x600 screen, pixel (600,150) becomes (200,-150) after centring and then (0.5,-0.5).
	/// Because y is not flipped, positive y is the upper half.
	/// </summary>
	public static Vector2 GetRelativeScreenPosition(Vector2 absolutePosition) {
		Vector2 retVal = absolutePosition;
		// move the origin to the center of the screen
		retVal -= (new Vector2(Screen.width, Screen.height) * .5f);
		// normalize to be within +/- 1 
		retVal.x /= (Screen.width * .5f);
		retVal.y /= (Screen.height * .5f);
		return retVal;
	}
}
