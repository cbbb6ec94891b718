using UnityEngine;
using SmartLocalization;
using System;
using System.Text.RegularExpressions;

[RequireComponent(typeof(UIWidget))]
public class LocalizeWidget : MonoBehaviour 
{
	public Key stringKey;
	private UILabel label;
	private string tempLabel;
	private SmartLocalization.LanguageManager thisLanguageManager;
	private string originalText;
	private string oldString;		//Used to compare new and old strings so it's not updated in the update funtion
	private string newString;
	private bool retranslate;
	private bool translateActive;
	private string[] exceptions = new string[]{ "[ffffff]Trial\nPack", string.Empty };

	/// <summary>
	/// Subscribes in Awake, before label is found; OnLanguageChanged checks label for null because
	/// of this.
	/// </summary>
	void Awake ()
	{
		LanguageManager.Instance.OnChangeLanguage += OnLanguageChanged;
	}

	void Start () 
	{
		thisLanguageManager = SmartLocalization.LanguageManager.Instance;
		FindLabel();
		oldString = label.text;

		if (stringKey == Key.DoNotTranslate || stringKey == Key.none)
		{
			Debug.LogError("String == null/empty, from gameObject: " + gameObject.transform.name + ", with parent: " + gameObject.transform.parent.name);
		}
	}

	void FindLabel()
	{
		UIWidget widget = GetComponent<UIWidget> ();
		label = widget as UILabel;

		for (int i = 0; i < exceptions.Length; i++) 
		{
			// Labels whose text matches an exception are never translated.
			if ((label.text == exceptions[i]))
			{
				Debug.Log ("Exception found");
				stringKey = Key.none;
			}
		}

		if (label.text == null)
		{
			stringKey = Key.none;
		}
		else
		{
			// Keeps the text the label had when it was found.
			originalText = label.text;
		}
	}

	void GetCorrectKey()
	{
		if (thisLanguageManager == null && LanguageManager.HasInstance) 
		{
			thisLanguageManager = SmartLocalization.LanguageManager.Instance;
		}
		string activeLanguage = thisLanguageManager.CurrentlyLoadedCulture.languageCode.ToString();

		if (stringKey == Key.DoNotTranslate)
		{
			return;
		}

		if (thisLanguageManager.CurrentlyLoadedCulture.languageCode != "en")
		{
			// Switches to English temporarily so the label text can be matched against English key
			// names; activeLanguage restores it whether or not a match is found.
			LanguageManager.Instance.ChangeLanguage("en");
		}

		tempLabel = FormatStringKey(label.text);

		foreach (string key in Enum.GetNames(typeof(Key)))
		{
			if (tempLabel == key)
			{
				stringKey = (Key)Enum.Parse(typeof(Key), FormatStringKey(label.text));	//If the key is a translation string, set the stringKey to it so it wil auto update
				LanguageManager.Instance.ChangeLanguage(activeLanguage);
				if (enabled)
				{
					UpdateString();
				}
				return;
			}
		}
		LanguageManager.Instance.ChangeLanguage(activeLanguage);
		return;
	}

	string FormatStringKey (string keyWithSpaces)
	{
		string pattern = @"\s+";
		// Strips all whitespace so "Play Game" matches the key PlayGame.
		string processedKey = Regex.Replace (keyWithSpaces, pattern, "");
		return processedKey;
	}

	void UpdateString()
	{
		if (label.text != thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(stringKey)))
		{
			label.text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(stringKey));
		}
	}

	void Translate()
	{
		FindLabel();
		oldString = label.text;
		GetCorrectKey();
	}

	void FixedUpdate()
	{
		newString = label.text;
		if (oldString != newString && newString != string.Empty)
		{
		}
	}

	void OnEnable()
	{
		if (LanguageManager.HasInstance && KeyParser.GetInstance() != null)
		{
			Translate();
		}
	}

	void OnDestroy()
	{
		if (LanguageManager.HasInstance) 
		{
			LanguageManager.Instance.OnChangeLanguage -= OnLanguageChanged;
		}
	}

	void OnLanguageChanged (LanguageManager thisLanguageManager)
	{
		if (label != null && enabled && stringKey != Key.none && stringKey != Key.DoNotTranslate)
		{
			UpdateString();
		}
	}
}
