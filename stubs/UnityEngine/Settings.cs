// Stand-in for UnityEngine's Screen, Cursor, QualitySettings and SystemInfo: screen size set by the host, settings kept as set, a machine-stable device id.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine {
	public static class Screen {
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		// 0 when the density is unknown.
		public static float dpi { get; internal set; }
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; }

		static Screen() {
			ResetScreen();
		}

		internal static void ResetScreen() {
			width = 1280;
			height = 720;
			dpi = 96f;
			lockCursor = false;
			showCursor = true;
		}
	}

	public enum CursorMode {
		Auto
	}

	public static class Cursor {
		// There is no cursor to draw; the image is not kept.
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) {
		}
	}

	public static class QualitySettings {
		const int levelCount = 6;
		static int level;

		static QualitySettings() {
			ResetLevel();
		}

		public static int GetQualityLevel() {
			return level;
		}

		public static void SetQualityLevel(int index) {
			level = Math.Max(0, Math.Min(levelCount - 1, index));
		}

		internal static void ResetLevel() {
			level = 3;
		}
	}

	public static class SystemInfo {
		// The SHA-1 of the machine name: the same on every run on one machine.
		public static string deviceUniqueIdentifier {
			get {
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}

		public static bool supportsGyroscope { get { return false; } }
	}
}
