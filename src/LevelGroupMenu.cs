/*
 * Shows a rotating wheel of level collections for one of two packs and passes the player's choice
 * on. Enable picks which collections to show from levelPackMenu.menuSelection: 1 starts at
 * collection 1 and 2 starts at collection 7. It then fills the wheel from LevelManager and calls
 * Select, which highlights the current item and fills the title and caption labels. The wheel's
 * item indexes start at zero, so Select and OnMainButtonClick add the same offset to reach the
 * collection. Confirming opens LevelSelectMenu on the chosen collection's first level, and going
 * back reopens the pack menu.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class LevelGroupMenu : RotatingMenu
{
	public const string completedItemSprite = "completed_graphic";
	public const string uncompletedItemSprite = "uncomplete_graphic";
	public const string lockedItemSprite = "locked_graphic";
	public const string lockedIconSprite = "lock_icon";
	/// <summary>
	/// GetText puts these hex colours in front of the title as NGUI-style [rrggbb] tags.
	/// </summary>
	public const string selectedTextColor = "ffffff";
	public const string completedTextColor = "ffffff";
	public const string uncompletedTextColor = "ffffff";
	public const string lockedTextColor = "06262e";
	public const string titleFormat = "{0}";
	/// <summary>
	/// Filled with the collection's Progress and Length, so 4 and 10 give " 4/10". It is appended
	/// after the localized Completed text.
	/// </summary>
	public const string captionFormat = " {0}/{1}";

	public MainMenu mainMenu;
	public LevelSelectMenu levelSelectMenu;
	public LevelPackMenu levelPackMenu;
	public StoreMenu storeMenu;
	public GameObject backButton;

	public UILabel titleLabel;
	public UILabel captionLabel;

	public string selectedItemSprite = "active_graphic";
	public string outerringSprite = "outerring";
	public string halfcircleSprite = "halfcircle";

	/// <summary>
	/// Stays false until the first Select after Enable, so rebuilding the wheel does not play the
	/// rotate sound.
	/// </summary>
	bool mayPlaySound = false;

    private SmartLocalization.LanguageManager thisLanguageManager = null;

	private int packnumber;

	protected override void Start()
	{
		base.Start();
		UIEventListener.Get(mainButton.gameObject).onClick += OnMainButtonClick;
		UIEventListener.Get(backButton.gameObject).onClick += OnBack;
        OnEnable();
	}

	protected override void Update()
	{
		base.Update();
		if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
			OnBack(gameObject);
	}

    /// <summary>
    /// Removes any trailing run of the digits 1 to 6 and then all whitespace. For example, "Abc Def
    /// 3" becomes "Abc Def " and then "AbcDef", and "X 12" loses both digits. Select uses the
    /// result as a localization key.
    /// </summary>
    string FormatLevelString(string str)
    {
        char[] trimEndChars = { '1', '2', '3', '4', '5', '6' };
        str = str.TrimEnd(trimEndChars);
        return Regex.Replace(str, @"\s+", string.Empty);
    }

	public void Enable(int group)
	{
		// Groups 1 and 2 switch between two sprite sets for the selected item, the outer wheel and
		// the main button. Any other value keeps the sprites from the previous call.
		if(group == 1) {
			selectedItemSprite = "active_graphic";
			outerringSprite = "outerring";
			halfcircleSprite = "halfcircle";
		}
		if(group == 2) {
			selectedItemSprite = "hoverbutton_dlc";
			outerringSprite = "outerring_dlc";
			halfcircleSprite = "halfcircle_dlc";
		}

		if(group == 1 || group == 2)
		{
			transform.Find("wheel outer").GetComponent<UISprite>().spriteName = outerringSprite;
			transform.Find("Main Button").transform.Find("Button").GetComponent<UISprite>().spriteName = halfcircleSprite;
		}
		else
			UnityEngine.MonoBehaviour.print("Group isnt 1 or 2");
		
		NGUITools.SetActive(gameObject, true);
		// Reset so that the Select call at the end of this method stays silent.
		mayPlaySound = false;
		base.OnEnable();
		
		ClearItemButtons();

        LevelManager levelManager = LevelManager.Instance;
		
		// A selection kept from an earlier visit is wrapped into the pack's item range (modulo six
		// or three). It is then clamped to the last collection index.
		if(levelPackMenu.menuSelection == 1)
			Selection = Selection % 6;
		else if(levelPackMenu.menuSelection == 2)
			Selection = Selection % 3;
		
		if(Selection >= levelManager.GetLevelCollectionCount())
			Selection = levelManager.GetLevelCollectionCount() - 1;

        int startPoint = 0;

		// Offset from wheel index to collection index. Select and OnMainButtonClick repeat the
		// same mapping, so all three must change together.
		if(levelPackMenu.menuSelection == 1)
			startPoint = 1;
		else if(levelPackMenu.menuSelection == 2)
			startPoint = 7;

		for(int i = startPoint; i < levelManager.GetLevelCollectionCount(); i++)
		{
			// Pack 1 stops before collection 7, so it shows collections 1 to 6. Pack 2 runs from
			// collection 7 to the last one.
			if(levelPackMenu.menuSelection == 1 && i == 7) {
				break;
			}
            LevelCollection levels = levelManager.GetLevelCollection(i);
            // Locked collections get no title, the lock icon and a disabled label.
            string text = levels.IsLocked ? string.Empty : GetText(levels, false);
            string sprite = GetSprite(levels);
			string icon = levels.IsLocked ? lockedIconSprite : null;
            GameObject itemButton = AddItemButton(text, sprite, OnItemClick, icon);
			if(levels.IsLocked)
			{
				itemButton.GetComponentInChildren<UILabel>().enabled = false;
			}
		}

		
		// Selection already equals the index here, so Select restores and then re-highlights the
		// same button and fills the labels.
		Select(Selection);

        if (Game.IsJoystickEnabled)
        {
            NGUITools.SetActive(backButton, false);
        }
	}

	public void Disable()
	{
		NGUITools.SetActive(gameObject, false);
	}

	void Select(int index)
	{
		// mayPlaySound is set only after the check, so the first call after Enable is silent and
		// every later call plays the sound.
		if(SFXManager.Instance != null && mayPlaySound == true)
			SFXManager.Instance.PlayOneTime("Rotate");
		mayPlaySound = true;


        // Without a recognized pack, the wheel index is used directly as the collection index. For
        // example, in pack 2, moving from wheel item 0 to 2 restores collection 7's normal look
        // and highlights collection 9.
        LevelCollection levelsUnselect = LevelManager.Instance.GetLevelCollection(Selection);
        LevelCollection levelsSelect = levelsUnselect;

		if(levelPackMenu.menuSelection == 1)
		{
			levelsUnselect = LevelManager.Instance.GetLevelCollection(Selection + 1);
			levelsSelect = LevelManager.Instance.GetLevelCollection(index + 1);
		}
		else if(levelPackMenu.menuSelection == 2)
		{
			levelsUnselect = LevelManager.Instance.GetLevelCollection(Selection + 7);
			levelsSelect = LevelManager.Instance.GetLevelCollection(index + 7);
		}
		
		// The previous button gets back its normal sprite and colour before Selection moves.
		itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>().spriteName = GetSprite(levelsUnselect);
		itemButtons[Selection].GetComponentInChildren<UILabel>().text = GetText(levelsUnselect, false);

		Selection = index;
		itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>().spriteName = selectedItemSprite;
		itemButtons[Selection].GetComponentInChildren<UILabel>().text = GetText(levelsSelect, true);
		


        thisLanguageManager = SmartLocalization.LanguageManager.Instance;
		string titlenumberString = "";
		// Pack 2 shows the key-formatted title above a second "Levels" line. The other packs show
		// a localized title followed by its number.
		if(levelPackMenu.menuSelection == 2)
            titleLabel.text = (string.Empty + FormatLevelString(levelsSelect.title) + "\nLevels");
		else
		{
			string titleKey = levelsSelect.title;
			// Only the last character is kept as the number. For example, title "Abc 3" gives key
			// "Abc" and number 3, so the label reads the localized Abc text followed by " 3". If
			// the last character is outside 1 to 6, the number is left off.
			string titlenr = titleKey.Substring(titleKey.Length - 1);
            titleKey = FormatLevelString(levelsSelect.title);
			titlenr = titlenr.Replace(" ", string.Empty);


			int titlenumber = 0;

			if(titlenr.Contains("1") || titlenr.Contains("2") || titlenr.Contains("3") || titlenr.Contains("4") || titlenr.Contains("5") || titlenr.Contains("6"))
				titlenumber = Convert.ToInt32(titlenr);

			
			if(titlenumber >= 1 && titlenumber <= 6)
				titlenumberString = titlenumber.ToString();
			else
				titlenumberString = "";

            titleLabel.text = 
                string.Format(
                    titleFormat, 
                    (
                        thisLanguageManager.GetTextValue("Localization." + titleKey) + 
                        " " + 
                        titlenumberString
                    )
                );
		}

		string captionString = string.Format(captionFormat, levelsSelect.Progress, levelsSelect.Length);
		captionLabel.text = thisLanguageManager.GetTextValue("Localization.Completed") + captionString;
	}

	void OnItemClick(GameObject obj)
	{
		// Tapping an unselected item rotates the wheel to it; tapping the item that is already
		// selected confirms it.
		int index = itemButtons.IndexOf(obj);
		
		if (index != Selection) Select(index);
		else OnMainButtonClick(gameObject);
	}

	/// <summary>
	/// Wraps at both ends: with six items, Forward from 5 goes to 0 and Reverse from 0 goes to 5.
	/// </summary>
	public void Forward() { Select((Selection + 1) % itemButtons.Count); }

	public void Reverse()
	{
		if (Selection > 0) Select(Selection - 1);
		else Select(itemButtons.Count - 1);
	}

	void OnMainButtonClick(GameObject obj)
	{
		if(SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Confirm");
        // Uses the same wheel-to-collection offset as Enable and Select. The level select menu
        // then opens at level 0.
        LevelCollection levels = LevelManager.Instance.GetLevelCollection(Selection);	
		
		if(levelPackMenu.menuSelection == 1) levels = LevelManager.Instance.GetLevelCollection(Selection + 1);
		else if(levelPackMenu.menuSelection == 2) levels = LevelManager.Instance.GetLevelCollection(Selection + 7);
		
		Disable();
		levelSelectMenu.Enable(levels, 0);
	}

	void OnBack(GameObject obj)
	{
		if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Cancel");
		// The pack menu is made active before its Enable runs, and only then does this menu hide
		// itself.
		NGUITools.SetActive(levelPackMenu.gameObject, true);
		levelPackMenu.Enable();
		Disable();	
	}

	string GetSprite(LevelCollection levels)
	{
        // Locked takes precedence over completed. A collection that is neither gets the
        // uncompleted graphic.
        string sprite = uncompletedItemSprite;

		if(levels.IsLocked) sprite = lockedItemSprite;
        else if (levels.Completed) sprite = completedItemSprite;

        return sprite;
	}
	
	string GetText(LevelCollection levels, bool selected)
	{
        // The selected colour overrides the locked and completed colours. A locked, unselected
        // collection gives "[06262e]" followed by its title.
        string selectedColor = uncompletedTextColor;
		
		if(selected) selectedColor = selectedTextColor;
        else if(levels.IsLocked) selectedColor = lockedTextColor;
		else if(levels.Completed) selectedColor = completedTextColor;
	
		return string.Format("[{0}]{1}", selectedColor, levels.title);
	}
	
	
	/// <summary>
	/// Swipe and navigation messages reuse the wheel moves; a left swipe turns the wheel forward.
	/// </summary>
	void OnSwipeLeft() { Forward(); }
	void OnSwipeRight() { Reverse(); }
	void OnNext() { Forward(); }
	void OnPrevious() { Reverse(); }
	void OnConfirm() { OnMainButtonClick(gameObject); }
	void OnCancel() { OnBack(gameObject); }

}
