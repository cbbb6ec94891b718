// Stand-in for InControl's TwoAxisInputControl: a direction (x, y in -1..1) the host sets; Left, Right, Up and Down are its parts.
using System;

namespace InControl {
	public class TwoAxisInputControl {
		float x;
		float y;

		public float X {
			get { return x; }
		}

		public float Left {
			get { return Math.Max(-x, 0f); }
		}

		public float Right {
			get { return Math.Max(x, 0f); }
		}

		public float Up {
			get { return Math.Max(y, 0f); }
		}

		public float Down {
			get { return Math.Max(-y, 0f); }
		}

		// Host setter: the direction the device reports from now on.
		public void SetValue(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}
}
