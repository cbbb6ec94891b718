/*
 * Shows the translation of stringKey on this object's TextMesh, setting it once in Start and again
 * on every language change event.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class Localizer : MonoBehaviour
{
	public Key stringKey;
	TextMesh tMesh;
	SmartLocalization.LanguageManager thisLanguageManager;
	List<SmartCultureInfo> availableLanguages;
	
	void Start() 
	{
		tMesh = gameObject.transform.GetComponent<TextMesh>();
		thisLanguageManager=SmartLocalization.LanguageManager.Instance;
		
		// The handler added here is removed in OnDestroy only while a LanguageManager instance
		// still exists.
		LanguageManager.Instance.OnChangeLanguage += OnLanguageChanged;
		thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(stringKey));
		
		// Comparing first skips rewriting the TextMesh when it already shows the translation.
		if (tMesh != null && tMesh.text != thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(stringKey)))
		{
			tMesh.text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(stringKey));
		}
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
		// Objects without a TextMesh ignore the event.
		if (tMesh != null)
		{
			tMesh.text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(stringKey));
		}
	}
}
