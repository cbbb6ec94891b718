/*
 * Takes torque from the controller's left horizontal stick and scale from its right vertical
 * stick, both through ControllerInputMapper, so it has no per-frame work.
 */
using UnityEngine;

public class StandardControlScheme : ControlScheme {
	
	public const string torqueAxis = "Horizontal";
	public const string scaleAxis = "Vertical";
	public override float GetTorqueAxis ()
	{
		return ControllerInputMapper.GetLHorizontal();
	}
	
	public override float GetScaleAxis ()
	{
		return ControllerInputMapper.GetRVertical();
	}
	
	public override void Update ()
	{
	}
}
