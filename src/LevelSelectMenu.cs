/*
 * Lists the levels of one collection as a carousel of LevelSelectMenuItem objects and starts the
 * level the player chooses. Enable rebuilds the items, focuses the requested one and loads a
 * preview into a viewport. The Selection property is the one place that moves focus: it wraps the
 * index, refreshes the preview and lays the items out again. Forward and Reverse start a short
 * slide animation before changing Selection, and holding the up or down button repeats them
 * through a coroutine guarded by coroutineUpDownStarted. OnPlay either sends a locked collection
 * to the store or loads the level, sometimes after a splash screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class LevelSelectMenu : MonoBehaviour
{
	public const string titleLabelFormat = "{0}";
	/// <summary>
	/// Best time with two decimals, so 12.3456 becomes ": 12.35". It follows the localized BestTime
	/// text.
	/// </summary>
	public const string captionLabelCompleted = ": {0:0.00}";
	public const string captionLabelUncompleted = "";

	const string goldAwardSprite = "medal_gold";
	const string silverAwardSprite = "medal_silver";
	const string bronzeAwardSprite = "medal_bronze";
	const float delay = 0.01f;

	/// <summary>
	/// Viewport rect (x, y, width, height in 0 to 1 units) given to the preview camera.
	/// </summary>
	public Rect previewArea = new Rect(0.2f, 0.2f, 0.8f, 0.8f);
	
	public float slideDuration = 0.2f;
	/// <summary>
	/// Distance between neighbouring item slots; RepositionItems multiplies it by each item's slot
	/// number.
	/// </summary>
	public Vector3 deltaPos = Vector3.one;
	public float deltaScale = -0.2f;

	public Camera backgroundCamera;
	public LevelPackMenu levelPackMenu;
	public LevelGroupMenu levelGroupMenu;
	public StoreMenu storeMenu;
	public InGameButtons inGameButtons;
    public SplashMenu splashMenu;

	public UIButton backButton;
	public UIButton levelSelectUpButton;
	public UIButton levelSelectDownButton;
	public UIButton storeButton;

	public LevelSelectMenuItem itemPrefab;
	public Transform itemOrigin;
	List<LevelSelectMenuItem> items = new List<LevelSelectMenuItem>();

	public UISprite lockedSprite;
	
	LevelCollection currentLevelCollection;
	int selection = 0;
	/// <summary>
	/// Current offset of SlideTowardsRoutine, measured in item slots.
	/// </summary>
	float currentPosition = 0f;

	string packname;
	int packnumber;

	public AudioClip preferredMusicTrack;
	bool upPressed = false;
	bool downPressed = false;
	/// <summary>
	/// True while a hold-repeat coroutine runs. It blocks a second coroutine from starting and
	/// stops Slide from cancelling the running one.
	/// </summary>
	bool coroutineUpDownStarted;

    private SmartLocalization.LanguageManager thisLanguageManager = null;

	void Awake()
	{		
        thisLanguageManager = SmartLocalization.LanguageManager.Instance;

		// Assignment replaces any earlier handler on these buttons instead of adding to it.
		UIEventListener.Get(backButton.gameObject).onClick = OnBack;
		UIEventListener.Get(storeButton.gameObject).onClick = OnStore;
		UIEventListener.Get(levelSelectUpButton.gameObject).onPress = OnLevelSelectUpPressed;
		UIEventListener.Get(levelSelectDownButton.gameObject).onPress = OnLevelSelectDownPressed;
	}

	void Update()
	{	
		if (UnityEngine.Input.GetKeyDown(KeyCode.Escape)) 
		{
			OnBack(this.gameObject);
		} 
		// While a button is held, one step runs and the next step waits for its coroutine to clear
		// the flag. Holding therefore repeats about every 0.21 seconds.
		if(upPressed == true && !coroutineUpDownStarted)
		{
			coroutineUpDownStarted = true;
			StartCoroutine(OnLevelSelectUp());
		}
		if(downPressed == true && !coroutineUpDownStarted)
		{
			coroutineUpDownStarted = true;
			StartCoroutine(OnLevelSelectDown());
		}
	}

	public void Enable(LevelCollection levels, int selection)
	{
		packname = levels.title;
        UnityEngine.MonoBehaviour.print(packname);
		NGUITools.SetActive(gameObject, true);
		if(Game.IsJoystickEnabled)
		{
			NGUITools.SetActive(backButton.gameObject, false);
			NGUITools.SetActive(levelSelectUpButton.gameObject, false);
			NGUITools.SetActive(levelSelectDownButton.gameObject, false);
		}
		RemoveAll();
		currentLevelCollection = levels;
		
		for(int i =0; i< levels.Length;i++) AddLevel(levels[i]);

		// A selection left over from a longer collection is reset to 0, and the requested index is
		// forced to 0 along with it.
		if (this.selection >= items.Count) {
			this.selection = 0;
			selection = 0;
		}

		// The old index is unfocused before the new one is focused, so only one item shows as
		// focused.
		items[this.selection].UnFocus();
		this.selection = selection;
		RepositionItems(0);
		items[selection].Focus();
		
		Preview();
		
		lockedSprite.enabled = levels.IsLocked;
		NGUITools.SetActive(storeButton.gameObject, levels.IsLocked);
	}
	
	
	public void Disable()
	{
		// Unloads the previewed level, so hiding this menu also clears the preview.
		LevelManager.Instance.UnloadLevel();
		NGUITools.SetActive(gameObject, false);
	}

    string FormatStringKey(string keyWithSpaces)
    {
        return Regex.Replace(keyWithSpaces, @"\s+", string.Empty);
    }

	/// <summary>
	/// Builds one item under this menu. dlc must be set before Init runs, because Init reads it to
	/// pick the button sprites.
	/// </summary>
	void AddLevel(LevelInfo level)
	{
        LevelSelectMenuItem element = Instantiate(itemPrefab) as LevelSelectMenuItem;
		element.transform.parent = transform;
		element.transform.localScale = Vector3.one;
		
		element.numberLabel.text = level.number;

        // Only the Demo collection localizes level names, using the name with whitespace removed
        // as the key.
        if (level.levelCollection.name == "Demo")
        {
            element.titleLabel.text =
                string.Format(
                    titleLabelFormat,
                    thisLanguageManager.GetTextValue("Localization." + FormatStringKey(level.name))
                );
        }
        else
        {
            element.titleLabel.text = string.Format(titleLabelFormat, level.name);
        }



		element.captionLabel.text = level.Completed?
            (thisLanguageManager.GetTextValue("Localization.BestTime") + string.Format(captionLabelCompleted, level.BestTime)) : string.Empty;
		
		SetAwardSprite(element.awardSprite, level.Award);

		// DLC packs are recognized by title and get the DLC wheel sprite.
		if (packname.Equals("Impeccaball") || packname.Equals("Impossiball") || packname.Equals("Incrediball")) {
			element.transform.Find("wheel outer").GetComponent<UISprite>().spriteName = "outerring_dlc";
			element.dlc = true;
		}

		items.Add(element);
		element.Init(this);
	}
	
	static void SetAwardSprite(UISprite sprite, LevelInfo.AwardType award)
	{
		switch (award)
		{
		case LevelInfo.AwardType.Gold:
			sprite.enabled = true;
			sprite.spriteName = goldAwardSprite;
			break;
		case LevelInfo.AwardType.Silver:
			sprite.enabled = true;
			sprite.spriteName = silverAwardSprite;
			break;
		case LevelInfo.AwardType.Bronze:
			sprite.enabled = true;
			sprite.spriteName = bronzeAwardSprite;
			break;
		// Any award other than gold, silver or bronze hides the sprite.
		default:
			sprite.enabled = false;
			break;
		}            
	}

	void RemoveAll()
	{
		for(int i = 0; i < items.Count; i++) Destroy(items[i].gameObject);
		items.Clear();
	}

	void RepositionItems(float t)
	{		
		for(int i = 0; i < items.Count; i++)
		{
			// Puts the selected item in slot 0 at itemOrigin, with two items before it and the
			// rest after. Adding Count keeps the index non-negative. For example, with 5 items and
			// Selection 3: i = 0 puts item 1 at slot -2, i = 2 puts item 3 at slot 0, and i = 4
			// puts item 0 at slot 2. t shifts every item by part of a slot for sliding.
			int itemIndex = (Selection - 2 + i + items.Count) % items.Count;
				
			LevelSelectMenuItem item = items[itemIndex];			
			NGUITools.SetActive(item.gameObject, true);
				
			item.transform.localPosition = itemOrigin.localPosition + deltaPos * (i - 2 + t);
		}
	}

	public int Selection 
	{ 
		get { return selection; }
		set
		{
            items[selection].UnFocus();

			// The sound compares the raw value before wrapping, so Forward from the last item
			// still plays NavigateUp.
			if(selection > value && SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("NavigateDown");
			if(selection < value && SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("NavigateUp");
			
			// Wraps -1 to the last item and Count to 0.
			selection = (value + items.Count) % items.Count;
	
			Preview();
			RepositionItems(0f);
			

			items[selection].Focus();	
		}
	}

	public void OnItemClick(LevelSelectMenuItem item) { Selection = items.IndexOf(item); }

	public void Preview()
	{	
		// Loads the selected level for preview and shows the preview camera in previewArea when
		// LevelManager returns one.
		LevelManager.Instance.PreLoadLevel(currentLevelCollection[selection]);            
		PreviewCamera previewCamera = LevelManager.Instance.GetPreviewCamera();
		
		if (previewCamera != null)
		{
			previewCamera.camera.rect = previewArea;
            previewCamera.camera.enabled = true;
		}
	}

	public void OnPlay()
	{
		// Clears the hold-repeat state so a held button does not keep stepping after the menu
		// closes.
		coroutineUpDownStarted = false;
		upPressed = false;
		downPressed = false;
		if (currentLevelCollection.IsLocked) // if locked, not open goto store
		{
			OnStore(this.gameObject);
		}
		else
		{
            Disable();
            
            // Reads currentLevelCollection and Selection only when invoked, which may be after a
            // splash screen. By then Disable has already unloaded the preview.
            System.Action loadLevel = () => {
                Debug.Log(LevelManager.Instance.currentLevelRoot);
                LevelInfo selectedLevel = currentLevelCollection[Selection];
                LevelManager.Instance.LoadLevel(selectedLevel);                
                inGameButtons.Enable();
                inGameButtons.UnPauzeGame();
                // Music restarts at a new entry point only when the title theme is playing.
                if (MusicManager.Instance.currentTrack.Equals("SM_Title_theme"))
                {
                    MusicManager.Instance.beginPlayback(MusicManager.Instance.getNewEntryPoint());
                }
            };

            if (currentLevelCollection.startSplash == null)
            {
                loadLevel();
            }
            else
            {
                Debug.Log(currentLevelCollection.startSplash.Length + "/ " + currentLevelCollection[Selection].number);
                Debug.Log(currentLevelCollection[Selection].name);
                Debug.Log(currentLevelCollection[Selection].number);
                // startSplash is indexed by the level number minus one, and the number must be
                // numeric text for Convert.ToInt16. For example, number "3" with a two-entry array
                // loads directly. With five entries, a non-null element 2 is shown first and
                // loadLevel runs as its callback.
                if(currentLevelCollection.startSplash.Length < Convert.ToInt16(currentLevelCollection[Selection].number))
                {
                    loadLevel();
                }
                else
                {
                    if (currentLevelCollection.startSplash[Convert.ToInt16(currentLevelCollection[Selection].number)-1] != null)
                    {
                        splashMenu.Enable(currentLevelCollection.startSplash[Convert.ToInt16(currentLevelCollection[Selection].number) - 1], loadLevel);
                    }
                    else
                        loadLevel();
                }
            }
		}
	}

	void OnBack(GameObject obj)
	{
		coroutineUpDownStarted = false;
		upPressed = false;
		downPressed = false;
		if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Cancel");
		UnityEngine.MonoBehaviour.print("Packname: " + packname);
		// Tutorial packs return to the pack menu; every other pack returns to the group menu.
		if(packname.Contains("Tutorial"))
			levelPackMenu.Enable();
		else
			levelGroupMenu.Enable(packnumber);

		Disable();
	}

	IEnumerator OnLevelSelectUp()
	{
		Forward();
		// Slightly longer than the default slideDuration of 0.2 seconds, so each held step's slide
		// finishes before the next step starts.
		yield return new WaitForSeconds(0.21f);
		coroutineUpDownStarted = false;
	}

	IEnumerator OnLevelSelectDown()
	{
		Reverse();
		yield return new WaitForSeconds(0.21f);
		coroutineUpDownStarted = false;
	}

	void OnLevelSelectUpPressed(GameObject obj, bool state)
	{
		// Both press and release arrive here; state is true while the button is held.
		upPressed = state;
	}

	void OnLevelSelectDownPressed(GameObject obj, bool state)
	{
		downPressed = state;
	}

	void OnStore(GameObject obj)
	{
		// Disable runs first, so the preview is unloaded before the store opens.
		Disable();
		storeMenu.Enable(currentLevelCollection);
	}

	public void OnFocus(LevelSelectMenuItem obj)
	{
		int index = items.IndexOf(obj);
		
		Selection = index;
	}

	public void Forward()
    {
        // Slide starts before Selection changes, so the animation begins from the positions the
        // items held before the move.
        Slide(1f);
        Selection++;
    }

	public void Reverse()
    {
        Slide(-1f);
        Selection--;
    }
	
	void Slide(float direction)
    {
		// Cancels a running slide, but not while a hold-repeat coroutine runs. Stopping that
		// coroutine would leave coroutineUpDownStarted set and block any further steps.
		if (!coroutineUpDownStarted)
		{
			StopAllCoroutines();
		}
        StartCoroutine(SlideRoutine(direction));
    }

	IEnumerator SlideRoutine(float direction)
    {
        float start = Time.realtimeSinceStartup;
        float end = start + slideDuration;

        while (Time.realtimeSinceStartup < end)
        {
            // t runs from 1 down to 0. Items therefore start one full slot away in the slide
            // direction and ease into their new rest positions, which the final call fixes
            // exactly.
            float t = Mathf.InverseLerp(start, end, Time.realtimeSinceStartup);
            t = 1f - t;

            RepositionItems(t * direction);
            yield return null;
        }
        RepositionItems(0f);
    }	

	IEnumerator SlideTowardsRoutine(float index)
    {
        // Eases currentPosition toward index with SmoothStep over slideDuration and shifts the
        // items by its negative, ending exactly on the target.
        float from = currentPosition;
        float to = index;

        float start = Time.realtimeSinceStartup;
        float end = start + slideDuration;

        while (Time.realtimeSinceStartup < end)
        {
            float t = Mathf.InverseLerp(start, end, Time.realtimeSinceStartup);
            currentPosition = Mathf.SmoothStep(from, to, t);

            RepositionItems(-currentPosition);
            yield return null;
        }

        currentPosition = to;
        RepositionItems(-currentPosition);
    }

	/// <summary>
	/// Swipe and navigation messages reuse Forward and Reverse. Confirm also plays the confirm
	/// sound before OnPlay.
	/// </summary>
	void OnSwipeDown() { Forward(); }
    void OnSwipeUp() { Reverse(); }
	void OnNext() { Forward(); }
	void OnPrevious() { Reverse(); }
	void OnConfirm() { 
		if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Confirm"); 
		OnPlay(); 
	}
	void OnCancel() { OnBack(this.gameObject); }

	

	void Play()
	{
		// Plays the preferred track only when both the music manager and the track exist.
		MusicManager musicManager = MusicManager.Instance;
		
		if (musicManager != null && preferredMusicTrack != null)
		{
			musicManager.Play(preferredMusicTrack);
		}
	}
	
}
