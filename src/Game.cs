using UnityEngine;

/// <summary>
/// What the game is running on: a gamepad, a touch screen, the editor.
/// </summary>
public static class Game {
	/// <summary>
	/// True while InControl has at least one gamepad attached.
	/// </summary>
	public static bool IsJoystickEnabled {
		get { return InControl.InputManager.Devices.Count > 0; }
	}

	/// <summary>
	/// True when the device has a touch screen.
	/// </summary>
	public static bool IsTouchEnabled {
		get { return Input.touchSupported; }
	}

	public static bool IsEditor {
		get { return Application.isEditor; }
	}
}
