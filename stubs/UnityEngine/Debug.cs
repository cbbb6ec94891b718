// Stand-in for UnityEngine's Debug: writes log messages to the console (warnings and errors marked).
using System;

namespace UnityEngine {
	public static class Debug {
		static void Write(string prefix, object message) {
			Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write(string.Empty, message); }
		/// <summary>
		/// Context is ignored; Unity only highlights it in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Write(string.Empty, message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
	}
}
