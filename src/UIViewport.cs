/*
 * Each frame, fits this camera's viewport to the screen rectangle between two world markers seen
 * through a source camera, and scales its orthographic size to match.
 */
using UnityEngine;

/// <summary>
/// This script makes it possible to overlay a full-screen viewport onto a portion of the screen.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 a = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 b = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so b supplies the bottom edge: on 800x600 with a=(100,500)
			// and b=(300,200) the rect is (0.125, 0.333, 0.25, 0.5).
			Rect rect = new Rect(a.x / Screen.width, b.y / Screen.height,
				(b.x - a.x) / Screen.width, (a.y - b.y) / Screen.height);

			// With fullSize 1 and a half-height rect the size becomes 0.5.
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
