/*
 * Abstract base for input schemes that report torque, scale and brake axes, with an optional
 * full-screen help texture that must be drawn during an OnGUI pass.
 */
using UnityEngine;

public abstract class ControlScheme : MonoBehaviour {

	public bool showGUI = true;

	public bool showHelpOverlay;

	public Texture2D helpOverlay;
	
	public abstract float GetTorqueAxis();

	public abstract float GetScaleAxis();
	
	/// <summary>
	/// Schemes that do not override this report no braking.
	/// </summary>
	public virtual float GetBrakeAxis(){
		return 0;
	}
	
	public abstract void Update();

	protected void DrawHelpOverlay()
	{

		if (helpOverlay != null && showHelpOverlay)
		{
			Rect rect = new Rect(0, 0, Screen.width, Screen.height);
			GUI.DrawTexture(rect, helpOverlay, ScaleMode.ScaleToFit);
        }

    }
}
