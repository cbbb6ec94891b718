// Stand-in for UnityEngine's PlayerPrefs: typed key/value pairs kept in a JSON file under persistentDataPath, written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		// Each value is stored with its type letter: "i:3", "f:1.5", "s:text".
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Engine.DataPath, "PlayerPrefs", "prefs.json"); } }

		static Dictionary<string, string> Values {
			get {
				string path = FilePath;
				if (values == null || loadedFrom != path) {
					values = File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
						: new Dictionary<string, string>();
					loadedFrom = path;
				}
				return values;
			}
		}

		static bool TryGet(string key, char type, out string value) {
			string stored;
			value = null;
			if (!Values.TryGetValue(key, out stored) || stored.Length < 2 || stored[0] != type) return false;
			value = stored.Substring(2);
			return true;
		}

		static void Set(string key, char type, string value) {
			Values[key] = type + ":" + value;
			// Every change rewrites the whole file at once, whereas Unity keeps changes in memory
			// until Save is called or the application quits.
			Save();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue) {
			string value;
			return TryGet(key, 'i', out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue) {
			string value;
			return TryGet(key, 'f', out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static string GetString(string key, string defaultValue) {
			string value;
			return TryGet(key, 's', out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key) {
			if (Values.Remove(key)) Save();
		}

		public static void DeleteAll() {
			Values.Clear();
			Save();
		}

		public static void Save() {
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonSerializer.Serialize(Values));
		}

		// Forgets what was read, so the next use reads the file again (a restart of the game).
		internal static void Unload() {
			values = null;
			loadedFrom = null;
		}
	}
}
