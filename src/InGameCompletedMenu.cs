/*
 * Shows the end-of-level screen on a rotating menu: level number and name, medal time limits, this
 * run's time, the best time and the earned medal. Awake builds the items Next, Restart, a shop
 * entry while the main content is locked, and Levels, keeping each button's label and click
 * handler in two dictionaries keyed by the button. The main button runs the handler of the
 * selected item. Enable pauses the level, resets the menu to the first item and calls
 * UpdateBestTime, which records a new best time, grants a medal and uploads leaderboard data
 * outside the tutorials collection. Next level loads the following level or, at a collection's
 * end, shows an optional splash before the store or level select.
 */
using UnityEngine;
using System.Collections.Generic;

using SmartLocalization;
using System.Text.RegularExpressions;
public class InGameCompletedMenu : RotatingMenu {
    public const string nextLevelIconSprite = "next_icon";
    public const string restartIconSprite = "retry_icon";
    public const string levelsIconSprite = "exit_icon";
	public const string storeIconSprite = "shopcart_icon";

    private const string titleLabelFormat = "{0}";
    /// <summary>
    /// Appended after the localized best-time text; a best time of 12.3 shows as ": 12.30".
    /// </summary>
    private const string bestTimeLabelFormat = ": {0:0.00}";
    private const string currentTimeLabelFormat = "{0:0.00}";
    private const string timeLimitFormat = "{0:0.00}";
    private const string goldAwardSprite = "medal_gold";
    private const string silverAwardSprite = "medal_silver";
    private const string bronzeAwardSprite = "medal_bronze";

    private const float delay = 0.01f;

    public Camera backgroundCamera;
    public InGameButtons inGameButtons;
    public LevelSelectMenu levelSelectMenu;
    public StoreMenu storeMenu;
    public SplashMenu splashMenu;
    public UILabel numberLabel;

    public UILabel titleLabel;
    public UILabel captionLabel;
    public UILabel elapsedTimeLabel;
    public UISprite awardSprite;
    public UILabel currentTimeLabel;
    public UILabel goldTimeLabel;
    public UILabel silverTimeLabel;
    public UILabel bronzeTimeLabel;
	public string itemBackgroundSprite = "optional_graphic";
    public string itemBackgroundActiveSprite = "active_graphic";
    /// <summary>
    /// Maps each item button to the action run when it is selected and confirmed; labels maps it to
    /// the English label that GetCorrectKey turns into a localization key.
    /// </summary>
    private Dictionary<GameObject, UIEventListener.VoidDelegate> handlers;
    private Dictionary<GameObject, string> labels;

    /// <summary>
    /// Set by Select to tell whether the selection actually moved, which decides whether the rotate
    /// sound plays.
    /// </summary>
    private bool rotating;

    /// <summary>
    /// Scale of the award sprite as set up in the scene, captured in Awake so the grow-in tween can
    /// return to it after enlarging it twenty times.
    /// </summary>
    private Vector3 awardSpriteScale;
    public AudioClip preferredMusicTrack;

	/// <summary>
	/// Only assigned when the main content was locked at Awake; Update removes this item once the
	/// content is unlocked.
	/// </summary>
	private GameObject storeButton;
	
    private SteamUserStatsTest SteamUserStatsTest;
    private SmartLocalization.LanguageManager thisLanguageManager;

    void Awake() {
        thisLanguageManager = LanguageManager.Instance;
		
        labels = new Dictionary<GameObject, string>();
        handlers = new Dictionary<GameObject, UIEventListener.VoidDelegate>();

        // Items are added in display order, so Select(0) in Enable picks Next.
        GameObject item = AddItemButton(string.Empty, itemBackgroundSprite, OnItemClick, nextLevelIconSprite);
        labels.Add(item, "Next");
        handlers.Add(item, OnNextLevel);
		
		
        item = AddItemButton(string.Empty, itemBackgroundSprite, OnItemClick, restartIconSprite);
        labels.Add(item, "Restart");
        handlers.Add(item, OnRestart);
		
		// Check whether the main content is locked
        if(LevelManager.Instance.mainContent != null && LevelManager.Instance.mainContent.IsLocked) {
            storeButton = AddItemButton(string.Empty, itemBackgroundSprite, OnItemClick, storeIconSprite);
            labels.Add(storeButton, "Unlock Full\nGame");
            handlers.Add(storeButton, OnShop);
        } 

        item = AddItemButton(string.Empty, itemBackgroundSprite, OnItemClick, levelsIconSprite);
        labels.Add(item, "Levels");
        handlers.Add(item, OnLevels);

        UIEventListener.Get(mainButton.gameObject).onClick = OnMainButtonClick;

        awardSpriteScale = awardSprite.transform.localScale;

        this.SteamUserStatsTest = FindObjectOfType<SteamUserStatsTest>();
    }
    protected override void Update() {
        base.Update();

        // Removes the shop item once the main content is no longer locked.
        if(storeButton != null && !LevelManager.Instance.mainContent.IsLocked) {
            RemoveItemButton(storeButton);
        }

        if(Input.GetKeyDown(KeyCode.Escape)) {
            OnLevels(gameObject);
        }
    }

    public void Enable() {
        // Input is off while this menu is up; resuming through InGameButtons.UnPauzeGame turns it
        // back on.
        iO.InputManager.Instance.gameObject.SetActive(false);

        // Reactivates the button bar that OnCompleted hid.
        inGameButtons.Enable();
        NGUITools.SetActive(gameObject, true);
        // Snaps the menu to the first item without an animation before selecting it.
        RotateTowardsInstantly(0);
        Select(0);
		
        LevelManager levelManager = LevelManager.Instance;
        levelManager.IsLevelPauzed = true;
        LevelInfo levelInfo = levelManager.CurrentLevel;
        numberLabel.text = levelManager.CurrentLevel.number;

        titleLabel.text = string.Format(titleLabelFormat, levelManager.CurrentLevel.name);
        goldTimeLabel.text = string.Format(timeLimitFormat, levelInfo.timeLimitGold);
        silverTimeLabel.text = string.Format(timeLimitFormat, levelInfo.timeLimitSilver);
        bronzeTimeLabel.text = string.Format(timeLimitFormat, levelInfo.timeLimitBronze);
        // Updates the current level's stored best time and award, so the labels it sets reflect
        // this run.
        UpdateBestTime();
    }

    /// <summary>
    /// Strips all whitespace so a label such as "Unlock Full\nGame" becomes "UnlockFullGame" for
    /// matching against Key names.
    /// </summary>
    private string FormatStringKey(string keyWithSpaces)
    {
        return Regex.Replace(keyWithSpaces, @"\s+", string.Empty);
    }

    private void UpdateBestTime() {
        LevelInfo levelInfo = LevelManager.Instance.CurrentLevel;
        float time = LevelTimer.Instance.Elapsed;
        // A run counts as a record when the level was never completed, has no stored best (0), or
        // the stored best is slower; with a stored 14.2, an elapsed 12.8 replaces it and an
        // elapsed 15.0 keeps 14.2.
        if(!levelInfo.Completed || levelInfo.BestTime == 0 || levelInfo.BestTime > time) {
            levelInfo.Completed = true;
            levelInfo.BestTime = time;

            bool grantedAward = GrantAward(levelInfo, time);
            if(grantedAward) {
                // Starts the medal twenty times larger and shrinks it back over half a second when
                // the award changed.
                awardSprite.transform.localScale = awardSpriteScale * 20f;
                TweenScale.Begin(awardSprite.gameObject, 0.5f, awardSpriteScale);
            }

            // Flushes PlayerPrefs to disk after the new best time and award are set.
            PlayerPrefs.Save();

            // Tutorial levels are left out of the leaderboard upload.
            if(levelInfo.levelCollection.name != "Tutorials")
            {
                SteamUserStatsTest.GetInstance().uploadStatus = 0;

                AchievementManager.GetInstance().UploadSteamLeaderboards(levelInfo);
            }
        }



        currentTimeLabel.text = string.Format(currentTimeLabelFormat, time);
        Debug.Log(string.Format(currentTimeLabelFormat, time));
        // The caption shows the stored best time, which equals this run's time only when it was a
        // record.
        captionLabel.text = thisLanguageManager.GetTextValue( "Localization.BestTime").ToString() + string.Format(bestTimeLabelFormat, levelInfo.BestTime);
        SetAwardSprite(awardSprite, levelInfo.Award);

        // Runs after every completion, record or not.
        SteamUserStatsTest.GetInstance().CheckForAchievements();
    }

    /// <summary>
    /// Picks the best medal whose limit the time meets, checking gold, silver, then bronze; with
    /// limits 10/15/20 a time of 12 gives Silver and 25 gives None. Returns true when this differs
    /// from the stored medal, and overwrites the stored medal either way.
    /// </summary>
    private static bool GrantAward(LevelInfo level, float time) {
        LevelInfo.AwardType newAward = LevelInfo.AwardType.None;
        if(time <= level.timeLimitGold) {
            if(SFXManager.Instance != null) {
                SFXManager.Instance.PlayOneTime("GoldMedal");
            }
            newAward = LevelInfo.AwardType.Gold;
        } else if(time <= level.timeLimitSilver) {
            if(SFXManager.Instance != null) {
                SFXManager.Instance.PlayOneTime("SilverMedal");
            }
            newAward = LevelInfo.AwardType.Silver;
        } else if(time <= level.timeLimitBronze) {
            if(SFXManager.Instance != null) {
                SFXManager.Instance.PlayOneTime("BronsMedal");
            }
            newAward = LevelInfo.AwardType.Bronze;
        }

        bool granted = newAward != level.Award;

        level.Award = newAward;

        return granted;
    }

    /// <summary>
    /// Shows the matching sprite for a medal and hides the sprite for None or any other value.
    /// </summary>
    private static void SetAwardSprite(UISprite sprite, LevelInfo.AwardType award) {
        switch(award) {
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
            default:
            Debug.Log("TEST");
                sprite.enabled = false;
                break;
        }
    }

    public void Disable() {
        // The background camera is optional here.
        if(backgroundCamera != null) {
            backgroundCamera.enabled = true;
        }

        NGUITools.SetActive(gameObject, false);
    }
    /// <summary>
    /// Gets the correct key that is associated with the string.
    /// </summary>
    /// <param name="text">The string.</param>
    /// <returns>The associated key if found, Key.none if nothing was found.</returns>
    Key GetCorrectKey(string text)
    {
        // Whitespace is removed first, then the text must equal a Key name exactly, case included;
        // the ignore-case flag of Parse only applies after that exact match.
        text = FormatStringKey ( text ) ;

        string[] keyEnums = System.Enum.GetNames(typeof(Key));

        foreach (string key in keyEnums)
        {
            if(text == key)
            {
                return (Key)(System.Enum.Parse(typeof (Key), text, true));
            }
        }
        return Key.none;

    }

    /// <summary>
    /// Moves the active background sprite from the old item to the new one and relabels the main
    /// button; the first label assignment is replaced at once by the localized text looked up
    /// through the label's Key.
    /// </summary>
    void Select(int index) {
        rotating = true;
        if(Selection == index) {
            rotating = false;
        }
        // The rotate sound plays only when the index changes.
        if(SFXManager.Instance != null && rotating) {
            SFXManager.Instance.PlayOneTime("Rotate");
        }
        itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>().spriteName = itemBackgroundSprite;
        Selection = index;
        itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>().spriteName = itemBackgroundActiveSprite;
        mainButton.GetComponentInChildren<UILabel>().text = labels[itemButtons[Selection]];
        mainButton.GetComponentInChildren<UILabel>().text = thisLanguageManager.GetTextValue (KeyParser.GetInstance().GetKey(GetCorrectKey(labels[itemButtons[Selection]])));
    }

    void OnItemClick(GameObject obj) {
        // A click on an unselected item only selects it; a click on the selected item runs its
        // action.
        int clicked = itemButtons.IndexOf(obj);
        if( clicked != Selection) {
            Select(clicked);
        } else {
            OnMainButtonClick(base.gameObject);
        }
    }
    void OnMainButtonClick(GameObject obj) {
        // Dispatches to the handler stored for the selected button in Awake.
        handlers[itemButtons[Selection]](obj);
    }

    public void Forward() {
        // Wraps: with four items, index 3 moves to (3+1)%4 = 0.
        Select((Selection + 1) % itemButtons.Count);
    }
    public void Reverse() {
        if(Selection > 0) {
            Select(Selection - 1);
        } else {
            Select(itemButtons.Count - 1);
        }
    }

    /// <summary>
    /// Closes the menu, restores the in-game buttons and unpauses, which reactivates input.
    /// </summary>
    void OnResume(GameObject obj) {
        Disable();
        inGameButtons.Enable();
        inGameButtons.UnPauzeGame();
    }
    void OnResumeRestart(GameObject obj) {
        Debug.Log("OnResumeRestart called");
        Disable();

        // When no splash is showing, the background camera that OnNextLevel turned on is switched
        // off again.
        if(!splashMenu.splashEnabled) {
            backgroundCamera.enabled = false;
        }
    }

    void OnNextLevel(GameObject obj) {
        bool doRestart = false;
        backgroundCamera.enabled = true;
        if(SFXManager.Instance != null) {
            SFXManager.Instance.PlayOneTime("Confirm");
        }
        // When LoadNextLevel returns true the next level plays; otherwise the end of the current
        // collection is handled below.
        if(LevelManager.Instance.LoadNextLevel()) {
            OnResumeRestart(obj);
        } else {
            LevelManager.Instance.UnloadLevel();
            LevelInfo level = LevelManager.Instance.CurrentLevel;

            // The splash is shown by default. With a main content pack and the stats object
            // present it stays only in the demo case for the "Obstacle Course" level of the
            // "tutorials" pack; without the stats object it stays only while the main content is
            // locked. With no main content pack it stays on.
            bool showSplash = true;
            ContentPack contentPack = LevelManager.Instance.mainContent;
            if(contentPack != null) {
                Debug.Log("4");
                if(SteamUserStatsTest != null) {
                    Debug.Log("Steamtest != null");
                    Debug.Log("SteamUserStatsTest.demoVersion: " + this.SteamUserStatsTest.demoVersion);
                    if(SteamUserStatsTest.demoVersion && SteamUserStatsTest != null) {
                        if(level.name == "Obstacle Course" && contentPack.name == "tutorials" && !doRestart ) {
                            showSplash = true;
                            doRestart = true;
                        } else {
                            Debug.Log("0.1");
                            showSplash = false;
                        }
                    } else {
                        Debug.Log("0.2");
                        showSplash = false;
                    }
                } else if(!contentPack.IsLocked) {
                    showSplash = false;
                }
            }

            Texture splashTexture = null;
            if(showSplash) {

				Debug.Log(level.levelCollection.endSplash + "");
				// Looks up the splash texture through the language manager by "Localization." plus
				// the end-splash asset's name.
				splashTexture = thisLanguageManager.GetTexture("Localization." + level.levelCollection.endSplash.name);	
			}

            // Runs after the splash, or at once when there is none: it opens the store on the
            // collection's purchase link when one exists and the splash was shown, otherwise the
            // level select focused on this level.
            System.Action action = () => {
			
				if ( level.levelCollection.linkBuy != null && showSplash ) 
				{					
				    storeMenu.Enable(level.levelCollection.linkBuy);
				} else {
					levelSelectMenu.Enable(level.levelCollection, level.levelCollection.IndexOf(level));
				}
            };

            // Both menus are hidden before the splash or the next menu appears.
            Disable();
            inGameButtons.Disable();
			
			
			if ( splashTexture != null ) 
			{
				splashMenu.Enable(splashTexture, action);
			} else 
			{
				action();
			}
        }
    }
    /// <summary>
    /// Reloads the current level and resumes, so this menu closes and input is back on.
    /// </summary>
    void OnRestart(GameObject obj) {
        if(SFXManager.Instance != null) {
            SFXManager.Instance.PlayOneTime("Pause");
        }
        LevelManager.Instance.LoadLevel(LevelManager.Instance.CurrentLevel);
        OnResume(obj);
    }
	
    /// <summary>
    /// Hides this menu and opens the store for the main content pack.
    /// </summary>
    void OnShop(GameObject obj) {
        Disable();
        storeMenu.Enable(LevelManager.Instance.mainContent);
    }
    /// <summary>
    /// Leaves the level: hides this menu and the in-game buttons and opens level select on the
    /// current level's collection, focused on its index.
    /// </summary>
    void OnLevels(GameObject obj) {
        if(SFXManager.Instance != null) {
            SFXManager.Instance.PlayOneTime("Cancel");
        }
        Disable();
        inGameButtons.Disable();

        LevelInfo level = LevelManager.Instance.CurrentLevel;
        levelSelectMenu.Enable(level.levelCollection, level.levelCollection.IndexOf(level));
    }


    /// <summary>
    /// Swipe and arrow input map onto Forward and Reverse.
    /// </summary>
    void OnSwipeLeft() {
        Forward();
    }
    void OnSwipeRight() {
        Reverse();
    }
    void OnRight() {
        Forward();
    }
    void OnLeft() {
        Reverse();
    }
    void OnConfirm() {
        Debug.Log("OnConfirm called");
        if(SFXManager.Instance != null) {
            SFXManager.Instance.PlayOneTime("Confirm");
        }
        OnMainButtonClick(base.gameObject);
    }
    /// <summary>
    /// Cancel, like Escape in Update, goes to level select.
    /// </summary>
    void OnCancel() {
        if(SFXManager.Instance != null) {
            SFXManager.Instance.PlayOneTime("Cancel");
        }
        OnLevels(base.gameObject);
    }
    /// <summary>
    /// Reads the language manager again in Start; Awake already set it.
    /// </summary>
    void Start() {
        thisLanguageManager = LanguageManager.Instance;
        var mainContents = LevelManager.Instance.mainContent;
    }

	
    void OnStart() {
        OnLevels(base.gameObject);
    }

    /// <summary>
    /// Plays the preferred track only when both the music manager and the clip are present.
    /// </summary>
    void Play() {
        MusicManager musicManager = MusicManager.Instance;
        if(musicManager != null && preferredMusicTrack != null) {
            musicManager.Play(preferredMusicTrack);
        }
    }
}
