using SmartLocalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 16: languages through the LanguageManager, KeyParser, LocalizeWidget, Localizer,
/// StringLocalizer and the main menu's language item.
/// </summary>
public class LanguageTests : GameTest {
	[Fact]
	public void SwitchingToDutchRetranslatesLabelsTextMeshesAndStringsAndTheNextRunLoadsDutchAgain() {
		KeyParser parser = null;
		StringLocalizer strings = null;
		TextMesh mesh = null;
		UILabel label = null, play = null, trial = null;
		GameObject panel = null;
		Engine.Build(() => {
			parser = new GameObject("KeyParser").AddComponent<KeyParser>();
			strings = new GameObject("Strings").AddComponent<StringLocalizer>();
			GameObject text = new GameObject("Text");
			mesh = text.AddComponent<TextMesh>();
			text.AddComponent<TextObjectScript>().GetComponent<Localizer>().stringKey = Key.Next;
			label = new GameObject("Widget").AddComponent<UILabel>();
			label.text = "Reset Times";
			label.gameObject.AddComponent<LocalizeWidget>();
			panel = new GameObject("Panel");
			play = PanelLabel(panel, "Play");
			trial = PanelLabel(panel, "[ffffff]Trial\nPack");
			panel.SetActive(false);
		});
		Run(0.1f);
		Assert.Equal("Reset Times", label.text);
		Assert.Equal("Next", mesh.text);
		int changes = 0;
		LanguageManager.Instance.OnChangeLanguage += manager => changes++;

		LanguageManager.Instance.ChangeLanguage("nl");
		Assert.Equal(1, changes);
		Assert.Equal("Tijden wissen", label.text);
		Assert.Equal("Volgende", mesh.text);
		Assert.Equal("Beste tijd", strings.TranslateString("Best Time"));
		Assert.Equal("Hello there", strings.TranslateString("Hello there"));

		// A label shown again in Dutch, no longer naming a key, keeps its text and the language.
		label.gameObject.SetActive(false);
		label.gameObject.SetActive(true);
		Assert.Equal("Tijden wissen", label.text);
		Assert.Equal("nl", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);

		// A panel shown in Dutch translates its key label, keeps its exception label and the language.
		panel.SetActive(true);
		Run(0.1f);
		Assert.Equal("nl", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
		Assert.Equal("Spelen", play.text);
		Assert.Equal("[ffffff]Trial\nPack", trial.text);
		Assert.Equal("Tijden wissen", label.text);

		// Quitting disables the KeyParser, which keeps the language for the next run.
		parser.gameObject.SetActive(false);
		Engine.Reset();
		Engine.Build(() => new GameObject("KeyParser").AddComponent<KeyParser>());
		Assert.Equal("en", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
		Run(0.1f);
		Assert.Equal("nl", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
		Assert.Equal("Volgende", LanguageManager.Instance.GetTextValue(KeyParser.GetInstance().GetKey(Key.Next)));

		// A scene loaded again brings a second KeyParser, which goes and leaves the first in place.
		parser = KeyParser.GetInstance();
		Engine.Build(() => new GameObject("KeyParser").AddComponent<KeyParser>());
		Run(0.1f);
		Assert.Same(parser, KeyParser.GetInstance());
		Assert.Equal("nl", PlayerPrefs.GetString("Language"));
		Assert.Empty(Engine.Exceptions);
	}

	static UILabel PanelLabel(GameObject panel, string text) {
		UILabel label = new GameObject(text).AddComponent<UILabel>();
		label.transform.parent = panel.transform;
		label.text = text;
		label.gameObject.AddComponent<LocalizeWidget>();
		return label;
	}

	[Fact]
	public void MainMenuLanguageItemCyclesTheLoadedLanguageAndItsLabelInThisRunAndTheNext() {
		MenuFlow s = MenuFlow.Build(true);
		s.OpenMain();
		s.Click(3);
		Assert.Equal("Language", s.Label);
		s.Confirm();
		Assert.Equal("nl", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
		Assert.Equal("Taal", s.Label);
		s.Click(4);
		Assert.Equal("Makers", s.Label);

		// The next run starts the menu in Dutch; the first press goes back to English.
		Object.FindObjectOfType<KeyParser>().gameObject.SetActive(false);
		Engine.Reset();
		s = MenuFlow.Build(true);
		s.OpenMain();
		Assert.Equal("Spelen", s.Label);
		s.Click(3);
		Assert.Equal("Taal", s.Label);
		s.Confirm();
		Assert.Equal("en", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
		Assert.Equal("Language", s.Label);
		s.Confirm();
		Assert.Equal("Taal", s.Label);
		Assert.Empty(Engine.Exceptions);
	}
}
