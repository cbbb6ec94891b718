// Stand-in for UnityEngine's Input: a keyboard (the gamepad's buttons too), touch screen and gyroscope whose state the host sets through Engine; each frame reads a snapshot taken at its start.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		Return = 13,
		Escape = 27,
		BackQuote = 96,
		C = 99,
		D = 100,
		L = 108,
		R = 114,
		W = 119,
		KeypadEnter = 271,
		UpArrow = 273,
		JoystickButton0 = 330,
		JoystickButton1 = 331,
		JoystickButton3 = 333
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum DeviceOrientation {
		Unknown,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4
	}

	/// <summary>
	/// Unity's Touch also has members such as tapCount and deltaTime, which this stub leaves out.
	/// </summary>
	public struct Touch {
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	/// <summary>
	/// Unity's Gyroscope also reports attitude, rotation rate and user acceleration, while here
	/// only gravity exists, and it stays zero until gravityValue is set.
	/// </summary>
	public sealed class Gyroscope {
		internal Vector3 gravityValue = Vector3.zero;

		public Vector3 gravity { get { return gravityValue; } }
		public bool enabled { get; set; }
		public float updateInterval { get; set; }

		internal Gyroscope() {
			updateInterval = 1f / 60f;
		}
	}

	public static class Input {
		class Finger {
			public int id;
			public Vector2 position;
			public Vector2 reported;
			public bool begun;
			public bool released;
		}

		internal static readonly HashSet<KeyCode> deviceKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> lastFrameKeys = new HashSet<KeyCode>();
		static readonly List<Finger> fingers = new List<Finger>();
		static Touch[] frameTouches = new Touch[0];
		internal static DeviceOrientation orientation;

		public static Gyroscope gyro { get; private set; }

		static Input() {
			gyro = new Gyroscope();
		}

		public static bool GetKey(KeyCode key) { return frameKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return frameKeys.Contains(key) && !lastFrameKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !frameKeys.Contains(key) && lastFrameKeys.Contains(key); }
		/// <summary>
		/// Unity counts held mouse buttons here as well, while this stub has no mouse, so only held
		/// keys and the three mapped gamepad buttons count.
		/// </summary>
		public static bool anyKey { get { return frameKeys.Count > 0; } }

		public static bool anyKeyDown {
			get {
				foreach (KeyCode key in frameKeys) {
					if (!lastFrameKeys.Contains(key)) return true;
				}
				return false;
			}
		}

		public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
		public static int touchCount { get { return frameTouches.Length; } }
		public static Touch GetTouch(int index) { return frameTouches[index]; }
		public static bool touchSupported { get; internal set; }
		public static DeviceOrientation deviceOrientation { get { return orientation; } }

		// Takes the device state for the frame that starts: key edges and touch phases come from the change since the last frame.
		internal static void BeginFrame() {
			lastFrameKeys = frameKeys;
			frameKeys = new HashSet<KeyCode>(deviceKeys);
			// The gamepad's buttons are keys to Unity as well.
			InControl.InputDevice gamepad = InControl.InputManager.ActiveDevice;
			if (gamepad.Action1.IsPressed) frameKeys.Add(KeyCode.JoystickButton0);
			if (gamepad.Action2.IsPressed) frameKeys.Add(KeyCode.JoystickButton1);
			if (gamepad.Action4.IsPressed) frameKeys.Add(KeyCode.JoystickButton3);

			List<Touch> list = new List<Touch>();
			foreach (Finger f in fingers.ToArray()) {
				TouchPhase phase;
				if (!f.begun) {
					phase = TouchPhase.Began;
					f.begun = true;
					f.reported = f.position;
				} else if (f.released) {
					phase = TouchPhase.Ended;
					fingers.Remove(f);
				} else {
					phase = f.position == f.reported ? TouchPhase.Stationary : TouchPhase.Moved;
				}
				list.Add(new Touch { fingerId = f.id, position = f.position, deltaPosition = f.position - f.reported, phase = phase });
				f.reported = f.position;
			}
			frameTouches = list.ToArray();
		}

		internal static void FingerDown(int id, Vector2 position) {
			fingers.RemoveAll(f => f.id == id);
			fingers.Add(new Finger { id = id, position = position });
		}

		internal static void FingerMove(int id, Vector2 position) {
			Finger f = fingers.Find(x => x.id == id);
			if (f != null) f.position = position;
		}

		internal static void FingerUp(int id) {
			Finger f = fingers.Find(x => x.id == id);
			if (f != null) f.released = true;
		}

		internal static void ResetDevice() {
			deviceKeys.Clear();
			frameKeys = new HashSet<KeyCode>();
			lastFrameKeys = new HashSet<KeyCode>();
			fingers.Clear();
			frameTouches = new Touch[0];
			orientation = DeviceOrientation.Unknown;
			touchSupported = false;
			gyro = new Gyroscope();
		}
	}
}
