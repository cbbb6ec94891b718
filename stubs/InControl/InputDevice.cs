// Stand-in for InControl's InputDevice: a gamepad whose controls the host sets; a new device reads all zero.
namespace InControl {
	public class InputDevice {
		public readonly InputControl Action1 = new InputControl();
		public readonly InputControl Action2 = new InputControl();
		public readonly InputControl Action4 = new InputControl();
		public readonly InputControl LeftTrigger = new InputControl();
		public readonly InputControl RightTrigger = new InputControl();
		public readonly InputControl LeftStickY = new InputControl();
		public readonly InputControl RightStickY = new InputControl();
		public readonly InputControl DPadY = new InputControl();
		public readonly TwoAxisInputControl Direction = new TwoAxisInputControl();
	}
}
