/*
 * Each frame copies one chosen Player value into this renderer's material as the shader float
 * _BlendWeight, using its absolute value so that negative speeds or inputs blend the same way as
 * positive ones.
 */
using UnityEngine;
using System.Reflection;
public class PlayerBlend : MonoBehaviour {
	public Player player;
	public Player.PlayerProperty input;
	PropertyInfo prop;
	Material mat;
	
	void Awake() {
		// Reading renderer.material gives this object its own material instance, so setting the
		// float does not change other renderers that share the asset.
		mat = renderer.material;
	}
	
	void Update() {
		// Stays 0 if input names a property that the cases below do not handle.
		float value = 0;
		switch (input) {
		case Player.PlayerProperty.AngularVelocity:
			value = player.AngularVelocity;
			break;
		case Player.PlayerProperty.BrakeInput:
			value = player.BrakeInput;
			break;
		case Player.PlayerProperty.Scale:
			value = player.Scale;
			break;
		case Player.PlayerProperty.ScaleInput:
			value = player.ScaleInput;
			break;
		case Player.PlayerProperty.TorqueInput:
			value = player.TorqueInput;
			break;
		case Player.PlayerProperty.Velocity:
			value = player.Velocity;
			break;
		}
		
		
		float propf = Mathf.Abs(value);
		mat.SetFloat("_BlendWeight", propf);
	}
}
