/*
 * Translates arbitrary strings on request. TranslateString strips all whitespace from the input,
 * and if the result equals a Key member name it sets stringKey and returns the manager's text for
 * that key; otherwise it returns the input unchanged. Update fetches the LanguageManager while
 * none is cached. OnLanguageChanged re-runs the same key matching on the stored text.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;
using System;
using System.Text.RegularExpressions;

public class StringLocalizer : MonoBehaviour 
{
	public Key stringKey;
	private string text;
	private SmartLocalization.LanguageManager thisLanguageManager;
	List<SmartCultureInfo> availableLanguages;
	public string originalText;
	public bool didTranslate;

	void Start () 
	{
		thisLanguageManager = SmartLocalization.LanguageManager.Instance;
		LanguageManager.Instance.OnChangeLanguage += OnLanguageChanged;
	}

	void Update()
	{
		if (thisLanguageManager == null) 
		{
			if (LanguageManager.HasInstance)
			{
				thisLanguageManager = SmartLocalization.LanguageManager.Instance;
			}
			else
			{
				Debug.LogError("LanguageManager does not have an instance");
			}
		}
	}

	/// <summary>
	/// "Main Menu" becomes "MainMenu"; if Key has that member its translation is returned,
	/// otherwise "Main Menu" comes back as given.
	/// </summary>
	public string TranslateString(string originalString) 
	{
		// Reset so that a match from an earlier call cannot mark this input as translated.
		didTranslate = false;
		text = originalString;
		originalText = originalString;
		string translatedText = GetTranslatedText();

		if (didTranslate) 
		{
			return translatedText;
		}
		else 
		{
			return originalText;
		}
	}

	string GetTranslatedText()
	{
		SetStringKey();

		if (thisLanguageManager == null)
		{
			thisLanguageManager = LanguageManager.Instance;
			if (thisLanguageManager == null)
			{
				Debug.Log(LanguageManager.HasInstance);
			}
		}

		// Runs even without a match, using the previous stringKey, and TranslateString then
		// discards the result.
		string translationResult = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(stringKey));
		return translationResult;
	}

	void OnDestroy()
	{
		if (LanguageManager.HasInstance) 
		{
			LanguageManager.Instance.OnChangeLanguage -= OnLanguageChanged;
		}
	}

	//Text gets changed through an event
	void OnLanguageChanged (LanguageManager thisLanguageManager)
	{
		if (text != null) 
		{
			SetStringKey();
			// Replaces text with the translation, so the next event matches against that
			// translated text.
			text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(stringKey));
		}
	}

	void SetStringKey()
	{
		GetCorrectKey();
	}

	void GetCorrectKey()
	{
		text = FormatStringKey(text);
		foreach (string key in Enum.GetNames(typeof(Key)))
		{
			// Exact, case-sensitive comparison with the enum member names.
			if (text == key)
			{
				stringKey = (Key)Enum.Parse(typeof(Key), text);
				didTranslate = true;
				return;
			}
		}
		return;
	}

	string FormatStringKey(string keyWithSpaces)
	{
		string pattern = @"\s+";
		// \s+ also removes tabs and newlines. Regex.Replace throws on null, which
		// OnLanguageChanged avoids by checking text first.
		string processedKey = Regex.Replace (keyWithSpaces, pattern, "");
		return processedKey;
	}
}
