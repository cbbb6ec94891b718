/**
 * Android control scheme using swipes on either side of the screen to specify forward and backward
 * rotation.
 * Override variables sensitivity and deadZone to tweak steering.
 */

using UnityEngine;

public class TouchSidesSwipeControlScheme : ControlScheme
{
    /// <summary>
    /// Marks a side that has no finger assigned.
    /// </summary>
    private const int NullFinger = -1;

    public GUIStyle leftAreaStyle;
    public GUIStyle leftHandleStyle;
    public GUIStyle rightAreaStyle;
    public GUIStyle rightHandleStyle;
    public float sensitivity = 1.0f;

    public float deadZone = 0.2f;
    public Vector2 areaSize = new Vector2(250f, 250f);
    public Vector2 handleSize = new Vector2(64f, 64f);

    /// <summary>
    /// Only one finger per half of the screen is tracked. Further touches on a side that already
    /// has a finger are ignored.
    /// </summary>
    private int leftFinger = NullFinger;
    private int rightFinger = NullFinger;

    /// <summary>
    /// The origin is where the finger first touched and anchors the on-screen area. The current and
    /// previous positions give the movement for each frame.
    /// </summary>
    private Vector2 leftOrigin;
    private Vector2 rightOrigin;
    private Vector2 leftPos;
    private Vector2 rightPos;
    private Vector2 prevLeftPos;
    private Vector2 prevRightPos;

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

    /// <summary>
    /// Brake is either 0 or 1 and is not passed through the dead zone.
    /// </summary>
    public override float GetBrakeAxis()
    {
        return brake;
    }

    /**
     * \param value A value between -1 and 1.
     * \return Value if outside the dead zone.
     */
    private float Adjust(float value)
    {
        // With deadZone 0.2, an input of 0.15 becomes 0, while -0.3 passes through unchanged.
        if (Mathf.Abs(value) < deadZone)
        {
            value = 0f;
        }
        return value;
    }

    public override void Update()
    {
        // HandleTouches must run first, so finger state and positions are current before the axes
        // are rebuilt from zero.
        HandleTouches();

        torque = 0.0f;
        scale = 0.0f;
        brake = 0.0f;

        // A left finger gives -1 torque and a right finger gives +1. With both down they cancel to
        // zero torque, and brake is set instead.
        if (leftFinger != NullFinger)
        {
            torque += -1;
        }

        if (rightFinger != NullFinger)
        {
            torque += 1;
        }

        // Sums both fingers' movement in this frame, so vertical swipes on either side add
        // together; a finger that rests or has lifted contributes zero because prevPos is set to
        // pos once the movement is counted.
        Vector2 movement = leftPos - prevLeftPos + (rightPos - prevRightPos);
        prevLeftPos = leftPos;
        prevRightPos = rightPos;
        // For example, both fingers moving 60 pixels up in a 0.016 s frame with sensitivity 1 give
        // 1.92, which the clamp below cuts to 1.
        scale = movement.y * Time.deltaTime * sensitivity;

        torque = Mathf.Clamp(torque, -1f, 1f);
        scale = Mathf.Clamp(scale, -1f, 1f);

        if (leftFinger != NullFinger && rightFinger != NullFinger)
        {
            brake = 1.0f;
        }
    }

    /// <summary>
    /// Clears fingers and axes so that no touch from before the scheme was disabled stays held.
    /// </summary>
    private void OnEnable()
    {
        leftFinger = NullFinger;
        rightFinger = NullFinger;
        torque = 0f;
        scale = 0f;
        brake = 0f;
    }

    private void OnGUI()
    {
        DrawHelpOverlay();

        if (this.showGUI)
        {
            if (leftFinger != NullFinger)
            {
                // Touch positions count y from the bottom of the screen and GUI counts it from the
                // top, so y is flipped here.
                Vector2 center = new Vector2(leftOrigin.x, Screen.height - leftOrigin.y);
                Vector2 topLeft = center - areaSize / 2f;
                Rect leftAreaRect = new Rect(topLeft.x, topLeft.y, areaSize.x, areaSize.y);
                GUI.Box(leftAreaRect, string.Empty, leftAreaStyle);

                // The handle stays at the origin's x and follows the finger vertically, kept
                // inside the area.
                center.y = Mathf.Clamp(Screen.height - leftPos.y, leftAreaRect.yMin, leftAreaRect.yMax);
                Rect handleRect = Rect(center, handleSize);
                GUI.Box(handleRect, string.Empty, leftHandleStyle);
            }

            if (rightFinger != NullFinger)
            {
                Vector2 center = new Vector2(rightOrigin.x, Screen.height - rightOrigin.y);
                Vector2 topLeft = center - areaSize / 2f;
                Rect rightAreaRect = new Rect(topLeft.x, topLeft.y, areaSize.x, areaSize.y);
                GUI.Box(rightAreaRect, string.Empty, rightAreaStyle);

                center.y = Mathf.Clamp(Screen.height - rightPos.y, rightAreaRect.yMin, rightAreaRect.yMax);
                Rect handleRect = Rect(center, handleSize);
                GUI.Box(handleRect, string.Empty, rightHandleStyle);
            }
        }
    }

    /// <summary>
    /// Builds a rect of the given size centred on the given point.
    /// </summary>
    private static Rect Rect(Vector2 center, Vector2 size)
    {
        Vector2 topLeft = center - size / 2f;
        return new Rect(topLeft.x, topLeft.y, size.x, size.y);
    }

    private void HandleTouches()
    {
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Began)
            {
                if (isLeft(t))
                {
                    if (leftFinger == NullFinger)
                    {
                        leftFinger = t.fingerId;
                        // All three positions start at the touch point, so the first frame's
                        // movement is zero.
                        leftOrigin = leftPos = prevLeftPos = t.position;
                    }
                }
                else if (rightFinger == NullFinger)
                {
                    rightFinger = t.fingerId;
                    rightOrigin = rightPos = prevRightPos = t.position;
                }
            }
            else if (t.phase == TouchPhase.Moved)
            {
                // Only tracked fingers update positions; moves from other fingers are ignored.
                if (t.fingerId == leftFinger)
                {
                    prevLeftPos = leftPos;
                    leftPos = t.position;
                }
                else if (t.fingerId == rightFinger)
                {
                    prevRightPos = rightPos;
                    rightPos = t.position;
                }
            }
            else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
            {
                if (t.fingerId == leftFinger)
                {
                    prevLeftPos = leftPos;
                    leftFinger = NullFinger;
                }
                else if (t.fingerId == rightFinger)
                {
                    prevRightPos = rightPos;
                    rightFinger = NullFinger;
                }
            }
        }
    }

    private static bool isLeft(Touch t)
    {
        // Screen.width / 2 is integer division: on a 1081-pixel-wide screen the split is at 540,
        // and touches at x 540 or more count as right.
        return t.position.x < Screen.width / 2;
    }
}
