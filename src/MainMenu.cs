/*
 * Drives a rotating main menu. Start builds one item button per option and records, for each
 * button object, an English label and a click handler in two dictionaries. An item is selected by
 * click, Forward/Reverse or the swipe and input messages; selecting moves the highlight sprite,
 * plays a rotate sound and shows the item's localized name on the main button. Confirming runs the
 * selected item's handler. Most handlers hide this menu and enable another, and some pass a
 * callback that reactivates it. Input is ignored until EnableInput runs, and the language-change
 * event is subscribed in Start and unsubscribed in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;
using System.Text.RegularExpressions;

public class MainMenu : RotatingMenu {
	public const string playIconSprite= "play_icon";
	public const string musicIconSprite = "sound_icon";
	public const string musicMuteIconSprite = "sound_icon_mute";
	public const string controlsIconSprite= "controls_icon";
	public const string infoIconSprite= "credits_icon";
	public const string everyplayIconSprite = "everyplay_icon";
	public const string storeIconSprite = "shopcart_icon";
	public const string languageIconSprite = "icon_language";
	public const string resetSaveIcon = "icon_resettimes";

	public ControlsSelectionMenu controlsMenu;
	public LevelGroupMenu levelGroupMenu;
	public LevelPackMenu levelPackMenu;
	public InfoMenu infoMenu;
	public StoreMenu storeMenu;
	public SplashMenu splashMenu;
	public TitleMenu titleMenu;
	public ResetMenu resetMenu;
	public AudioClip menuTrack;
	public Texture controlsSplash;

	[HideInInspector]
	public string normalItemSprite= "optional_graphic";
	[HideInInspector]
	public string activeItemSprite= "active_graphic";

	/// <summary>
	/// English label per item button; Select strips its whitespace to get a Key enum name, so most
	/// labels must match a Key member.
	/// </summary>
	private Dictionary<GameObject, string> labels;
	/// <summary>
	/// Handler per item button, run by OnMainButtonClick; the language and reset items are also
	/// recognised by comparing their handler.
	/// </summary>
	private Dictionary<GameObject, UIEventListener.VoidDelegate> handlers;
	private bool started;
	private bool rotating;
	/// <summary>
	/// Stays false until the first Select finishes, so the Select(0) in Start never runs a handler.
	/// </summary>
	private bool firstTime;
	private bool inputEnabled;
	private float inputDelay;
	private GameObject storeButton;

	private LanguageManager thisLanguageManager;

	//ChangeLanguage 
	private List<SmartCultureInfo> availableLanguages;
	/// <summary>
	/// The loaded language's index in availableLanguages, taken at each press of the language item.
	/// </summary>
	private int languageCounter = 1;

	/// <summary>
	/// Called by name through Invoke at the end of Start; until then item clicks, Forward/Reverse,
	/// confirm and back do nothing.
	/// </summary>
	private void EnableInput()
	{
		inputEnabled = true;
	}

	protected override void OnEnable()
	{
		base.OnEnable();


	}

	/// <summary>
	/// Lets other menus return here by reactivating this GameObject.
	/// </summary>
	public void Enable()
	{
		NGUITools.SetActive(this.gameObject, true);
		base.OnEnable();
	}

	// Use this for initialization
	protected override void Start () {
		base.Start();



		labels = new Dictionary<GameObject, string>();
		handlers = new Dictionary<GameObject, UIEventListener.VoidDelegate>();
		// Applies the device language when it is supported and no language is kept; otherwise the
		// manager keeps its current culture.
		thisLanguageManager = LanguageManager.Instance;

		//save current devices language 
		SmartCultureInfo currentLanguage = thisLanguageManager.GetSupportedSystemLanguage ();
		if ( currentLanguage != null && !PlayerPrefs.HasKey("Language") ) thisLanguageManager.ChangeLanguage (currentLanguage);

		//get all available languages 
		if (thisLanguageManager.NumberOfSupportedLanguages > 0) {
			availableLanguages = thisLanguageManager.GetSupportedLanguages();	

		}

		// Play
		GameObject obj  = AddItemButton("", normalItemSprite,  OnItemClick, playIconSprite);
		labels.Add(obj, "Play");
		handlers.Add(obj, OnPlay);
		// The store item exists only while the main content is locked; Update removes it once the
		// content is unlocked.
		if (LevelManager.Instance.mainContent != null && LevelManager.Instance.mainContent.IsLocked)
		{
			storeButton = AddItemButton("", normalItemSprite,  OnItemClick, storeIconSprite);
			labels.Add(storeButton, "Unlock Full\nGame");
			handlers.Add(storeButton, OnShop);
		}

		// Music
		obj  = AddItemButton("", normalItemSprite,  OnItemClick, GetMusicIconSprite());
		labels.Add(obj, "Music");
		handlers.Add(obj, OnMusic);


			//ChangeLanguage
			string languageLabel = "";
			// Unlike the other labels, this one is already localized text, which is why Select and
			// OnLanguage pick its key by handler rather than by parsing the label.
			languageLabel += thisLanguageManager.GetTextValue (KeyParser.GetInstance().GetKey (Key.Language)).ToString();
			obj = AddItemButton("", normalItemSprite,  OnItemClick, languageIconSprite);
			labels.Add(obj, languageLabel);
			handlers.Add(obj, OnLanguage);




		// Information
		obj = AddItemButton("", normalItemSprite,  OnItemClick, infoIconSprite);
		labels.Add(obj, "Credits");
		handlers.Add(obj, OnCredits);

		//reset times
		obj = AddItemButton("", normalItemSprite, OnItemClick, resetSaveIcon);
		labels.Add(obj, "Reset Times");
		handlers.Add(obj, OnResetSave);

		//splash if not null
		if( controlsSplash != null )
		{
			obj = AddItemButton("", normalItemSprite, OnItemClick, controlsIconSprite);
			labels.Add(obj, "Controls");
			handlers.Add(obj, OnControls);
		}




		UIButton mainButtonButton = mainButton.GetComponentInChildren<UIButton>();
		UIEventListener.Get(mainButtonButton.gameObject).onClick += OnMainButtonClick;

		// Highlights the first item (Play) and sets the main button's label.
		Select(0);
		iO.InputManager.Instance.gameObject.SetActive(false);

		SmartLocalization.LanguageManager.Instance.OnChangeLanguage += OnLanguageChanged;


		started = true;

		inputDelay = 0.0f;
		// A zero delay still defers EnableInput through Invoke instead of calling it directly.
		Invoke("EnableInput", inputDelay);

	}

	protected override void OnDisable()
	{
		base.OnDisable();
		SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= OnLanguageChanged;
	}

	// Update is called once per frame
	protected override void Update () {
		base.Update();
		if (storeButton != null && !LevelManager.Instance.mainContent.IsLocked) RemoveItemButton(storeButton);
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBack(this.gameObject);
		}
	}

	private void Select(int index)
	{
		rotating = true;
		if (Selection == index) rotating = false;
		// Neighbours wrap around the ring. With 6 items and Selection 0: right 1, left 5,
		// rightMore 2, leftMore 4, so a rotate sound plays only for a target within two steps that
		// differs from the current item.
		int right = Selection + 1;
		if ((Selection + 1) > (itemButtons.Count - 1)) right = 0;
		int left  = Selection - 1;
		if ((Selection - 1) < 0 ) left = itemButtons.Count - 1;
		int rightMore = right + 1;
		if ((right + 1) > (itemButtons.Count - 1)) rightMore = 0;
		int leftMore  = left - 1;
		if ((left - 1) < 0 ) leftMore = itemButtons.Count - 1;
		if (right == index || index == left)
		{
			if (SFXManager.Instance != null && rotating) SFXManager.Instance.PlayOneTime("Rotate");
		}
		if (rightMore == index || index == leftMore)
		{
			if (SFXManager.Instance != null && rotating) SFXManager.Instance.PlayOneTime("Rotate");
		}
		itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>().spriteName = normalItemSprite;
		Selection = index;
		itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>().spriteName = activeItemSprite;
		UILabel label = mainButton.GetComponentInChildren<UILabel>();
		// The current culture code is kept so the language can be restored after the temporary
		// switch to "en".
		string skey = thisLanguageManager.CurrentlyLoadedCulture.languageCode;
		SmartLocalization.LanguageManager.Instance.ChangeLanguage ("en");
		// The key name is parsed from the English label: "Unlock Full\nGame" becomes
		// "UnlockFullGame". Enum.Parse throws if no Key member has that name.
		label.text = labels[itemButtons[Selection]];
		Key key = Key.none;
		// The language and reset items are found by their handlers, as the store item shifts the
		// later indexes.
		if (handlers[itemButtons[Selection]] == OnLanguage)
			key = Key.Language;
		else if (handlers[itemButtons[Selection]] == OnResetSave)
			key = Key.none;
		else
			key =(Key) System.Enum.Parse (typeof(Key), FormatStringKey (label.text));

		SmartLocalization.LanguageManager.Instance.ChangeLanguage (skey);
		string text = string.Empty;

		// The reset item shows fixed English text instead of a localized value.
		if (handlers[itemButtons[Selection]] == OnResetSave) {
			text = "Reset Times";
		} else {
			text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(key));
		}
		label.text = text;
		// Choosing the item that is already selected, after the first call, acts as a confirm and
		// runs its handler.
		if (firstTime && !rotating) OnMainButtonClick(gameObject);
		firstTime = true;
	}
		/// <summary>
		/// Removes every whitespace run, newlines included, so a multi-line label becomes one
		/// identifier.
		/// </summary>
		private string FormatStringKey(string keyWithSpaces)
		{
			return Regex.Replace(keyWithSpaces, @"\s+", string.Empty);
		}

	private void OnItemClick(GameObject obj)
	{
		if (inputEnabled) Select(itemButtons.IndexOf(obj));
	}

	public void Forward()
	{
		// Wraps by modulo: with 5 items, Forward from index 4 selects 0.
		if (inputEnabled) Select((Selection + 1) % itemButtons.Count);
	}

	public void Reverse()
	{
		if (inputEnabled)
		{
			// Wraps backwards: from index 0 it selects the last item.
			if (Selection > 0) Select(Selection - 1);
			else Select(itemButtons.Count - 1);
		}
	}

	private void OnMainButtonClick(GameObject obj)
	{
		if (inputEnabled)
		{
			if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Confirm");
			// Runs the handler stored for the selected item, passing the clicked object.
			handlers[itemButtons[Selection]](obj);
		}
	}

	/// <summary>
	/// Reached from Escape in Update and from OnCancel.
	/// </summary>
	private void OnBack(GameObject obj)
	{
			GoBack(obj);
	}

	private void GoBack(GameObject obj)
	{
		if (inputEnabled)
		{
			if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Confirm");
			NGUITools.SetActive(this.gameObject, false);
			titleMenu.Enable();
		}
	}

	private void OnPlay(GameObject obj)
	{
		NGUITools.SetActive(this.gameObject, false);
		levelPackMenu.Enable();
		// Switches the music to a shuffled order when leaving for the level packs.
		MusicManager.Instance.Shuffle();
	}

	private void OnShop(GameObject obj)
	{
		NGUITools.SetActive(this.gameObject, false);
		storeMenu.Enable(LevelManager.Instance.mainContent);
	}

	private void OnMusic(GameObject obj)
	{
		MusicManager.Instance.Mute = !MusicManager.Instance.Mute;
		// Only the music item can be selected when this runs, so its icon is refreshed to match
		// the new mute state.
		itemButtons[Selection].transform.Find("Image").GetComponentInChildren<UISprite>().spriteName = GetMusicIconSprite();
	}

	private void OnLanguage(GameObject obj){
		// Finds the loaded culture's index and steps to the next one, wrapping. With 3 languages,
		// index 2 goes to 0; if the code is not found, FindIndex gives -1 and the counter becomes
		// 0.
		languageCounter = availableLanguages.FindIndex(x => x.languageCode == thisLanguageManager.CurrentlyLoadedCulture.languageCode);
		if (languageCounter < availableLanguages.Count-1)
		{
			languageCounter ++;
		}
		else
		{
			languageCounter = 0;

		}

			thisLanguageManager.ChangeLanguage (availableLanguages[languageCounter]);
			UILabel label = mainButton.GetComponentInChildren<UILabel>();

			string skey = thisLanguageManager.CurrentlyLoadedCulture.languageCode;
			Debug.Log ("Current language saved as " + skey );
			// Same temporary English switch as in Select, so the label can be parsed before the
			// chosen language is restored.
			SmartLocalization.LanguageManager.Instance.ChangeLanguage ("en");
			Debug.Log ("Language temp switch en");
			label.text = labels[itemButtons[Selection]];
			Key key;
		if (handlers[itemButtons[Selection]] == OnLanguage) {
			key = Key.Language;

		} else {
			key =(Key) System.Enum.Parse (typeof(Key), FormatStringKey (label.text));
		}
			SmartLocalization.LanguageManager.Instance.ChangeLanguage (skey);

			Debug.Log ("Switch back to language " + skey );
			string text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(key));		
			label.text = text;
	}

	/// <summary>
	/// Whichever item is selected, this sets the main label to the localized Language text; the
	/// parameter shadows the field of the same name.
	/// </summary>
	private void OnLanguageChanged(SmartLocalization.LanguageManager thisLanguageManager)
	{
		UILabel label = mainButton.GetComponentInChildren<UILabel>();
		string skey = thisLanguageManager.CurrentlyLoadedCulture.languageCode;
		string text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(Key.Language));
		if (label != null) label.text = text;
		else
		{
			label = mainButton.GetComponentInChildren<UILabel>();
			text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(Key.Language));
			label.text = text;
		}
	}

	private string GetMusicIconSprite()
	{
		bool isMuted = MusicManager.Instance.Mute;
		if (isMuted) return musicMuteIconSprite;
		else return musicIconSprite;
	}

	private void OnControls(GameObject obj)
	{
		NGUITools.SetActive(this.gameObject, false);

		System.Action toCall = delegate() {
			NGUITools.SetActive(this.gameObject, true);
		};

		// The splash texture comes from the localization manager by key, not from controlsSplash;
		// the callback reactivates this menu when the splash closes.
		splashMenu.Enable(thisLanguageManager.GetTexture("Localization.ControlsSplash"), toCall);
	}

	private void OnCredits(GameObject obj)
	{
		NGUITools.SetActive(this.gameObject, false);
		// Credits is shown directly, with no callback to reactivate this menu.
		NGUITools.SetActive(infoMenu.gameObject, true);
	}


    private void OnResetSave(GameObject obj)
	{
		NGUITools.SetActive(this.gameObject, false);

		System.Action toCall = delegate() {
			NGUITools.SetActive(this.gameObject, true);
		};

		if(resetMenu != null)
			resetMenu.Enable(toCall);
	}

	/// <summary>
	/// Swipe and input messages map onto Forward, Reverse, confirm and back.
	/// </summary>
	private void OnSwipeLeft()
	{
		Forward();
	}
	
	private void OnSwipeRight()
	{
		Reverse();
	}
	
	private void OnNext()
	{
		Forward();
	}
	
	private void OnPrevious()
	{
		Reverse();
	}
	
	private void OnConfirm()
	{
		OnMainButtonClick(gameObject);
	}
	
	private void OnCancel()
	{
		OnBack(gameObject);
	}
}
