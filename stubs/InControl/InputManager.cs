// Stand-in for InControl's InputManager: the gamepads the host attached; ActiveDevice is the last one attached, or an all-zero device when none is.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl {
	public static class InputManager {
		static readonly List<InputDevice> devices = new List<InputDevice>();
		static readonly InputDevice nullDevice = new InputDevice();

		public static ReadOnlyCollection<InputDevice> Devices {
			get { return devices.AsReadOnly(); }
		}

		public static InputDevice ActiveDevice {
			get { return devices.Count > 0 ? devices[devices.Count - 1] : nullDevice; }
		}

		// Host calls: a gamepad is plugged in or pulled out.
		public static void AttachDevice(InputDevice device) {
			devices.Add(device);
		}

		public static void DetachDevice(InputDevice device) {
			devices.Remove(device);
		}
	}
}
