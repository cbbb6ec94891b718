// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, styles, Event): draws nothing; a button returns true in the frame after the host clicked its text.
using System.Collections.Generic;

namespace UnityEngine {

	public enum ScaleMode {
		ScaleToFit
	}

	public enum FocusType {
		Passive
	}

	public enum EventType {
		MouseDown,
		MouseUp,
		MouseDrag,
		Repaint,
		Used
	}

	// The GUI event of the current frame: a Repaint unless the host set one for this frame.
	public class Event {
		public EventType type = EventType.Repaint;
		public Vector2 mousePosition;

		static Event hostEvent;
		static int hostEventFrame = -1;
		static Event repaint = new Event();
		static int repaintFrame = -1;

		// Setting it (host) makes the event the current one during the next frame only.
		public static Event current {
			get {
				if (hostEvent != null && hostEventFrame == Time.frameCount) {
					return hostEvent;
				}
				if (repaintFrame != Time.frameCount) {
					repaint = new Event();
					repaintFrame = Time.frameCount;
				}
				return repaint;
			}
			set {
				hostEvent = value;
				hostEventFrame = GUI.NextFrame;
			}
		}

		public void Use() {
			type = EventType.Used;
		}
	}

	public class RectOffset {
		public int left;
		public int right;
		public int top;
		public int bottom;
	}

	public class GUIStyleState {
		public Texture2D background;
		public Color textColor;
	}

	[System.Serializable]
	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public RectOffset margin = new RectOffset();
		public float fixedWidth;
		public float fixedHeight;
		public int fontSize;
	}

	public class GUIContent {
		public string text = "";
		public Texture image;
	}

	public class GUISkin : Object {
		public GUIStyle label = new GUIStyle();
	}

	public class GUILayoutOption {
		internal string kind;
		internal float value;

		internal GUILayoutOption(string kind, float value) {
			this.kind = kind;
			this.value = value;
		}
	}

	public static class GUIUtility {
		public static int hotControl;

		static int idFrame = -1;
		static int lastId;

		// Controls are numbered 1, 2, ... in the order they ask within a frame, so the same
		// control gets the same id every frame.
		public static int GetControlID(FocusType focus) {
			if (idFrame != Time.frameCount) {
				idFrame = Time.frameCount;
				lastId = 0;
			}
			return ++lastId;
		}
	}

	public static class GUI {
		// Button text -> the frame in which its click counts.
		static Dictionary<string, int> clicks = new Dictionary<string, int>();

		// The value Time.frameCount has during the frame the host runs next.
		internal static int NextFrame {
			get { return Time.frameCount + 1; }
		}

		// Host: clicks the button showing this text in the next frame. The first button with that
		// text drawn in that frame returns true; the click is gone when the frame ends.
		public static void HostClick(string text) {
			// Clicks for any other frame were never consumed (or predate an Engine.Reset).
			foreach (string key in new List<string>(clicks.Keys)) {
				if (clicks[key] != NextFrame) {
					clicks.Remove(key);
				}
			}
			clicks[text] = NextFrame;
		}

		internal static bool Clicked(string text) {
			int frame;
			if (text == null || !clicks.TryGetValue(text, out frame)) {
				return false;
			}
			if (frame > Time.frameCount) {
				return false;
			}
			clicks.Remove(text);
			return frame == Time.frameCount;
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style) {
			return Clicked(content.text);
		}

		public static void Box(Rect position, string text) {
		}

		public static void Box(Rect position, string text, GUIStyle style) {
		}

		public static void Box(Rect position, GUIContent content, GUIStyle style) {
		}

		public static void DrawTexture(Rect position, Texture image) {
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) {
		}

		public static void BeginGroup(Rect position) {
		}

		public static void EndGroup() {
		}
	}

	public static class GUILayout {
		public static bool Button(string text, params GUILayoutOption[] options) {
			return GUI.Clicked(text);
		}

		public static void Label(string text, params GUILayoutOption[] options) {
		}

		public static void BeginHorizontal(params GUILayoutOption[] options) {
		}

		public static void EndHorizontal() {
		}

		public static GUILayoutOption MinWidth(float minWidth) {
			return new GUILayoutOption("MinWidth", minWidth);
		}

		public static GUILayoutOption MinHeight(float minHeight) {
			return new GUILayoutOption("MinHeight", minHeight);
		}
	}
}
