/*
 * Drives a rotating menu of level packs. Enable builds one item button per level collection and
 * marks the second and third as locked when they are unavailable. Select then rotates to the
 * chosen item, restyles it and writes a progress caption. Clicks, swipes, keys and navigation
 * handlers all lead into Forward, Reverse, OnMainButtonClick and OnBack. Select keeps Selection
 * and menuSelection equal, which OnMainButtonClick relies on when it reads the collection at
 * menuSelection but branches on Selection. Confirming hides this menu and opens the level select,
 * level group or store menu, while backing out reactivates the main menu.
 */
using System;
using SmartLocalization;
using System.Text.RegularExpressions;
using UnityEngine;

public class LevelPackMenu : RotatingMenu
{
	public const string titleFormat = "{0}";
	public const string captionFormat = " {0}/{1}";
	public const string uncompletedItemSprite = "uncomplete_graphic";
	public const string completedItemSprite = "completed_graphic";
	public const string lockedItemSprite = "locked_graphic";
	
	public MainMenu mainMenu;
	public LevelSelectMenu levelSelectMenu;
	public LevelGroupMenu levelGroupMenu;
	public StoreMenu storeMenu;
	public GameObject backButton;
	
	public UILabel titleLabel;
	public UILabel captionLabel;
	private bool mayPlaySound;

    private LanguageManager thisLanguageManager;

    public bool fakeDLCbought;

    private string caption;

    public int menuSelection;

    public AudioClip preferredMusicTrack;

    public string selectedItemSprite = "active_graphic";
    public string halfcircleSprite = "halfcircle";
    public string outerringSprite = "outerring";

    /// <summary>
    /// Enable and Select index this array by item position, so it needs one entry for each item
    /// that can be shown or selected.
    /// </summary>
    private string[] titleText = { "Tutorial\nLevels", "Original\nLevels", "Irresistible\nLevels" };
	
	protected override void Start()
	{
		base.Start();
		UIEventListener.Get(mainButton.gameObject).onClick+=OnMainButtonClick;
		UIEventListener.Get(backButton.gameObject).onClick+=OnBack;
        // Runs the inherited OnEnable once, after the click handlers are attached.
        OnEnable();
	}
	
	protected override void Update()
	{
		base.Update();
		// Escape has the same effect as the back button.
		if(Input.GetKeyDown(KeyCode.Escape)){
			OnBack(this.gameObject);
		}
	}
	
	private string FormatLevelString(string str)
	{
        char[] charsToTrim = { '1', '2', '3', '4', '5', '6' };
		str = str.TrimEnd(charsToTrim);
		return Regex.Replace(str, @"\s+", string.Empty);
	}
	
	public void Enable()
	{
		NGUITools.SetActive(this.gameObject, true);
		// Cleared so the Select call at the end of Enable is silent; Select sets it back to true,
		// so later selection changes play the rotate sound.
		mayPlaySound = false;
		base.OnEnable();
		
		// Buttons are rebuilt on each Enable, so lock state follows current purchase and progress
		// data.
		ClearItemButtons();
		
		LevelManager levelmanager = LevelManager.Instance;
		
		// Keeps the remembered selection in range if fewer collections exist now: with Selection 5
		// and three collections, it becomes 2.
		if(Selection >= levelmanager.content.Count)
			Selection=levelmanager.content.Count-1;
		for(int i = 0; i < levelmanager.content.Count; i++)
		{
			LevelCollection levels = levelmanager.GetLevelCollection(i);

            GameObject item;

            // A locked item gets an empty title and a lock icon. Item 1 is locked only when its
            // collection is neither Demo nor DLC and reports IsLocked, and item 2 is locked
            // whenever dlcBought is false.
            if (i==1 && levels.identifier != LevelCollection.Identifier.Demo && levels.identifier != LevelCollection.Identifier.DLC && levels.IsLocked)
            {
                Debug.Log("Game not bought");
                item = AddItemButton("", lockedItemSprite, OnItemClick, "lock_icon");
            }
            else if (i == 2 && !SteamTest.Instance.dlcBought)
            {
                Debug.Log("No DLC Bought");
                item = AddItemButton("", lockedItemSprite, OnItemClick, "lock_icon");
            }
            else
                item = AddItemButton(titleText[i], uncompletedItemSprite, OnItemClick, null);
		}
		
		Debug.Log(menuSelection + "  " + Selection);
		Select(Selection);
		// With a joystick the back button is hidden, and Escape or OnCancel still leave the menu.
		if (Game.IsJoystickEnabled) {
			NGUITools.SetActive(backButton,false);
		}
	}
	
	public void Disable()
	{
		NGUITools.SetActive(this.gameObject, false);
	}
	
	private void Select(int index)
	{
		//play sound if changing selection and not the first time selecting
		if(SFXManager.Instance!=null && mayPlaySound)
			SFXManager.Instance.PlayOneTime("Rotate");
		mayPlaySound = true;
		
		//update item button sprites
		LevelCollection levels = LevelManager.Instance.GetLevelCollection(Selection);
		
		// Before Selection changes, the previously selected item goes back to its state sprite
		// from GetSprite, so only one item shows the active graphic.
		itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>().spriteName = GetSprite(levels, Selection);
		//select the new item
		Selection = index;
        menuSelection = index;
		//rotate to the appropriate position
		RotateTowards(Selection);
		levels = LevelManager.Instance.GetLevelCollection(index);

        // While the unbought DLC item is selected, the selected item, outer ring and main button
        // switch to the DLC-styled sprites, and any other selection restores the defaults.
        if (Selection == 2 && !SteamTest.Instance.dlcBought)
        {
            selectedItemSprite = "hoverbutton_dlc";
            outerringSprite = "outerring_dlc";
            halfcircleSprite = "halfcircle_dlc";
        }
        else
        {
            selectedItemSprite = "active_graphic";
            outerringSprite = "outerring";
            halfcircleSprite = "halfcircle";
        }

        itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>().spriteName = selectedItemSprite;

        transform.Find("wheel outer").GetComponent<UISprite>().spriteName = outerringSprite;
        transform.Find("Main Button").transform.Find("Button").GetComponent<UISprite>().spriteName = halfcircleSprite;
     
        thisLanguageManager = LanguageManager.Instance;
        titleLabel.text = titleText[Selection];

        if (Selection == 0)
        {
            caption = string.Format(captionFormat, levels.Progress, levels.Length);
        }

        if (Selection == 1)
        {
            // Sums collections 1 through 6 against a fixed total of 150: progress 10, 5 and four
            // zeros gives the caption " 15/150".
            int mainProgress = LevelManager.Instance.GetLevelCollection(1).Progress + LevelManager.Instance.GetLevelCollection(2).Progress + LevelManager.Instance.GetLevelCollection(3).Progress + LevelManager.Instance.GetLevelCollection(4).Progress + LevelManager.Instance.GetLevelCollection(5).Progress + LevelManager.Instance.GetLevelCollection(6).Progress;
            caption = string.Format(captionFormat, mainProgress, "150");
        }
        if (Selection == 2)
        {
        
            // Collections 7 to 9 are summed against a fixed total of 75, so this case needs at
            // least ten collections in the level manager.
            int dlcProgress = LevelManager.Instance.GetLevelCollection(7).Progress + LevelManager.Instance.GetLevelCollection(8).Progress + LevelManager.Instance.GetLevelCollection(9).Progress;
            caption = string.Format(captionFormat, dlcProgress, "75");
        }
            

        // If Selection is not 0, 1 or 2, caption keeps the text from the previous selection.
        captionLabel.text = thisLanguageManager.GetTextValue("Localization.Completed") + caption;
	}
	
	private void OnItemClick(GameObject obj)
	{
		int index = itemButtons.IndexOf(obj);
		// Clicking an item that is not selected only rotates to it, and clicking the selected item
		// confirms it like the main button.
		if(index != menuSelection){
			Select(index);
		}else{
			OnMainButtonClick(this.gameObject);
		}
	}
	
	public void Forward()
	{
		// Wraps forward: with three items, Selection 2 becomes (2 + 1) % 3 = 0.
		Select((Selection + 1)%itemButtons.Count);
	}
	
	public void Reverse()
	{
		// Wraps backward: from item 0 with three items it selects item 2.
		if(Selection > 0)
			Select(Selection - 1);
		else
			Select(itemButtons.Count - 1);
	}
	
	private void OnMainButtonClick(GameObject obj)
	{
		if(SFXManager.Instance!=null)
			SFXManager.Instance.PlayOneTime("Confirm");
		
		LevelCollection levels = LevelManager.Instance.GetLevelCollection(menuSelection);
		
        // Each branch hides this menu before opening the next one. For item 1, a locked collection
        // opens the store, and an unlocked collection that is not Tutorials opens level group 1.
        if (Selection == 1)
        {
            Disable();
            if (levels.IsLocked)
                storeMenu.Enable(menuSelection, LevelManager.Instance.content[Selection]);
            else if (levels.identifier != LevelCollection.Identifier.Tutorials)
            {
                levelGroupMenu.Enable(1);
            }
        }
        else if (Selection == 2)
        {
            Disable();
            levelGroupMenu.Enable(2);
        }
        else if (Selection == 0)
        {
            Disable();
            levelSelectMenu.Enable(levels, 0);
        }
	}
	
	private void OnBack(GameObject obj)
	{
		// Invoke finds the method by its name string, so renaming changeToMainMusic stops the
		// music switch without a compile error. The short delay runs it on a later frame.
		Invoke("changeToMainMusic",.01f);
		if(SFXManager.Instance!=null)
			SFXManager.Instance.PlayOneTime("Cancel");
		NGUITools.SetActive(mainMenu.gameObject, true);
		Disable();
	}
	
	private string GetSprite(LevelCollection levels, int selection)
	{
		string item = uncompletedItemSprite;
		// Lock checks come first, so a completed collection that is locked or unbought still shows
		// the locked sprite.
		if(levels.IsLocked)
			item = lockedItemSprite;
        else if (selection == 2 && !SteamTest.Instance.dlcBought)
            item = lockedItemSprite;
        else if (selection == 1 && levels.identifier == LevelCollection.Identifier.Demo)
            item = lockedItemSprite;
        else if (levels.Completed)
            item = completedItemSprite;
        else
            item = uncompletedItemSprite;
		return item;
	}
	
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
		OnMainButtonClick(this.gameObject);
	}
	
	private void OnCancel()
	{
		OnBack(this.gameObject);
	}

    /// <summary>
    /// Does nothing when no MusicManager instance exists or no preferred track is assigned.
    /// </summary>
    private void changeToMainMusic()
    {
        MusicManager musicManager = MusicManager.Instance;
        if (musicManager != null && preferredMusicTrack != null)
            musicManager.Play(preferredMusicTrack);
    }
}
