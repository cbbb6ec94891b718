// Stand-in for SmartLocalization's LanguageManager: loads the key=value language files in Resources/Localization beside the game and answers lookups from the loaded one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace SmartLocalization {
	/// <summary>
	/// One file per language, named by its code ("en.txt"); each line is "Localization.Key=text",
	/// with \n in a text standing for a line break. A text that names a texture gives the texture's name.
	/// </summary>
	public class LanguageManager : MonoBehaviour {
		static LanguageManager instance;

		public static LanguageManager Instance {
			get {
				if (instance == null) {
					instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
				}
				return instance;
			}
		}

		public static bool HasInstance {
			get { return instance != null; }
		}

		public event Action<LanguageManager> OnChangeLanguage;

		/// <summary>
		/// The language loaded when the manager wakes.
		/// </summary>
		public string defaultLanguage = "en";

		SmartCultureInfo loadedCulture;
		Dictionary<string, string> texts = new Dictionary<string, string>();

		public SmartCultureInfo CurrentlyLoadedCulture {
			get { return loadedCulture; }
		}

		public int NumberOfSupportedLanguages {
			get { return GetSupportedLanguages().Count; }
		}

		static string LanguageFolder {
			get { return Path.Combine(AppContext.BaseDirectory, "Resources", "Localization"); }
		}

		void Awake() {
			if (instance == null) {
				instance = this;
			}
			// Kept across scene loads, so the chosen language stays loaded.
			DontDestroyOnLoad(gameObject);
			Load(defaultLanguage);
		}

		void OnDestroy() {
			if (instance == this) {
				instance = null;
			}
		}

		public void ChangeLanguage(string languageCode) {
			if (Load(languageCode) && OnChangeLanguage != null) {
				OnChangeLanguage(this);
			}
		}

		public void ChangeLanguage(SmartCultureInfo culture) {
			ChangeLanguage(culture.languageCode);
		}

		/// <summary>
		/// The loaded language's text for a key such as "Localization.Play"; null when it has none.
		/// </summary>
		public string GetTextValue(string key) {
			string text;
			if (texts.TryGetValue(key, out text)) {
				return text;
			}
			return null;
		}

		/// <summary>
		/// A blank placeholder texture named for the key's text in the loaded language; null when the
		/// key has no text.
		/// </summary>
		public Texture GetTexture(string key) {
			string textureName = GetTextValue(key);
			if (textureName == null) {
				return null;
			}
			Texture2D texture = new Texture2D(1, 1, TextureFormat.RGBA32, false, true);
			texture.name = textureName;
			return texture;
		}

		public List<SmartCultureInfo> GetSupportedLanguages() {
			List<SmartCultureInfo> languages = new List<SmartCultureInfo>();
			if (!Directory.Exists(LanguageFolder)) {
				return languages;
			}
			string[] files = Directory.GetFiles(LanguageFolder, "*.txt");
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files) {
				languages.Add(new SmartCultureInfo(Path.GetFileNameWithoutExtension(file)));
			}
			return languages;
		}

		/// <summary>
		/// The shipped language that matches the system's language, or null when none does.
		/// </summary>
		public SmartCultureInfo GetSupportedSystemLanguage() {
			string systemCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			foreach (SmartCultureInfo language in GetSupportedLanguages()) {
				if (language.languageCode == systemCode) {
					return language;
				}
			}
			return null;
		}

		bool Load(string languageCode) {
			string file = Path.Combine(LanguageFolder, languageCode + ".txt");
			if (!File.Exists(file)) {
				Debug.LogError("LanguageManager: no language file for \"" + languageCode + "\" at " + file);
				return false;
			}
			Dictionary<string, string> loaded = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(file)) {
				int split = line.IndexOf('=');
				if (split < 0) {
					continue;
				}
				loaded[line.Substring(0, split)] = line.Substring(split + 1).Replace("\\n", "\n");
			}
			texts = loaded;
			loadedCulture = new SmartCultureInfo(languageCode);
			return true;
		}
	}
}
