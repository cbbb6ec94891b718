// Stand-in for InControl's InputControl: one button or axis of a gamepad; the host sets its value, callers read it.
namespace InControl {
	public class InputControl {
		float value;

		public float Value {
			get { return value; }
		}

		public bool IsPressed {
			get { return value != 0f; }
		}

		// Host setter: the value the device reports from now on (0 released, 1 fully pressed, -1..1 for an axis).
		public void SetValue(float value) {
			this.value = value;
		}

		public static implicit operator float(InputControl control) {
			return control.value;
		}
	}
}
