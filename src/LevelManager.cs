using UnityEngine;
using System.Collections.Generic;
using System.Linq;



/// <summary>
/// Singleton that instantiates level prefabs, chains levels with splash screens, and applies
/// content-pack lock states.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public const string LevelSelectionScene = "levels";

    // this camera, which renders the background, will be disabled when the level is loaded
    public Camera backgroundCamera;

    // this prefab is loaded in when the player tells this class to do so, use for testing new levels
    public GameObject testControlsLevel;
    
    public SplashMenu splashMenu;
    
    public InGameButtons inGameButtons;
    
    // This will hold the instance of this component. only one is allowed per scene, because more than 1 makes no sense
    private static LevelManager instance;

    // This contentpack is the main content pack, when set all other packs are ignored.
    public ContentPack mainContent;

    // all content packs that are used. Primary level content should be included, but all other
    // content like ads or second sets of level are also included in the pack
    public List<ContentPack> content;

    // level collections in all the 'active' content packs
    public List<LevelCollection> levelCollections = new List<LevelCollection>();

    // all content packs indexed by their name, for easy lookup later
    private Dictionary<string, ContentPack> contentPacks = new Dictionary<string, ContentPack>();

    // current level info, all other loading is derived from this
    private LevelInfo currentLevel;

    public GameObject currentLevelRoot;

    public GameObject stars;

    /// <summary>
    /// This event is called when content is loaded.
    /// </summary>
    public event ContentAddedHandler ContentAdded;

    /// <summary>
    /// This event is called when a level was completed.
    /// </summary>
    public event System.Action Completed;

    /// <summary>
    /// This event is called when a level is loaded/started.
    /// </summary>
    public event System.Action LevelLoaded;

    public OnLevelStartDelegate onLevelStartCallback;
    public OnLevelCompletedDelegate onLevelCompletedCallback;

    /// <summary>
    /// Current level for the. if a level is just starting, it could be null.
    /// </summary>
    public LevelInfo CurrentLevel 
    {
        get {return currentLevel;}
    }

    /// <summary>
	/// Gets the level manager instance.
	/// </summary>
    public static LevelManager Instance
    {
        get
        {
            return instance;
        }
    }

	void Update()
	{
		// Resets the cursor image to the default every frame.
		Cursor.SetCursor (null, new Vector2 (0, 0), CursorMode.Auto);
	}

    void Awake()
    {
        if (instance != null)
        {
            // The newest instance still replaces the old one after this error is logged.
            Debug.LogError("Multiple LevelManagers present in the scene!", this);
        }
        instance = this;
        for (int i = 0; i < content.Count; i++)
        {
            AddContent(content[i]);
        }

        // mainContent is added only if the content list does not already hold it, because
        // Dictionary.Add throws on a duplicate name.
        if (mainContent != null && !contentPacks.ContainsValue(mainContent))
        {
            AddContent(mainContent);
        }

        LockCursor();
    }

    void LockCursor()
    {
        Screen.lockCursor = true;
        Screen.showCursor = false;
    }

    void OnApplicationFocus()
    {
        LockCursor();
    }

    void Start()
    {
        ReleaseManager releaseManager = ReleaseManager.Instance;
        if (releaseManager != null)
        {
            if (releaseManager.currentProfile.unlockAllContent)
            {
                // Demo builds override unlockAllContent: everything is locked again, then only
                // tutorials are opened.
                if (SteamTest.Instance != null && SteamTest.Instance.demoVersion)
                {
                    ResetAllContentPackLockStates();
                    SetAllContentPackLockStates(true);
                    releaseManager.currentProfile.unlockAllContent = false;
                    SetContentPackLockedState("tutorials", false);
                }
                else
                {
                    Debug.Log("Unlocking All Content");
                    SetAllContentPackLockStates(false);
                }
            }
            else if (SteamTest.Instance != null && SteamTest.Instance.demoVersion)
            {
                ResetAllContentPackLockStates();
                SetAllContentPackLockStates(true);
                releaseManager.currentProfile.unlockAllContent = false;
                SetContentPackLockedState("tutorials", false);
            }
            // Runs for every profile, so tutorials always end up unlocked.
            SetContentPackLockedState("tutorials", false); // unlocking all content causes this to remain locked for some reason, so try again just to make sure)
        }
    }

    public void PreLoadLevel(LevelInfo levelinfo)
    {
        // Unloading also resets timeScale, so a level paused through time scaling does not carry
        // that into the next one.
        UnloadLevel();

        currentLevel = levelinfo;

        if (levelinfo.prefab != null)
        {
            currentLevelRoot = GameObject.Instantiate(levelinfo.prefab) as GameObject;

            AudioListener listener = currentLevelRoot.GetComponentInChildren<AudioListener>();
            if (listener != null) {
                // Removed so the instantiated level does not add a second AudioListener to the
                // scene.
                Destroy(listener);
            }
            // The level starts paused; LoadLevel unpauses it, while a bare preload stays paused.
            currentLevelRoot.GetComponentInChildren<Player>().Pauze();
        }
        else
        {
            LevelCollection levelCollection = levelinfo.levelCollection;
            Debug.LogError(string.Format("Level '{1}' at index {0} in collection '{2}' does not have an attached level prefab", levelCollection.IndexOf(levelinfo), levelinfo.name, levelCollection.name));
        }

    }
    /// <summary>
    /// Load a supplied level
    /// </summary>
    /// <param name="levelinfo">the level to load</param>
    public void LoadLevel(LevelInfo levelinfo)
    {
        // LoadLevel relies on PreLoadLevel having set currentLevelRoot; with no prefab, this root
        // is the old destroyed object or null.
        PreLoadLevel(levelinfo);

        // Setting the property runs UnPauze, which broadcasts to the new level root.
        IsLevelPauzed = false;

        PreviewCamera previewCamera = currentLevelRoot.GetComponentInChildren<PreviewCamera>();
        if (previewCamera != null)
        {
            previewCamera.camera.enabled = false;
            // The stars are placed at the new level's End and parented to the level root, so
            // they are destroyed together with the level.
            GameObject stars = GameObject.Instantiate(this.stars, currentLevelRoot.GetComponentInChildren<End>().transform.position, Quaternion.identity) as GameObject;
            stars.name = "Stars";
            stars.transform.parent = currentLevelRoot.transform;
        }

        if (LevelLoaded != null)
        {
            // Delayed by one frame, which gives objects in the new level a frame to initialize
            // before listeners react.
            this.InvokeNextFrame(LevelLoaded);
        }

        CurrentLevel.Played = true;

        if (onLevelStartCallback != null) {
            onLevelStartCallback (CurrentLevel);
        }

        LevelTimer.Instance.Stop();
        // The timer starts only after the player's first move, as UnPauze checks firstMoveDone.
        LevelTimer.Instance.Reset();
        currentLevelRoot.GetComponentInChildren<Player>().firstMoveDone = false;
        
    }

    public void UnloadLevel()
    {
        Time.timeScale = 1; // this should always be reset!
        if (currentLevelRoot != null) {
            Destroy (currentLevelRoot.gameObject);
        }
    }

    /// <summary>
    /// Adds a new content pack to the list of active packs and add the levelcollections from that pack as well
    /// </summary>
    /// <param name="pack"></param>
    public void AddContent(ContentPack pack)
    {
        if (pack != null)
        {
            // Pack names must be unique; adding the same name twice throws.
            contentPacks.Add(pack.name, pack);
            List<LevelCollection> collections = pack.levelcollections;
            for (int i = 0; i < collections.Count; i++)
            {
                LevelCollection collection = collections[i];
                // Packs are appended with no duplicate check, so adding a pack twice lists it
                // twice in the collection.
                collection.packs.Add(pack);
                if (!levelCollections.Contains(collection))
                {
                    levelCollections.Add(collection);
                }

                List<LevelInfo> levels = collection.levels;
                for (int j = 0; j < levels.Count; j++)
                {
                    LevelInfo info = levels[j];
                    info.levelCollection = collection;

                    // ensure the levelinfo has a proper prefab attached
                    if (info.prefab == null)
                    {
                        string message = string.Format("Level {0} '{1}' in LevelCollection '{2}' is missing a prefab!!!", info.number, info.name, collection.name);
                        Debug.LogError(message, collection.gameObject);
                    }
                }
            }

            if (ContentAdded != null) 
            {
                ContentAdded(pack);
            }
        }
        else 
        {
            Debug.LogError("Tried to add ContentPack but reference was null!", this);

        }
    }

    /// <summary>
    /// Progresses the current level to the next one and loads it, when the levelcollection is done
    /// this reports false.
    /// </summary>
    /// <returns>If the level actually progressed, false on no next level</returns>
    public bool LoadNextLevel() 
    {
        if (backgroundCamera != null)
        {
            backgroundCamera.enabled = true;
        }
        else
        {
            backgroundCamera = GameObject.Find("Background Camera").camera;
        }

        LevelCollection collection = CurrentLevel.levelCollection;
        // IndexOf returns -1 when the level is not in the list, which would give 0 and restart the
        // collection.
        int levelIndex = collection.IndexOf(CurrentLevel) + 1;

        if (levelIndex < collection.Length) 
        {
            LevelInfo nextLevel = collection[levelIndex];
			Debug.Log("Something wrong here. levelIndex = " + levelIndex + ", nextLevel: " + nextLevel);

            inGameButtons.Disable();
            inGameButtons.PauzeGame();
            System.Action loadLevelDelegate = () => {
                LoadLevel(nextLevel);
                inGameButtons.Enable();
                inGameButtons.UnPauzeGame();
            };

            if (collection.startSplash == null)
            {
                Debug.Log("Startsplash == null");
                loadLevelDelegate();
                return true;
            }

            // Splashes are indexed by the level's number minus one, not by list position; number
            // "3" uses startSplash[2]. Convert.ToInt16 throws on a non-numeric number.
            if (collection.startSplash.Length <= System.Convert.ToInt16(collection[collection.IndexOf(nextLevel)].number) - 1)
            {
                Debug.Log("levels.startSplash.Length < (Convert.ToInt16(levels[levels.IndexOf (nextLevel)].number)-1)");
                loadLevelDelegate();
                return true;
            }

            if (collection.startSplash[System.Convert.ToInt16(collection[collection.IndexOf(nextLevel)].number) - 1] != null)
            {
                Debug.Log("levels.startSplash[(Convert.ToInt16(levels[levels.IndexOf (nextLevel)].number) -1)] != null");
                // The next level loads only when the splash menu calls the delegate back.
                splashMenu.Enable(collection.startSplash[System.Convert.ToInt16(collection[collection.IndexOf(nextLevel)].number) - 1], loadLevelDelegate);
            }
            else
            {
                Debug.Log("else");
                loadLevelDelegate();
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool isLevelPauzed;

    public bool IsLevelPauzed 
    {
        get { return isLevelPauzed; }
        set 
        {
            isLevelPauzed = value;
            if (isLevelPauzed) { Pauze(); } else { UnPauze();}
        }
    }

    private void Pauze()
    {
        // Rigidbody.Pauze is an extension defined elsewhere; the pause touches only bodies under
        // the current level root.
        var foundRigidbodies = Instance.currentLevelRoot.GetComponentsInChildren<Rigidbody>();
        foreach (var body in foundRigidbodies) {
            body.Pauze();
        }

        LevelTimer.Instance.Stop();
        Instance.currentLevelRoot.BroadcastMessage("Pauze");
    }

    private void UnPauze()
    {
        // The timer resumes only if the player has already moved, so unpausing before the first
        // move does not start the clock.
        if (currentLevelRoot.GetComponentInChildren<Player>().firstMoveDone) 
        {
            LevelTimer.Instance.StartTimer();
        }
        Instance.currentLevelRoot.BroadcastMessage("UnPauze");
    }

    public void CompleteLevel() 
    {
        CurrentLevel.Completed = true;

        if (Completed != null)
        {
            Completed();
        }

        // The upload uses the stored BestTime, so it must be saved before CompleteLevel runs for
        // the new time to be sent.
        TryUploadTimeToLeaderboards(CurrentLevel);

        if (onLevelCompletedCallback != null)
        {
            onLevelCompletedCallback(CurrentLevel);
        }
    }

    public void LoadControlsLevel()
    {
        UnloadLevel();
        if (testControlsLevel != null)
        {
            currentLevelRoot = GameObject.Instantiate(testControlsLevel) as GameObject;

            AudioListener listener = currentLevelRoot.GetComponentInChildren<AudioListener>();
            if (listener != null)
            {
                Destroy(listener);
            }
        }
    }

    /// counts the level collections that are not hidden
    public int GetLevelCollectionCount()
    {
        // The index used by GetLevelCollection counts only non-hidden collections, so both methods
        // must use the same filter.
        List<LevelCollection> unlockedCollections = levelCollections.Where(x => !x.IsHidden).ToList();
        return unlockedCollections.Count;
    }

    public LevelCollection GetLevelCollection(int index)
    {
        List<LevelCollection> unlockedCollections = levelCollections.Where(x => !x.IsHidden).ToList();
        return unlockedCollections[index];
    }

    /// <summary>
    /// Locks the supplied content pack. 
    /// Doesnt scream when said content pack isnt found.
    /// </summary>
    /// <param name="name">name of the pack to lock, should be the filename of the pack</param>
    /// <param name="locked">true to lock, false to unlock</param>
    public void SetContentPackLockedState(string name, bool locked)
    {
        ContentPack pack;
        // An unknown name leaves pack null and does nothing, which callers such as Start rely on.
        contentPacks.TryGetValue(name, out pack);
        if (pack != null)
        {
            pack.IsLocked = locked;
        }
    }

    public void SetAllContentPackLockStates(bool locked)
    {
        foreach (ContentPack pack in contentPacks.Values)
        {
            pack.IsLocked = locked;
        }
    }

    public void ResetAllContentPackLockStates()
    {
        foreach (ContentPack pack in contentPacks.Values)
        {
            pack.ResetLockStateToDefault();
        }
    }

    public PreviewCamera GetPreviewCamera()
    {
        return currentLevelRoot.GetComponentInChildren<PreviewCamera>();
    }

    [ContextMenu("UnlockAll")]
    void UnlockAll() {
        SetAllContentPackLockStates(false);
    }

    private void TryUploadTimeToLeaderboards(LevelInfo currentLevel) {
        if(currentLevel.hasLeaderboards){
            string leaderboardKey = string.Format("iO.level{0}", currentLevel.number);
            // Time scales differ per service: rounded hundredths here (12.344 s -> 1234),
            // rounded milliseconds below (12.344 s -> 12344).
            iO.Social.SubmitLeaderboardScore((long)Mathf.Round(currentLevel.BestTime * 100), leaderboardKey);
            GooglePlayMaster.PostTimeToLeaderboard(System.Convert.ToInt16(currentLevel.number), (long)Mathf.Round(currentLevel.BestTime*1000));
        }
    }

    public delegate void ContentAddedHandler(ContentPack pack);
    public delegate void OnLevelCompletedDelegate(LevelInfo levelInfo);
    public delegate void OnLevelStartDelegate(LevelInfo levelInfo);
}
