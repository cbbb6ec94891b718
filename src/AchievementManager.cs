/*
 * Turns game progress into achievements and stats on three back ends: the iO.Social layer,
 * GooglePlayMaster and a SteamUserStatsTest object. Start subscribes to the level manager's start
 * and completion callbacks. A level start recounts levels played. A completion checks pack
 * completion and medal totals, then, outside the Tutorials collection, resets the Steam upload
 * status and posts the level's best time. Grow, shrink and pack purchase counts arrive through
 * public methods called from elsewhere. Steam work is skipped whenever steamUserStats is null,
 * while the iO.Social and Google Play calls are made regardless.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour
{    // Keep an instance of itself to easily get a reference in other scripts
    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy; GetInstance logs an error and returns null
    /// when no manager has woken yet.
    /// </summary>
    private static AchievementManager instance = null;

    /// <summary>
    /// Assigned in the inspector; Start and OnDestroy dereference it, so it must be set before this
    /// object starts.
    /// </summary>
    public LevelManager levelManager;
    /// <summary>
    /// Maps a pack identifier to its iOS leaderboard id, and the next field holds the Google Play
    /// equivalent; both are filled in Start and hold only the packs listed there.
    /// </summary>
    private Dictionary<LevelCollection.Identifier, string> levelPackLeaderboardId;
    private Dictionary<LevelCollection.Identifier, string> levelPackGooglePlayLeaderboardId;

    /// <summary>
    /// Null means no Steam: every Steam branch below checks it first.
    /// </summary>
    public SteamUserStatsTest steamUserStats;

    // Contains the last level that was completed
    // This is used to make sure we aren't submitting old achievement scores/data when loading a new level
    private LevelInfo lastCompletedLevel;

    private bool canUpload = false;
    private int count = 0;

    private void OnEnable()
    {
        // OnEnable runs before Start, so this scene search is what the field holds until Start
        // replaces it with SteamUserStatsTest.GetInstance().
        steamUserStats = (SteamUserStatsTest)GameObject.FindObjectOfType(typeof(SteamUserStatsTest));
    }

    public static AchievementManager GetInstance()
    {
        if (instance == null)
        {
            Debug.LogError("Could not get AchievementManager instance because it does not exists! Are you sure there is an AchievementManager in the scene?");
        }
        return instance;
    }

    /// <summary>
    /// A second manager only logs an error; the first one stays the registered instance.
    /// </summary>
    void Awake()
    {
        // Check if instance already exists
        if (instance == null)
        {
            // if not, set instance to this
            instance = this;
        }
        else
        {
            // It does means there might be multiple Game Services Managers in the scene so print a warning about it
            Debug.LogError("It looks like there are two AchievementManagers in this scene. This should not happen!");
        }
    }

    // Use this for initialization
    void Start ()
    {
        // Overwrites the value found in OnEnable; if GetInstance returns null, Steam work is
        // skipped until CheckShrinks fetches the instance again.
        steamUserStats = SteamUserStatsTest.GetInstance();

        // Subscribed here and removed in OnDestroy; the two must stay paired so the level manager
        // does not call back into a destroyed manager.
        levelManager.onLevelStartCallback += OnLevelStarted;
        levelManager.onLevelCompletedCallback += OnLevelCompleted;

        // Setup the leaderboard ids for the different level packs
        // These should exactly match what's on iTunesConnect and GooglePlayConsole

        levelPackLeaderboardId = new Dictionary<LevelCollection.Identifier, string>();
        levelPackGooglePlayLeaderboardId = new Dictionary<LevelCollection.Identifier, string>();

        // iOS
        levelPackLeaderboardId[LevelCollection.Identifier.Tutorials] = "iO.achCompleteTrial";
        levelPackLeaderboardId[LevelCollection.Identifier.LevelPack1] = "iO.achLevelSet1";
        levelPackLeaderboardId[LevelCollection.Identifier.LevelPack2] = "iO.achLevelSet2";
        levelPackLeaderboardId[LevelCollection.Identifier.LevelPack3] = "iO.achLevelSet3";
        levelPackLeaderboardId[LevelCollection.Identifier.LevelPack4] = "iO.achLevelSet4";
        levelPackLeaderboardId[LevelCollection.Identifier.LevelPack5] = "iO.achLevelSet5";
        levelPackLeaderboardId[LevelCollection.Identifier.LevelPack6] = "iO.achLevelSet6";
        levelPackLeaderboardId[LevelCollection.Identifier.ImpossiballPack] = "iO.achImpossiballSet";

        // GooglePlay
        levelPackGooglePlayLeaderboardId[LevelCollection.Identifier.Tutorials] = "GOOGLE_PLAY_ID_TUTORIALS";
        levelPackGooglePlayLeaderboardId[LevelCollection.Identifier.LevelPack1] = "GOOGLE_PLAY_ID_LEVEL_PACK_1";
        levelPackGooglePlayLeaderboardId[LevelCollection.Identifier.LevelPack2] = "GOOGLE_PLAY_ID_LEVEL_PACK_2";
        levelPackGooglePlayLeaderboardId[LevelCollection.Identifier.LevelPack3] = "GOOGLE_PLAY_ID_LEVEL_PACK_3";
        levelPackGooglePlayLeaderboardId[LevelCollection.Identifier.LevelPack4] = "GOOGLE_PLAY_ID_LEVEL_PACK_4";
        levelPackGooglePlayLeaderboardId[LevelCollection.Identifier.LevelPack5] = "GOOGLE_PLAY_ID_LEVEL_PACK_5";
        levelPackGooglePlayLeaderboardId[LevelCollection.Identifier.LevelPack6] = "GOOGLE_PLAY_ID_LEVEL_PACK_6";
    }

    /// <summary>
    /// Posts one Steam leaderboard entry, chosen by steamUserStats.uploadStatus. At 0 the level's
    /// best time goes to a board named after the level; at 1 the games-played total goes to a
    /// shared board and the status moves to 2. Any other status posts nothing. Both branches can
    /// run in one call only if PrepPostToLeaderboard sets the status to 1.
    /// </summary>
    public void UploadSteamLeaderboards(LevelInfo levelInfo)
    {
        if (steamUserStats != null)
        {
            string number = "";

            int levelnum = System.Convert.ToInt32(levelInfo.number);
            // Pads to three digits so board names sort by level: 7 becomes "007" and 42 becomes
            // "042", while 123 is used as is. A number outside 0 to 999 leaves the prefix empty,
            // giving a name that starts with ". ".
            if (levelnum >= 0 && levelnum < 10)
            {
                number = levelnum.ToString("D3");
            }
            else if (levelnum >= 10 && levelnum < 100)
            {
                number = levelnum.ToString("D3");
            }
            else if (levelnum >= 100 && levelnum <= 999)
            {
                number = (levelInfo.number).ToString();
            }

            // The board name is the padded number, a dot, a space and the level name, so level 7
            // posts to "007. Name".
            if (steamUserStats.uploadStatus == 0)
            {
                Debug.Log("Posting to leaderboard: " + number + ". " + levelInfo.name.ToString());
                // Best time is multiplied by 100 and rounded, so 12.34 is posted as 1234.
                steamUserStats.PrepPostToLeaderboard(number + ". " + (levelInfo.name).ToString(), Mathf.Round(levelInfo.BestTime * 100));
            }

            // Not an else: this branch is tested after the status 0 branch, on whatever status
            // value that branch left.
            if (steamUserStats.uploadStatus == 1)
            {
                steamUserStats.PrepPostToLeaderboard("Number of Games Played", steamUserStats.totalGamesPlayed);
                canUpload = false;
                steamUserStats.uploadStatus++;
            }
        }
    }

    /// <summary>
    /// Same as the overload above but reads lastCompletedLevel, so it does nothing until
    /// OnLevelCompleted has stored a level. It uses whichever level completed most recently, even
    /// after another level has started.
    /// </summary>
    public void UploadSteamLeaderboards()
    {
        if (steamUserStats != null && lastCompletedLevel != null)
        {
            string number = "";

            int levelnum = System.Convert.ToInt32(lastCompletedLevel.number);
            if (levelnum >= 0 && levelnum < 10)
            {
                number = levelnum.ToString("D3");
            }
            else if (levelnum >= 10 && levelnum < 100)
            {
                number = levelnum.ToString("D3");
            }
            else if (levelnum >= 100 && levelnum <= 999)
            {
                number = (lastCompletedLevel.number).ToString();
            }

            if (steamUserStats.uploadStatus == 0)
            {
                Debug.Log("Posting to leaderboard: " + number + ". " + lastCompletedLevel.name.ToString());
                steamUserStats.PrepPostToLeaderboard(number + ". " + lastCompletedLevel.name.ToString(), Mathf.Round(lastCompletedLevel.BestTime * 100));
            }

            if (steamUserStats.uploadStatus == 1)
            {
                steamUserStats.PrepPostToLeaderboard("Number of Games Played", steamUserStats.totalGamesPlayed);
                canUpload = false;
                steamUserStats.uploadStatus++;
            }
        }
    }

    private void OnDestroy()
    {
        // Reset the instance so the next time this script instance is created it doesn't assume anything about the previous static data
        instance = null;

        // Removes the handlers added in Start; levelManager must still be assigned here or this
        // throws.
        levelManager.onLevelStartCallback -= OnLevelStarted;
        levelManager.onLevelCompletedCallback -= OnLevelCompleted;
    }

    /// <summary>
    /// Runs on every level start, so the levels-played thresholds are rechecked and resubmitted
    /// each time.
    /// </summary>
    void OnLevelStarted(LevelInfo justStartedLevel)
    {
        CheckForLevelsPlayed();
    }

    void OnLevelCompleted(LevelInfo justCompletedLevel)
    {
        // The achievement checks run before lastCompletedLevel is updated; they read progress from
        // the level manager, not from justCompletedLevel.
        CheckForLevelPackCompletion();
        CheckMedalsUnlocked();

        lastCompletedLevel = justCompletedLevel;

        // Tutorial levels are recognized by their collection's name, and their times are not
        // posted to Steam. The status is reset through GetInstance rather than the field, so both
        // must refer to the same object.
        if (steamUserStats != null && justCompletedLevel.levelCollection.name != "Tutorials")
        {
            SteamUserStatsTest.GetInstance().uploadStatus = 0;
            UploadSteamLeaderboards(lastCompletedLevel);
        }
    }

    /// <summary>
    /// Rechecks every collection in every content pack on each completion, so flags for packs
    /// completed earlier are set again.
    /// </summary>
    void CheckForLevelPackCompletion()
    {
        // Walk the tree of level packs, check for completion and open leaderboards as needed
        foreach (ContentPack contentPack in levelManager.content)
        {
            foreach(LevelCollection levelCollection in contentPack.levelcollections)
            {
                CheckLevelCollection(levelCollection);
            }
        }
    }

    /// <summary>
    /// A collection can pass both checks: Completed sets the pack's Steam achievement flag, and
    /// CompletedWithMedals also sets a medal flag, for the three DLC packs only. Identifiers
    /// without a case just log.
    /// </summary>
    void CheckLevelCollection(LevelCollection levelCollection)
    {
        Debug.Log("Running Check");
        if (levelCollection.Completed)
        {
            Debug.Log("Started Check");
            if (steamUserStats != null) // this part is Steam only
            {
                switch (levelCollection.identifier)
                {
                    case LevelCollection.Identifier.Tutorials:
                        steamUserStats.AchievedFreeloader = true;
                        break;
                    case LevelCollection.Identifier.LevelPack1:
                        steamUserStats.AchievedCompletePack1 = true;
                        break;
                    case LevelCollection.Identifier.LevelPack2:
                        Debug.Log("Checking LevelPack2");
                        steamUserStats.AchievedCompletePack2 = true;
                        break;
                    case LevelCollection.Identifier.LevelPack3:
                        steamUserStats.AchievedCompletePack3 = true;
                        break;
                    case LevelCollection.Identifier.LevelPack4:
                        steamUserStats.AchievedCompletePack4 = true;
                        break;
                    case LevelCollection.Identifier.LevelPack5:
                        steamUserStats.AchievedCompletePack5 = true;
                        break;
                    case LevelCollection.Identifier.LevelPack6:
                        steamUserStats.AchievedCompletePack6 = true;
                        break;
                    case LevelCollection.Identifier.ImpeccaballPack:
                        steamUserStats.AchievedCompleteDLC1 = true;
                        break;
                    case LevelCollection.Identifier.IncrediballPack:
                        steamUserStats.AchievedCompleteDLC2 = true;
                        break;
                    case LevelCollection.Identifier.ImpossiballPack:
                        steamUserStats.AchievedCompleteDLC3 = true;
                        break;
                    default:
                        Debug.Log("None found");
                        break;
                }
            }
        }

        if (levelCollection.CompletedWithMedals)
        {
            Debug.Log("Started Check");
            if (steamUserStats != null) // this part is Steam only
            {
                switch (levelCollection.identifier)
                {
                    case LevelCollection.Identifier.ImpeccaballPack:
                        steamUserStats.AchievedCompleteDLC1_Medals = true;
                        break;
                    case LevelCollection.Identifier.IncrediballPack:
                        steamUserStats.AchievedCompleteDLC2_Medals = true;
                        break;
                    case LevelCollection.Identifier.ImpossiballPack:
                        steamUserStats.AchievedCompleteDLC3_Medals = true;
                        break;
                    default:
                        Debug.Log("None found");
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Thresholds are checked from highest to lowest, and each one reached is submitted: with 60
    /// levels played, 50, 25 and 10 are submitted and the rest are skipped.
    /// </summary>
    void CheckForLevelsPlayed()
    {
        int levelsPlayed = GetTotalNumberOfLevelsPlayed();
        HandleLevelsPlayedAchievement(levelsPlayed, 150);
        HandleLevelsPlayedAchievement(levelsPlayed, 125);
        HandleLevelsPlayedAchievement(levelsPlayed, 100);
        HandleLevelsPlayedAchievement(levelsPlayed, 75);
        HandleLevelsPlayedAchievement(levelsPlayed, 50);
        HandleLevelsPlayedAchievement(levelsPlayed, 25);
        HandleLevelsPlayedAchievement(levelsPlayed, 10);
    }

    int GetTotalNumberOfLevelsPlayed()
    {
        int levelsPlayed = 0;
        // Starts at 1, so the collection at index 0 is never counted, whereas CheckMedalsUnlocked
        // starts at 0.
        for (int i = 1; i < levelManager.GetLevelCollectionCount(); i++)
        {
            LevelCollection levelCollection = levelManager.GetLevelCollection(i);
            levelsPlayed += levelCollection.LevelsPlayed;
        }

        if (Application.isEditor)
        {
            Debug.Log(string.Format("Number of levels played: {0}", levelsPlayed));
        }

        if (steamUserStats != null)
        {
            // This runs on every call, including the one made from CheckMedalsUnlocked.
            steamUserStats.SetAndIncrementStat(SteamUserStatsTest.StatEnum.NumGames, levelsPlayed);
        }

        return levelsPlayed;
    }

    /// <summary>
    /// Submits full progress (1.0) to iO.Social with an id built from the threshold, so 25 gives
    /// "iO.achPlay25Levels", then unlocks the matching Google Play achievement. A threshold with no
    /// case in the switch gets only the iO.Social submission.
    /// </summary>
    void HandleLevelsPlayedAchievement(int levelsPlayed, int numberOfLevelsForUnlock)
    {
        if (levelsPlayed >= numberOfLevelsForUnlock)
        {
            iO.Social.SubmitAchievementProgress(string.Format("iO.achPlay{0}Levels", numberOfLevelsForUnlock), 1f);

            switch (numberOfLevelsForUnlock)
            {
                case 10:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_PLAY_10_LEVELS");
                    break;
                case 25:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_PLAY_25_LEVELS");
                    break;
                case 50:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_PLAY_50_LEVELS");
                    break;
                case 75:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_PLAY_75_LEVELS");
                    break;
                case 100:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_PLAY_100_LEVELS");
                    break;
                case 125:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_PLAY_125_LEVELS");
                    break;
                case 150:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_PLAY_150_LEVELS");
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Counts gold, silver and bronze medals across all collections, pushes the totals to Steam,
    /// then unlocks medal achievements. A medal counts toward every lower tier, so silverOrHigher
    /// adds gold to silver and bronzeOrHigher adds all three, which makes it equal to totalMedals.
    /// </summary>
    void CheckMedalsUnlocked()
    {
        int goldMedals = 0;
        int silverMedals = 0;
        int bronzeMedals = 0;

        for (int i = 0; i < levelManager.GetLevelCollectionCount(); i++)
        {
            LevelCollection levelCollection = levelManager.GetLevelCollection(i);
            goldMedals += GetNumberOfMedals(LevelInfo.AwardType.Gold, levelCollection);
            silverMedals += GetNumberOfMedals(LevelInfo.AwardType.Silver, levelCollection);
            bronzeMedals += GetNumberOfMedals(LevelInfo.AwardType.Bronze, levelCollection);
        }

        // Example: 8 gold, 3 silver and 2 bronze give totalMedals 13, silverOrHigher 11 and
        // bronzeOrHigher 13. The 10-silver, 10-bronze and get-gold achievements fire, but not
        // 10-gold, and no total-medal achievement fires because 13 is below 25.
        int totalMedals = bronzeMedals + silverMedals + goldMedals;
        int bronzeOrHigher = bronzeMedals + silverMedals + goldMedals;
        int silverOrHigher = silverMedals + goldMedals;

        if (steamUserStats != null)
        {
            steamUserStats.totalMedals = totalMedals;
            steamUserStats.SetStat(SteamUserStatsTest.StatEnum.TotalMedals);
            steamUserStats.totalGoldMedals = goldMedals;
            steamUserStats.SetStat(SteamUserStatsTest.StatEnum.TotalGoldMedals);
            steamUserStats.totalSilverMedals = silverMedals;
            steamUserStats.SetStat(SteamUserStatsTest.StatEnum.TotalSilverMedals);
            steamUserStats.totalBronzeMedals = bronzeMedals;
            steamUserStats.SetStat(SteamUserStatsTest.StatEnum.TotalBronzeMedals);
            // Recounts levels played, which also reports NumGames through SetAndIncrementStat
            // before SetStat runs.
            steamUserStats.totalGamesPlayed = GetTotalNumberOfLevelsPlayed();
            steamUserStats.SetStat(SteamUserStatsTest.StatEnum.NumGames);
            // These two are assigned without a SetStat call here.
            steamUserStats.silverOrHigher = silverOrHigher;
            steamUserStats.bronzeOrHigher = bronzeOrHigher;
        }

        // As with levels played, each threshold reached is submitted on every completion, from
        // highest to lowest.
        CheckTotalMedalsAchievement(totalMedals, 125);
        CheckTotalMedalsAchievement(totalMedals, 100);
        CheckTotalMedalsAchievement(totalMedals, 75);
        CheckTotalMedalsAchievement(totalMedals, 50);
        CheckTotalMedalsAchievement(totalMedals, 25);

        if (goldMedals >= 150)
        {
            iO.Social.SubmitAchievementProgress("iO.ach150GoldMedals", 1f);
            GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_150_GOLD_MEDALS");
        }
        if (silverOrHigher >= 150)
        {
            iO.Social.SubmitAchievementProgress("iO.ach150SilverMedals", 1f);
            GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_150_SILVER_MEDALS");
        }
        if (bronzeOrHigher >= 150)
        {
            iO.Social.SubmitAchievementProgress("iO.ach150BronzeMedals", 1f);
            GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_150_BRONZE_MEDALS");
        }
        if (goldMedals >= 10)
        {
            iO.Social.SubmitAchievementProgress("iO.ach10Gold", 1f);
            GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_10_GOLD_MEDALS");
        }
        if (silverOrHigher >= 10)
        {
            iO.Social.SubmitAchievementProgress("iO.ach10Silver", 1f);
            GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_10_SILVER_MEDALS");
        }
        if (bronzeOrHigher >= 10)
        {
            iO.Social.SubmitAchievementProgress("iO.ach10BronzeMedals", 1f);
            GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_10_BRONZE_MEDALS");
            Debug.Log("BRONZE 10");
        }
        if (goldMedals >= 1)
        {
            iO.Social.SubmitAchievementProgress("iO.achGetGold", 1f);
            GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_GET_GOLD");
        }
    }

    /// <summary>
    /// Counts only the levels in the given collection whose Award equals awardType; a level whose
    /// collection is named "Tutorials" never counts, so tutorial medals add nothing.
    /// </summary>
    int GetNumberOfMedals(LevelInfo.AwardType awardType, LevelCollection levelCollection)
    {
        int medals = 0;
        foreach (LevelInfo levelInfo in levelCollection.levels)
        {
            if (levelInfo.Award == awardType && levelInfo.levelCollection.name != "Tutorials")
            {
                medals++;
            }
        }
        return medals;
    }

    /// <summary>
    /// The id is built from the target, so 50 gives "iO.ach50Medals"; the switch covers the five
    /// targets that CheckMedalsUnlocked passes.
    /// </summary>
    void CheckTotalMedalsAchievement(int totalMedals, int targetMedals)
    {
        if (totalMedals >= targetMedals)
        {
            iO.Social.SubmitAchievementProgress(string.Format("iO.ach{0}Medals", targetMedals), 1f);

            switch (targetMedals)
            {
                case 25:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_25_MEDALS");
                    break;
                case 50:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_50_MEDALS");
                    break;
                case 75:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_75_MEDALS");
                    break;
                case 100:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_100_MEDALS");
                    break;
                case 125:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_125_MEDALS");
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Checks the three expand targets against the new running count supplied by the caller.
    /// </summary>
    public void OnPlayerGrow(int newGrowCount)
    {
        CheckExpands(newGrowCount, 10000);
        CheckExpands(newGrowCount, 1000);
        CheckExpands(newGrowCount, 100);
    }

    public void OnPlayerShrink(int newShrinkCount)
    {
        CheckShrinks(newShrinkCount, 10000);
        CheckShrinks(newShrinkCount, 1000);
        CheckShrinks(newShrinkCount, 100);
    }

    /// <summary>
    /// The count is copied to Steam on every call, but SetStat runs only when expands equals the
    /// target exactly. A count of 1000 fires only the 1000 achievement and 1001 fires none, so a
    /// count that skips over a target never unlocks it.
    /// </summary>
    void CheckExpands(int expands, int targetExpands)
    {
        if (steamUserStats != null)
        {
            steamUserStats.timesExpanded = expands;
        }

        if (expands == targetExpands)
        {
            iO.Social.SubmitAchievementProgress(string.Format("iO.achExpand{0}Times", targetExpands), 1f);
            if (steamUserStats != null)
            {
                steamUserStats.SetStat(SteamUserStatsTest.StatEnum.TimesExpanded);
            }

            switch (targetExpands)
            {
                case 100:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_EXPAND_100_TIMES");
                    break;
                case 1000:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_EXPAND_1000_TIMES");
                    break;
                case 10000:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_EXPAND_10000_TIMES");
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Works like CheckExpands for shrinks, except that when steamUserStats is null at a target it
    /// fetches the Steam instance again before pushing the stat, and keeps it in the field for
    /// later calls.
    /// </summary>
    void CheckShrinks(int shrinks, int targetShrinks)
    {
        if (steamUserStats != null)
        {
            steamUserStats.timesShrunk = shrinks;
        }

        if (shrinks == targetShrinks)
        {
            iO.Social.SubmitAchievementProgress(string.Format("iO.achShrink{0}Times", targetShrinks), 1f);

            if (steamUserStats != null)
            {
                steamUserStats.SetStat(SteamUserStatsTest.StatEnum.TimesShrunk);
            }
            else
            {
                steamUserStats = SteamUserStatsTest.GetInstance();
                if (steamUserStats != null)
                {
                    steamUserStats.SetStat(SteamUserStatsTest.StatEnum.TimesShrunk);
                }
            }

            if (steamUserStats == null)
            {
                Debug.Log("....");
            }

            switch (targetShrinks)
            {
                case 100:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_SHRINK_100_TIMES");
                    break;
                case 1000:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_SHRINK_1000_TIMES");
                    break;
                case 10000:
                    GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_SHRINK_10000_TIMES");
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The iO.Social id comes from the caller, while Google Play always gets the same unlock-game
    /// achievement, whichever pack was bought.
    /// </summary>
    public void OnLevelPackBought(string achievementId)
    {
        if (steamUserStats != null)
        {
            steamUserStats.AchievedUnlockGame = true;
        }

        iO.Social.SubmitAchievementProgress(achievementId, 1f);
        GooglePlayMaster.UnlockAchievement("GOOGLE_PLAY_ACHIEVEMENT_UNLOCK_GAME");
    }
}
