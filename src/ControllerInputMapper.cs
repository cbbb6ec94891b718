/*
 * Reads the active InControl device plus a few keyboard keys and exposes them as static axes,
 * direction flags and buttons. Held-state queries read input directly, while GetConfirmButtonDown
 * and GetCancelButtonDown go through the frame-guarded Update, which turns held state into a
 * single true on the frame a press begins.
 */
using UnityEngine;
using InControl;

public class ControllerInputMapper : MonoBehaviour {

	private static bool confirmButtonLastFrame = false;
	private static bool cancelButtonLastFrame = false;

	private static bool confirmResult = false;
	private static bool cancelResult = false;


	/// <summary>
	/// Frame guard: several Down calls in one frame share one sample; without it the second call
	/// would compare against the state the first call just stored and return false.
	/// </summary>
	private static int lastFrame = 0;
	private static void Update()
	{
		if (lastFrame == Time.frameCount)
			return;
		lastFrame = Time.frameCount;

		bool confirmIsReallyDown = GetConfirmButton();
		// True only when held now and not held at the previous sample; the previous sample is the
		// last frame on which any Down method was called, not strictly the previous frame.
		confirmResult = confirmIsReallyDown && !confirmButtonLastFrame;
		confirmButtonLastFrame = confirmIsReallyDown; 

		bool cancelIsReallyDown = GetCancelButton();
		cancelResult = cancelIsReallyDown && !cancelButtonLastFrame;
		cancelButtonLastFrame = cancelIsReallyDown;
	}

	static bool buttonYwasDown = false;

	public static bool GetYButton ()
	{
		bool buttonY = false;
		var inputDevice = InputManager.ActiveDevice;
		buttonY = inputDevice.Action4 != 0;
		// True on the first call while Action4 is held, then false until a call sees it released;
		// this is tracked per call, not per frame.
		if (buttonYwasDown && buttonY)
			return false;
		buttonYwasDown = buttonY;
		return buttonY;
	}

	public static float GetLHorizontal ()
	{
		float LHorizontal = 0f;
		var inputDevice = InputManager.ActiveDevice;
		LHorizontal += inputDevice.Direction.X;
		// Triggers add to the stick X, right positive and left negative, and the sum is not
		// clamped: stick 0.5 plus full right trigger gives 1.5.
		LHorizontal += inputDevice.RightTrigger * 1f;
		LHorizontal -= inputDevice.LeftTrigger * 1f;
		return LHorizontal;
	}

	public static float GetRVertical ()
	{
		float RVertical = 0f;
		var inputDevice = InputManager.ActiveDevice;
		RVertical += inputDevice.RightStickY.Value;
		// Right stick and D-pad add together, so the result can reach ±2.
		RVertical += inputDevice.DPadY;
		return RVertical;
	}

	public static float GetLVertical ()
	{

		return InputManager.ActiveDevice.LeftStickY.Value;
	}

	public static bool GetRight ()
	{
		return InputManager.ActiveDevice.Direction.Right > 0.5f;
	}

	public static bool GetLeft ()
	{
		return InputManager.ActiveDevice.Direction.Left > 0.5f;
	}

	public static bool GetUp ()
	{
		return InputManager.ActiveDevice.Direction.Up > 0.5f;
	}

	public static bool GetDown ()
	{
		return InputManager.ActiveDevice.Direction.Down > 0.5f;
	}

	public static bool GetConfirmButton ()
	{

		bool confirm = InputManager.ActiveDevice.Action1.IsPressed;
		confirm |= Input.GetKey(KeyCode.Return);
		confirm |= Input.GetKey(KeyCode.KeypadEnter);

		return confirm;
	}

	public static bool GetCancelButton ()
	{
		bool cancel = InputManager.ActiveDevice.Action2.IsPressed;
		cancel |= Input.GetKey(KeyCode.Escape);
		return cancel;
	}

	public static bool GetConfirmButtonDown ()
	{
		Update();
		return confirmResult;
	}

	public static bool GetCancelButtonDown ()
	{
		Update();
		return cancelResult;
	}

}
