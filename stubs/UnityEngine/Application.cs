// Stand-in for UnityEngine's Application: level loading through the scenes registered with Engine, Quit as a flag for the host, the data folder.
using System.IO;

namespace UnityEngine {
	public static class Application {
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate { get; set; }
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }

		static Application() {
			ResetState();
		}

		public static string persistentDataPath {
			get {
				Directory.CreateDirectory(Engine.DataPath);
				return Engine.DataPath;
			}
		}

		public static void LoadLevel(int index) {
			Engine.LoadLevel(index, null);
		}

		public static void LoadLevel(string name) {
			Engine.LoadLevel(-1, name);
		}

		public static void Quit() {
			Engine.QuitRequested = true;
		}

		internal static void ResetState() {
			loadedLevel = 0;
			loadedLevelName = string.Empty;
			targetFrameRate = -1;
		}
	}
}
