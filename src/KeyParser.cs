/*
 * Keeps one persistent KeyParser that turns Key values into localization key strings and carries
 * the chosen language across sessions. Awake registers the first instance and keeps it across
 * scene loads, while any later one destroys its GameObject. Start applies the language code stored
 * in PlayerPrefs under "Language", defaulting to "en". OnDisable writes the loaded culture's code
 * back there and into the manager's default language.
 */
using UnityEngine;
using SmartLocalization;

public class KeyParser : MonoBehaviour {

	private static KeyParser instance = null;

	/// <summary>
	/// Returns null after only a log message when no KeyParser has registered yet, so callers that
	/// chain GetKey onto it need one in the scene first.
	/// </summary>
	public static KeyParser GetInstance() {
		if (instance == null) {
			Debug.Log("Could not get KeyParser instance because it does not exists! Are you sure there is a KeyParser in the scene?");
		}
		return instance;
	}
	
	void OnDestroy() {
		// Clearing only when this is the registered instance stops a destroyed duplicate from
		// wiping the live one.
		if (instance == this) {
			instance = null;
		}
	}

	SmartLocalization.LanguageManager thisLanguageManager;

	void Awake()
	{
		DontDestroyOnLoad(this);
		if (instance == null){
			instance = this;
		} else if (instance != null) {
			Debug.LogError("It looks like there are two KeyParser in this scene. This should not happen!");
			Debug.Log("Destroying Gameobject. There can only be 1 instance of KeyParser at a time!");
			Destroy(gameObject);
			// OnDisable still runs on the duplicate and saves through the manager.
			thisLanguageManager = LanguageManager.Instance;
			return;
		}
		thisLanguageManager = LanguageManager.Instance;
	}
	
	void Start()
	{
		LoadLanguage();
	}

	void OnLanguageChanged (SmartLocalization.LanguageManager thisLanguageManager)
	{
	}
	
	void OnEnable()
	{
		LanguageManager.Instance.OnChangeLanguage += OnLanguageChanged;
	}
	
	void OnDisable()
	{
		LanguageManager.Instance.OnChangeLanguage -= OnLanguageChanged;
		SaveLanguage();
	}

	public string GetKey (Key key)
	{
		// A Key member named X yields "Localization.X".
		string keyString = "Localization.";
		keyString = keyString + key.ToString();
		return keyString;
	}

	void SaveLanguage()
	{
		PlayerPrefs.SetString("Language", thisLanguageManager.CurrentlyLoadedCulture.languageCode);
		LanguageManager.Instance.defaultLanguage = thisLanguageManager.CurrentlyLoadedCulture.languageCode;
	}

	void LoadLanguage()
	{
		if (PlayerPrefs.GetString("Language", "en") != null)
		{
			// Switches only when the stored code differs from the loaded culture, loading "en"
			// first and then the stored code.
			if (thisLanguageManager.CurrentlyLoadedCulture.languageCode != PlayerPrefs.GetString("Language", "en"))
			{
				LanguageManager.Instance.ChangeLanguage("en");
				LanguageManager.Instance.ChangeLanguage(PlayerPrefs.GetString("Language", "en"));
			}
		}
	}
}
