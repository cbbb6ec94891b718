/*
 * Shows the pause screen as a rotating menu with three fixed items, Next, Restart and Levels,
 * whose handlers sit in a list at the same indexes as the labels array. Enable pauses the level,
 * fills in the level number, name, best time, medal limits and elapsed time, and starts on
 * Restart. The main button or a repeated click runs the selected item's handler. Cancel and Start
 * resume the game through InGameButtons, which reactivates input, while Levels leaves for level
 * select.
 */
using UnityEngine;
using System.Collections.Generic;

using SmartLocalization;
using System.Text.RegularExpressions;
public class InGamePauzedMenu : RotatingMenu {
    public const string nextLevelIconSprite = "next_icon";
    public const string restartIconSprite = "retry_icon";
    public const string levelsIconSprite = "exit_icon";


    public const string titleLabelFormat = "{0}";
    private const string currentTimeLabelFormat = "{0:0.00}";
    private const string timeLimitFormat = "{0:0.00}";
    private const string bestTimeLabelFormat = ": {0:0.00}";

    private const float delay = 0.01f;
    public Camera backgroundCamera;
    public SplashMenu splashMenu;
    public InGameButtons inGameButtons;
    public LevelSelectMenu levelSelectMenu;

    public UILabel numberLabel;
    public UILabel titleLabel;

    public UILabel captionLabel;
    public string captionLabelCompleted = "Completed";
    public string captionLabelUncompleted = "Uncompleted";

    public UILabel currentTimeLabel;
    public UILabel goldTimeLabel;
    public UILabel silverTimeLabel;
    public UILabel bronzeTimeLabel;
	public string itemBackgroundSprite = "optional_graphic";
    public string itemBackgroundActiveSprite = "active_graphic";

    /// <summary>
    /// Indexed by Selection in Select; the order must match the buttons and the handlers list built
    /// in Awake.
    /// </summary>
    private string[] labels = new string[] {
        "Next",
        "Restart",
        "Levels"
    };
    /// <summary>
    /// handlers[i] is the action for item i.
    /// </summary>
    private List<UIEventListener.VoidDelegate> handlers;

    private bool rotating;

    public AudioClip preferredMusicTrack;
    private SmartLocalization.LanguageManager thisLanguageManager;
    private Key stringKey;

    void Awake() {
        thisLanguageManager = LanguageManager.Instance;

        handlers = new List<UIEventListener.VoidDelegate>();

        AddItemButton(string.Empty, itemBackgroundSprite, OnItemClick, nextLevelIconSprite);
        handlers.Add(OnNextLevel);

        AddItemButton(string.Empty, itemBackgroundSprite, OnItemClick, restartIconSprite);
        handlers.Add(OnRestart);

        AddItemButton(string.Empty, itemBackgroundSprite, OnItemClick, levelsIconSprite);
        handlers.Add(OnLevels);

        UIEventListener.Get(mainButton.gameObject).onClick = OnMainButtonClick;
    }
    /// <summary>
    /// Overrides the base Update with an empty body, so the base per-frame update does not run for
    /// this menu.
    /// </summary>
    protected override void Update() {

    }

    private string FormatStringKey(string keyWithSpaces)
    {
        return Regex.Replace(keyWithSpaces, @"\s+", string.Empty);
    }

    public void Enable() {
        NGUITools.SetActive(gameObject, true);

        LevelManager levelManager = LevelManager.Instance;
        levelManager.IsLevelPauzed = true;
        numberLabel.text = levelManager.CurrentLevel.number;

        if(thisLanguageManager != null) {
            thisLanguageManager = LanguageManager.Instance;
        }

        titleLabel.text = string.Format(titleLabelFormat, levelManager.CurrentLevel.name);
        // The caption shows the stored best time, not the current run's.
        captionLabel.text = thisLanguageManager.GetTextValue("Localization.BestTime").ToString() + string.Format(bestTimeLabelFormat, levelManager.CurrentLevel.BestTime);
        // Starts on Restart, index 1.
        RotateTowardsInstantly(1);
        Select(1);
		
        LevelInfo levelInfo = levelManager.CurrentLevel;
        float time = LevelTimer.Instance.Elapsed;

        captionLabelCompleted = thisLanguageManager.GetTextValue("Localization.Completed");

        captionLabelUncompleted = thisLanguageManager.GetTextValue("Localization.Uncompleted");
        goldTimeLabel.text = string.Format(timeLimitFormat, levelInfo.timeLimitGold);
        silverTimeLabel.text = string.Format(timeLimitFormat, levelInfo.timeLimitSilver);
        bronzeTimeLabel.text = string.Format(timeLimitFormat, levelInfo.timeLimitBronze);
        // Elapsed time of the paused run; 7.5 seconds shows as "7.50".
        currentTimeLabel.text = string.Format(currentTimeLabelFormat, time);
    }

    public void Disable() {
        if(backgroundCamera != null) {
            backgroundCamera.enabled = true;
        }

        NGUITools.SetActive(gameObject, false);
    }

    /// <summary>
    /// Moves the active background sprite to the new item and sets the main button label to the
    /// localized text for labels[Selection]; the rotate sound plays only when the index changes.
    /// </summary>
    void Select(int index) {
        rotating = true;
        if(Selection == index) {
            rotating = false;
        }
        if(SFXManager.Instance != null && rotating) {
            SFXManager.Instance.PlayOneTime("Rotate");
        }
        itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>().spriteName = itemBackgroundSprite;
        Selection = index;
        itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>().spriteName = itemBackgroundActiveSprite;
        mainButton.GetComponentInChildren<UILabel>().text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(GetCorrectKey(labels[Selection])));
    }

    /// <summary>
    /// Gets the correct key that is associated with the string.
    /// </summary>
    /// <param name="text">The string.</param>
    /// <returns>The associated key if found, Key.none if nothing was found.</returns>
    Key GetCorrectKey(string text)
    {
        // Whitespace is removed and the text must equal a Key name exactly; otherwise Key.none is
        // returned.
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


    void OnItemClick(GameObject obj) {
        int clicked = itemButtons.IndexOf(obj);
        // A click on another item selects it; a click on the selected item runs it.
        if( clicked != Selection) {
            Select(clicked);
        } else {
            OnMainButtonClick(base.gameObject);
        }
    }
    void OnMainButtonClick(GameObject obj) {
        handlers[Selection](obj);
    }

    public void Forward() {
        // Wraps: from Levels (2) forward goes to (2+1)%3 = 0, Next.
        Select((Selection + 1) % itemButtons.Count);
    }
    public void Reverse() {
        // Wraps backwards from Next to Levels.
        if(Selection > 0) {
            Select(Selection - 1);
        } else {
            Select(itemButtons.Count - 1);
        }
    }

    /// <summary>
    /// Closes the pause menu and resumes: the in-game buttons return and UnPauzeGame clears the
    /// paused flag and reactivates input.
    /// </summary>
    void OnResume(GameObject obj) {
        Disable();
        inGameButtons.Enable();
        inGameButtons.UnPauzeGame();
    }
    void OnResumeRestart(GameObject obj) {
        Disable();
        if(!splashMenu.splashEnabled) {
            backgroundCamera.enabled = false;
        }
    }

    void OnNextLevel(GameObject obj) {
        // Turned on before loading; OnResumeRestart turns it off again unless the splash is
        // showing.
        backgroundCamera.enabled = true;
        if(SFXManager.Instance != null) {
            SFXManager.Instance.PlayOneTime("Confirm");
        }
        // When there is no next level the player is sent to level select.
        if(LevelManager.Instance.LoadNextLevel()) {
            OnResumeRestart(null);
        } else {
            OnLevels(null);
        }
    }
    void OnRestart(GameObject obj) {
        if(SFXManager.Instance != null) {
            SFXManager.Instance.PlayOneTime("Pause");
        }
        // Reloads the current level, then resumes play.
        LevelManager.Instance.LoadLevel(LevelManager.Instance.CurrentLevel);
        OnResume(null);
    }
    void OnLevels(GameObject obj) {
        if(SFXManager.Instance != null) {
            SFXManager.Instance.PlayOneTime("Cancel");
        }
        Disable();
        // The in-game buttons are hidden because the level is being left.
        inGameButtons.Disable();

        LevelInfo level = LevelManager.Instance.CurrentLevel;
        levelSelectMenu.Enable(level.levelCollection, level.levelCollection.IndexOf(level));
    }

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
        OnMainButtonClick(base.gameObject);
    }
    /// <summary>
    /// Cancel resumes the game rather than leaving the level.
    /// </summary>
    void OnCancel() {
        OnResume(base.gameObject);
    }
    void OnStart() {
        OnResume(base.gameObject);
    }

    void Play() {
        MusicManager musicManager = MusicManager.Instance;
        if(musicManager != null && preferredMusicTrack != null) {
            musicManager.Play(preferredMusicTrack);
        }
    }
}
