/*
 * Keeps a local copy of one player's Steam stats and achievement flags. It unlocks achievements
 * through SteamUserStats when a counter or flag crosses its threshold, and it writes the counters
 * back to Steam. Awake records the single instance and OnEnable registers the Steam handlers.
 * Update then asks for the current stats until Steam accepts the request, and OnUserStatsReceived
 * fills the fields and the achievement table. Game code raises counters through the properties,
 * and three of those setters rerun CheckForAchievements. A leaderboard score travels
 * PrepPostToLeaderboard, FindOrCreateLeaderboard, OnLeaderboardFindResult, PostToLeaderboard,
 * UploadLeaderboardScore and OnLeaderboardScoreUploaded, which then calls AchievementManager.
 */
using UnityEngine;
using System;
using Steamworks;

/// <summary>
/// One instance is expected per game. OnEnable marks its object to survive scene loads, so the
/// instance, its counters and its Steam registrations outlive the scene that created it.
/// </summary>
public class SteamUserStatsTest : MonoBehaviour
{
    /// <summary>
    /// Hidden from the Inspector, so it stays false unless code or serialized data sets it. Start
    /// reads it to clear every achievement and reset stats. CheckForAchievements also reads it, and
    /// while it is true the unlock-game flag is not worked out from the content packs.
    /// </summary>
    [HideInInspector]
    public bool clearAchievementsOnEnable = false;
    /// <summary>
    /// Read in Start, not in OnEnable, so it acts once per component. When set, Steam stats are
    /// reset and achievements are kept.
    /// </summary>
    public bool clearStatsOnEnable = false;

    /// <summary>
    /// OnEnable sets this to -1, and every answered leaderboard upload adds one, failed or not.
    /// After three answered uploads it reads 2.
    /// </summary>
    public int uploadStatus;
    /// <summary>
    /// Stays false until Steam accepts a RequestCurrentStats call made from Update. OnEnable clears
    /// it, so every enable asks Steam again.
    /// </summary>
    public bool m_bRequestedStats;
    /// <summary>
    /// Set only when a stats load arrives for the expected game with a success result. OnEnable
    /// clears it.
    /// </summary>
    public bool m_bStatsValid;
    /// <summary>
    /// Static, so any instance or other class can make Update push all seven stats on the next
    /// frame. UnlockAchievement raises it after each accepted unlock, and Update clears it only
    /// once StoreStats reports success.
    /// </summary>
    public static bool m_bStoreStats;

    /// <summary>
    /// Handle of the board from the last successful find. Upload, download and attachment calls all
    /// use it, so a find must have completed before any of them.
    /// </summary>
    private SteamLeaderboard_t m_SteamLeaderboard;
    /// <summary>
    /// Handle from the last entries download. Both download methods fill it through their shared
    /// handler, and GetDownloadedLeaderboardEntry reads it.
    /// </summary>
    private SteamLeaderboardEntries_t m_SteamLeaderboardEntries;
    /// <summary>
    /// Texture built by GetAchievementIcon. Each successful fetch replaces it.
    /// </summary>
    private Texture2D m_Icon;
    /// <summary>
    /// Holds the score between PrepPostToLeaderboard and the find result, which posts it once the
    /// board handle is known.
    /// </summary>
    private float leaderboardValue;

    /// <summary>
    /// Counters mirrored from the Steam stats of the same names. OnUserStatsReceived overwrites
    /// them directly, bypassing the property setters. Update, SetStat and SetAndIncrementStat send
    /// them back to Steam.
    /// </summary>
    private int m_nTotalGamesPlayed;
    private int m_nTotalMedals;
    private int m_nNumberGoldMedals;
    private int m_nNumberSilverMedals;
    private int m_nNumberBronzeMedals;
    private int m_nTimesExpanded;
    private int m_nTimesShrunk;
    /// <summary>
    /// These two are not Steam stats. They change only through their properties and are passed as
    /// the value when the 150-level medal achievements unlock.
    /// </summary>
    private int m_nBronzeOrHigher;
    private int m_nSilverOrHigher;

    /// <summary>
    /// Flags that game code sets through the properties below. CheckForAchievements turns each into
    /// its achievement. They are not loaded from Steam, and they are not written to Steam, so they
    /// start false on every run of the game.
    /// </summary>
    private bool m_bAchievedUnlockGame;
    private bool m_bAchievedFreeloader;
    private bool m_bAchievedCompletePack1;
    private bool m_bAchievedCompletePack2;
    private bool m_bAchievedCompletePack3;
    private bool m_bAchievedCompletePack4;
    private bool m_bAchievedCompletePack5;
    private bool m_bAchievedCompletePack6;
    /// <summary>
    /// DLC1, DLC2 and DLC3 gate the IMPECCABALL, INCREDIBALL and IMPOSSIBALL achievements in that
    /// order. The _Medals flags gate the COLLECT ones and the plain flags gate the COMPLETE ones.
    /// </summary>
    private bool m_bAchievedCompleteDLC1_Medals;
    private bool m_bAchievedCompleteDLC2_Medals;
    private bool m_bAchievedCompleteDLC3_Medals;
    private bool m_bAchievedCompleteDLC1;
    private bool m_bAchievedCompleteDLC2;
    private bool m_bAchievedCompleteDLC3;

    /// <summary>
    /// Broadcast callbacks, held in fields so the registrations last as long as this component.
    /// OnEnable creates each one only once.
    /// </summary>
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;
    protected Callback<UserStatsUnloaded_t> m_UserStatsUnloaded;
    protected Callback<UserAchievementIconFetched_t> m_UserAchievementIconFetched;

    /// <summary>
    /// Each call result is bound to one request at a time through Set. Calling Set again on the
    /// same field replaces the pending call, so two finds in quick succession report only the
    /// second.
    /// </summary>
    private Callback<UserStatsReceived_t> UserStatsReceived;
    private CallResult<LeaderboardFindResult_t> LeaderboardFindResult;
    private CallResult<LeaderboardScoresDownloaded_t> LeaderboardScoresDownloaded;
    private CallResult<LeaderboardScoreUploaded_t> LeaderboardScoreUploaded;
    private CallResult<LeaderboardUGCSet_t> LeaderboardUGCSet;
    private CallResult<NumberOfCurrentPlayers_t> NumberOfCurrentPlayers;
    private CallResult<GlobalAchievementPercentagesReady_t> GlobalAchievementPercentagesReady;
    private CallResult<GlobalStatsReceived_t> GlobalStatsReceived;

    /// <summary>
    /// Defaults to true. While it is set, CheckForAchievements unlocks nothing new, Start skips the
    /// unlock-game achievement, and the stats callbacks accept only the demo game id.
    /// </summary>
    public bool demoVersion = true;

    /// <summary>
    /// Member names are sent to Steam as achievement API names through ToString, so renaming a
    /// member changes which achievement gets set. The numeric order does not matter to Steam, and
    /// m_Achievements lists the members in this same order.
    /// </summary>
    public enum AchievementEnum
    {
        // FREELOADER
        ACH_FREELOADER,
        // UNLOCK MAIN GAME
        ACH_UNLOCK_GAME,

        // PLAY XX NUMBER OF LEVELS
        ACH_PLAY_10_LEVELS,
        ACH_PLAY_25_LEVELS,
        ACH_PLAY_50_LEVELS,
        ACH_PLAY_75_LEVELS,
        ACH_PLAY_100_LEVELS,
        ACH_PLAY_125_LEVELS,
        ACH_PLAY_150_LEVELS,

        // WIN A NUMBER OF GOLD MEDALS
        ACH_WIN_1_GOLD,
        ACH_WIN_10_BRONZE,
        ACH_WIN_10_SILVER,
        ACH_WIN_10_GOLD,

        // COMPLETE ALL LEVELS IN PACK X
        ACH_COMPLETE_PACK_1,
        ACH_COMPLETE_PACK_2,
        ACH_COMPLETE_PACK_3,
        ACH_COMPLETE_PACK_4,
        ACH_COMPLETE_PACK_5,
        ACH_COMPLETE_PACK_6,

        // COLLECT XX MEDALS
        ACH_COLLECT_25_MEDALS,
        ACH_COLLECT_50_MEDALS,
        ACH_COLLECT_75_MEDALS,
        ACH_COLLECT_100_MEDALS,
        ACH_COLLECT_125_MEDALS,

        // ALL Meets Par, Exceeds Par, or Under Par
        ACH_BRONZE_IN_150_LEVELS,
        ACH_SILVER_IN_150_LEVELS,
        ACH_GOLD_IN_150_LEVELS,

        // EXPAND XXXX TIMES
        ACH_EXPAND_100,
        ACH_EXPAND_1000,
        ACH_EXPAND_10000,

        // SHRINK XXXX TIMES
        ACH_SHRINK_100,
        ACH_SHRINK_1000,
        ACH_SHRINK_10000,

        // PLAY NEW LEVELS
        ACH_PLAY_175_LEVELS,
        ACH_PLAY_200_LEVELS,
        ACH_PLAY_225_LEVELS,

        // COLLECT MORE MEDALS
        ACH_COLLECT_175_MEDALS,
        ACH_COLLECT_200_MEDALS,
        ACH_COLLECT_225_MEDALS,

        // COLLECT MEDALS DLC
        ACH_COLLECT_IMPECCABALL_MEDALS,
        ACH_COLLECT_INCREDIBALL_MEDALS,
        ACH_COLLECT_IMPOSSIBALL_MEDALS,

        // COMPLETE ALL LEVELS IN PACK XXXX
        ACH_COMPLETE_IMPECCABALL_PACK,
        ACH_COMPLETE_INCREDIBALL_PACK,
        ACH_COMPLETE_IMPOSSIBALL_PACK,



    }

    private enum LeaderboardEnum
    {
        Number_of_Games_Played = 0,
        Number_of_Bronze_Medals,
        Number_of_Silver_Medals,
        Number_of_Gold_Medals,
    }

    /// <summary>
    /// ToString of each member names a Steam stat in SetStat and SetAndIncrementStat. Update and
    /// OnUserStatsReceived spell the same names as string literals, so a rename must change both
    /// places.
    /// </summary>
    public enum StatEnum
    {
        NumGames = 0,
		TotalMedals,
		TotalGoldMedals,
		TotalSilverMedals,
		TotalBronzeMedals,
        TimesExpanded,
        TimesShrunk,
    }

    /// <summary>
    /// Pairs an achievement id with its local unlocked flag. SteamUserStats.GetAchievement fills
    /// m_bAchieved in place through an out argument, so the flag only reflects Steam after a load
    /// or an unlock has read it.
    /// </summary>
    public class Achievement
    {
        /// <summary>
        /// Starts as the enum name and is replaced by the Steam display name when stats load.
        /// </summary>
        public string strName;
        public bool m_bAchieved;
        public AchievementEnum e_Achievement;
        
        /// <summary>
        /// Creates an Instance of the Achievement Class
        /// </summary>
        /// <param name="achEnum"></param>
        public Achievement(AchievementEnum achEnum)
        {
            strName = achEnum.ToString();
            e_Achievement = achEnum;
            m_bAchieved = false;
        }
    }

    /// <summary>
    /// Describes one stat for lookup and display. Ids in m_Stats run from 1 to 7, so an id of 0
    /// from StatLookup marks a stat that was not found.
    /// </summary>
    public class Stat
    {
        public string displayName;
        public StatEnum API_Name;
        public int id;

        public Stat(StatEnum apiName, string dispName, int statID)
        {
            displayName = dispName;
            API_Name = apiName;
            id = statID;
        }

        /// <summary>
        /// Uses the enum name as the display name.
        /// </summary>
        public Stat(StatEnum apiName, int statID)
        {
            displayName = apiName.ToString();
            API_Name = apiName;
            id = statID;
        }

        /// <summary>
        /// Uses the enum name as the display name and gives the stat id 0, the same id as a failed
        /// lookup.
        /// </summary>
        public Stat(StatEnum apiName)
        {
            displayName = apiName.ToString();
            API_Name = apiName;
            id = 0;
        }

        /// <summary>
        /// Leaves API_Name at the enum default NumGames, so only the id 0 or the empty display name
        /// tells this not-found value apart from a real NumGames entry.
        /// </summary>
        public Stat()
        {
            displayName = string.Empty;
            id = 0;
        }
    }

    /// <summary>
    /// One entry per AchievementEnum member, in enum order, 45 in all. CheckForAchievements walks
    /// this table, and a stats load refreshes each entry's flag and name, so an achievement left
    /// out of this table is never loaded or checked.
    /// </summary>
    public Achievement[] m_Achievements = new Achievement[]
	{
        new Achievement( AchievementEnum.ACH_FREELOADER ),
        new Achievement( AchievementEnum.ACH_UNLOCK_GAME ),
        new Achievement( AchievementEnum.ACH_PLAY_10_LEVELS ),
        new Achievement( AchievementEnum.ACH_PLAY_25_LEVELS ),
        new Achievement( AchievementEnum.ACH_PLAY_50_LEVELS ),
        new Achievement( AchievementEnum.ACH_PLAY_75_LEVELS ),
        new Achievement( AchievementEnum.ACH_PLAY_100_LEVELS ),
        new Achievement( AchievementEnum.ACH_PLAY_125_LEVELS ),
        new Achievement( AchievementEnum.ACH_PLAY_150_LEVELS ),
        new Achievement( AchievementEnum.ACH_WIN_1_GOLD ),
        new Achievement( AchievementEnum.ACH_WIN_10_BRONZE ),
        new Achievement( AchievementEnum.ACH_WIN_10_SILVER ),
        new Achievement( AchievementEnum.ACH_WIN_10_GOLD ),
        new Achievement( AchievementEnum.ACH_COMPLETE_PACK_1 ),
        new Achievement( AchievementEnum.ACH_COMPLETE_PACK_2 ),
        new Achievement( AchievementEnum.ACH_COMPLETE_PACK_3 ),
        new Achievement( AchievementEnum.ACH_COMPLETE_PACK_4 ),
        new Achievement( AchievementEnum.ACH_COMPLETE_PACK_5 ),
        new Achievement( AchievementEnum.ACH_COMPLETE_PACK_6 ),
        new Achievement( AchievementEnum.ACH_COLLECT_25_MEDALS ),
        new Achievement( AchievementEnum.ACH_COLLECT_50_MEDALS ),
        new Achievement( AchievementEnum.ACH_COLLECT_75_MEDALS ),
        new Achievement( AchievementEnum.ACH_COLLECT_100_MEDALS ),
        new Achievement( AchievementEnum.ACH_COLLECT_125_MEDALS ),
        new Achievement( AchievementEnum.ACH_BRONZE_IN_150_LEVELS ),
        new Achievement( AchievementEnum.ACH_SILVER_IN_150_LEVELS ),
        new Achievement( AchievementEnum.ACH_GOLD_IN_150_LEVELS ),
        new Achievement( AchievementEnum.ACH_EXPAND_100 ),
        new Achievement( AchievementEnum.ACH_EXPAND_1000 ),
        new Achievement( AchievementEnum.ACH_EXPAND_10000 ),
        new Achievement( AchievementEnum.ACH_SHRINK_100 ),
        new Achievement( AchievementEnum.ACH_SHRINK_1000 ),
        new Achievement( AchievementEnum.ACH_SHRINK_10000 ),
        new Achievement( AchievementEnum.ACH_PLAY_175_LEVELS ),
        new Achievement( AchievementEnum.ACH_PLAY_200_LEVELS ),
        new Achievement( AchievementEnum.ACH_PLAY_225_LEVELS ),
        new Achievement( AchievementEnum.ACH_COLLECT_175_MEDALS ),
        new Achievement( AchievementEnum.ACH_COLLECT_200_MEDALS ),
        new Achievement( AchievementEnum.ACH_COLLECT_225_MEDALS ),
        new Achievement( AchievementEnum.ACH_COLLECT_IMPECCABALL_MEDALS ),
        new Achievement( AchievementEnum.ACH_COLLECT_INCREDIBALL_MEDALS ),
        new Achievement( AchievementEnum.ACH_COLLECT_IMPOSSIBALL_MEDALS ),
        new Achievement( AchievementEnum.ACH_COMPLETE_IMPECCABALL_PACK ),
        new Achievement( AchievementEnum.ACH_COMPLETE_INCREDIBALL_PACK ),
        new Achievement( AchievementEnum.ACH_COMPLETE_IMPOSSIBALL_PACK )
    };

    /// <summary>
    /// Display names and ids for the seven stats. Only StatLookup reads this table.
    /// </summary>
    public Stat[] m_Stats = new Stat[]
    {
        new Stat(StatEnum.NumGames, "Games Played", 1),
        new Stat(StatEnum.TotalMedals, "Total Number of Medals", 2),
        new Stat(StatEnum.TotalGoldMedals, "Total Number of Gold Medals", 3),
        new Stat(StatEnum.TotalSilverMedals, "Total Number of Silver Medals", 4),
        new Stat(StatEnum.TotalBronzeMedals, "Total Number of Bronze Medals", 5),
        new Stat(StatEnum.TimesExpanded, "Number of Times Expanded", 6),
        new Stat(StatEnum.TimesShrunk, "Number of Times Shrunk", 7)
    };

    /// <summary>
    /// Awake sets this to the first instance, and OnDestroy clears it.
    /// </summary>
    private static SteamUserStatsTest instance = null;

    /// <summary>
    /// Returns null after logging an error when no instance has woken yet or the instance was
    /// destroyed, so callers must handle null.
    /// </summary>
    public static SteamUserStatsTest GetInstance()
    {
        if (instance == null)
        {
            Debug.LogError("Could not get SteamUserStatsTest instance because it does not exists! Are you sure there is a SteamUserStatsTest in the scene?");
        }
        return instance;
    }

    /// <summary>
    /// Clears the static reference. GetInstance returns null from then on.
    /// </summary>
    private void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Runs before OnEnable. A second instance only logs an error. It is not destroyed and still
    /// runs its own OnEnable, Start and Update.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("It looks like there are two SteamUserStatsTests in this scene. This should not happen!");
        }
    }

    /// <summary>
    /// Read-only view of the handle from the last successful leaderboard find. Until a find
    /// succeeds it holds the struct's default value.
    /// </summary>
    public SteamLeaderboard_t SteamLeaderboard
    {
        get { return m_SteamLeaderboard; }
    }

    /// <summary>
    /// Setting the count reruns CheckForAchievements at once, and that is how the PLAY achievements
    /// unlock. Setting 10 unlocks ACH_PLAY_10_LEVELS unless demoVersion is set or a
    /// first-collection level is current.
    /// </summary>
    public int totalGamesPlayed
    {
        get
        {
            return m_nTotalGamesPlayed;
        }
        set
        {
            m_nTotalGamesPlayed = value;
            CheckForAchievements();
        }
    }

    /// <summary>
    /// Reruns CheckForAchievements, which unlocks every COLLECT threshold reached. Setting 50
    /// unlocks the 25 and the 50 medal achievements in one pass.
    /// </summary>
    public int totalMedals
    {
        get
        {
            return m_nTotalMedals;
        }
        set
        {
            m_nTotalMedals = value;
            CheckForAchievements();
        }
    }

    /// <summary>
    /// Reruns CheckForAchievements. The gold count also feeds the silver, bronze and 150-level
    /// medal checks.
    /// </summary>
    public int totalGoldMedals
    {
        get
        {
            return m_nNumberGoldMedals;
        }
        set
        {
            m_nNumberGoldMedals = value;
            CheckForAchievements();
        }
    }

    /// <summary>
    /// Unlike the three setters above, this one does not rerun CheckForAchievements. A new silver
    /// count is judged only on the next run started by another setter or by OnEnable.
    /// </summary>
    public int totalSilverMedals
    {
        get
        {
            return m_nNumberSilverMedals;
        }
        set
        {
            m_nNumberSilverMedals = value;
        }
    }

    /// <summary>
    /// No achievement check runs on set. Bronze counts wait for the next check run.
    /// </summary>
    public int totalBronzeMedals
    {
        get
        {
            return m_nNumberBronzeMedals;
        }
        set
        {
            m_nNumberBronzeMedals = value;
        }
    }

    /// <summary>
    /// No check runs on set. The ACH_EXPAND thresholds of 100, 1000 and 10000 are judged on the
    /// next run started elsewhere.
    /// </summary>
    public int timesExpanded
    {
        get
        {
            return m_nTimesExpanded;
        }
        set
        {
            m_nTimesExpanded = value;
        }
    }

    /// <summary>
    /// No check runs on set. The ACH_SHRINK thresholds of 100, 1000 and 10000 are judged on the
    /// next run started elsewhere.
    /// </summary>
    public int timesShrunk
    {
        get
        {
            return m_nTimesShrunk;
        }
        set
        {
            m_nTimesShrunk = value;
        }
    }

    /// <summary>
    /// Only stored. Its value is passed along when ACH_BRONZE_IN_150_LEVELS unlocks, but the unlock
    /// test itself adds up the three medal counters instead.
    /// </summary>
    public int bronzeOrHigher
    {
        get
        {
            return m_nBronzeOrHigher;
        }
        set
        {
            m_nBronzeOrHigher = value;
        }
    }

    /// <summary>
    /// Only stored. Its value is passed along when ACH_SILVER_IN_150_LEVELS unlocks, while the test
    /// adds up the silver and gold counters.
    /// </summary>
    public int silverOrHigher
    {
        get
        {
            return m_nSilverOrHigher;
        }
        set
         {
            m_nSilverOrHigher = value;
        }
    }

    /// <summary>
    /// Setting this to true unlocks nothing by itself; the next CheckForAchievements run does. That
    /// run can also set the flag itself from the content packs.
    /// </summary>
    public bool AchievedUnlockGame
    {
        get
        {
            return m_bAchievedUnlockGame;
        }
        set
        {
            m_bAchievedUnlockGame = value;
        }
    }

    /// <summary>
    /// Gates ACH_FREELOADER. The unlock happens on the next check run, not in this setter.
    /// </summary>
    public bool AchievedFreeloader
    {
        get
        {
            return m_bAchievedFreeloader;
        }
        set
        {
            m_bAchievedFreeloader = value;
        }
    }

    /// <summary>
    /// Each pack flag gates the ACH_COMPLETE_PACK achievement with the same number. Setting one
    /// does not start a check run.
    /// </summary>
    public bool AchievedCompletePack1
    {
        get
        {
            return m_bAchievedCompletePack1;
        }
        set
        {
            m_bAchievedCompletePack1 = value;
        }
    }

    public bool AchievedCompletePack2
    {
        get
        {
            return m_bAchievedCompletePack2;
        }
        set
        {
            m_bAchievedCompletePack2 = value;
        }
    }

    public bool AchievedCompletePack3
    {
        get
        {
            return m_bAchievedCompletePack3;
        }
        set
        {
            m_bAchievedCompletePack3 = value;
        }
    }

    public bool AchievedCompletePack4
    {
        get
        {
            return m_bAchievedCompletePack4;
        }
        set
        {
            m_bAchievedCompletePack4 = value;
        }
    }

    public bool AchievedCompletePack5
    {
        get
        {
            return m_bAchievedCompletePack5;
        }
        set
        {
            m_bAchievedCompletePack5 = value;
        }
    }

    public bool AchievedCompletePack6
    {
        get
        {
            return m_bAchievedCompletePack6;
        }
        set
        {
            m_bAchievedCompletePack6 = value;
        }
    }

    /// <summary>
    /// Each _Medals flag gates one COLLECT DLC achievement on the next check run.
    /// </summary>
    public bool AchievedCompleteDLC1_Medals
    {
        get
        {
            return m_bAchievedCompleteDLC1_Medals;
        }
        set
        {
            m_bAchievedCompleteDLC1_Medals = value;
        }
    }

    public bool AchievedCompleteDLC2_Medals
    {
        get
        {
            return m_bAchievedCompleteDLC2_Medals;
        }
        set
        {
            m_bAchievedCompleteDLC2_Medals = value;
        }
    }

    public bool AchievedCompleteDLC3_Medals
    {
        get
        {
            return m_bAchievedCompleteDLC3_Medals;
        }
        set
        {
            m_bAchievedCompleteDLC3_Medals = value;
        }
    }

    /// <summary>
    /// Each plain DLC flag gates one COMPLETE DLC achievement on the next check run.
    /// </summary>
    public bool AchievedCompleteDLC1
    {
        get
        {
            return m_bAchievedCompleteDLC1;
        }
        set
        {
            m_bAchievedCompleteDLC1 = value;
        }
    }

    public bool AchievedCompleteDLC2
    {
        get
        {
            return m_bAchievedCompleteDLC2;
        }
        set
        {
            m_bAchievedCompleteDLC2 = value;
        }
    }

    public bool AchievedCompleteDLC3
    {
        get
        {
            return m_bAchievedCompleteDLC3;
        }
        set
        {
            m_bAchievedCompleteDLC3 = value;
        }
    }

    /// <summary>
    /// Runs after Awake and before Start. The null checks keep a disable followed by a re-enable
    /// from registering a second handler for the same event.
    /// </summary>
    public void OnEnable()
    {
        // Keeps this object, and with it the registrations below, across scene loads.
        DontDestroyOnLoad(gameObject);
        // Restarts the upload count, so the first answered upload brings it to 0.
        uploadStatus = -1;

        if (m_UserStatsStored == null)
        {
            m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        }

        if (m_UserAchievementStored == null)
        {
            m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnUserAchievementStored);
        }

        if (m_UserStatsUnloaded == null)
        {
            m_UserStatsUnloaded = Callback<UserStatsUnloaded_t>.Create(OnUserStatsUnloaded);
        }

        if (m_UserAchievementIconFetched == null)
        {
            m_UserAchievementIconFetched = Callback<UserAchievementIconFetched_t>.Create(OnUserAchievementIconFetched);
        }

        if (UserStatsReceived == null)
        {
            UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        }

        if (LeaderboardFindResult == null)
        {
            LeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
        }

        if (LeaderboardScoresDownloaded == null)
        {
            LeaderboardScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardScoresDownloaded);
        }

        if (LeaderboardScoreUploaded == null)
        {
            LeaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);
        }

        if (NumberOfCurrentPlayers == null)
        {
            NumberOfCurrentPlayers = CallResult<NumberOfCurrentPlayers_t>.Create(OnNumberOfCurrentPlayers);
        }

        if (GlobalAchievementPercentagesReady == null)
        {
            GlobalAchievementPercentagesReady = CallResult<GlobalAchievementPercentagesReady_t>.Create(OnGlobalAchievementPercentagesReady);
        }

        if (LeaderboardUGCSet == null)
        {
            LeaderboardUGCSet = CallResult<LeaderboardUGCSet_t>.Create(OnLeaderboardUGCSet);
        }

        if (GlobalStatsReceived == null)
        {
            GlobalStatsReceived = CallResult<GlobalStatsReceived_t>.Create(OnGlobalStatsReceived);
        }

        // Clearing this makes Update ask Steam for current stats again after every enable.
        m_bRequestedStats = false;
        m_bStatsValid = false;

        // Runs with whatever the fields hold now, before any stats load arrives. It reads
        // LevelManager.Instance, so that must already exist when this component is enabled.
        CheckForAchievements();
    }

    /// <summary>
    /// Runs after OnEnable and only once per component, so the clear flags act on the first start
    /// and not on later re-enables.
    /// </summary>
    void Start()
    {
        if (clearAchievementsOnEnable)
        {
            // Clears every achievement and then resets stats. When both flags are set, the stats
            // reset below runs a second time.
            ClearAll();
        }

        if (clearStatsOnEnable)
        {
            ResetAllStats();
        }

        // In the full game the unlock-game achievement is set at start. A new Achievement object
        // is used, so the flag read back from Steam lands on that object and not on the entry in
        // m_Achievements.
        if (!demoVersion)
        {
            Achievement achieve = new Achievement(AchievementEnum.ACH_UNLOCK_GAME);

            // Don't unlock if already unlocked.
            if (achieve.m_bAchieved)
                return;
            else
                UnlockAchievement(achieve);
        }
     }

    /// <summary>
    /// Each pass overwrites the result, so the last pack in the list decides. Packs that are open,
    /// open, locked give false, and a null or empty list also gives false.
    /// </summary>
    private bool CheckIfPacksUnlocked()
    {
        bool unlocked = false;
        if (LevelManager.Instance.content != null)
        {
            foreach (ContentPack pack in LevelManager.Instance.content)
            {
                unlocked = !pack.IsLocked;
            }
        }
        return unlocked;
    }

    /// <summary>
    /// Walks the achievement table once and unlocks each entry that is still false locally and
    /// whose counter or flag has reached its threshold. Nothing new unlocks while the current level
    /// belongs to the first collection of the first content pack, or while demoVersion is set. It
    /// needs LevelManager.Instance and, when a level is current, a non-empty content list. OnEnable
    /// and three property setters call it.
    /// </summary>
    public void CheckForAchievements()
    {
        // The first collection of the first pack counts as demo content here. While such a level
        // is current, even entries already earned are not logged.
        if (LevelManager.Instance.CurrentLevel != null && LevelManager.Instance.content[0].levelcollections[0].identifier.Equals(LevelManager.Instance.CurrentLevel.levelCollection.identifier))
        {
            Debug.Log("Demo, no achievements!");
            return;
        }
        
        foreach (Achievement achieve in m_Achievements)
        {
            // Don't unlock if already unlocked.
            if (achieve.m_bAchieved)
            {
                Debug.Log("Already Achieved " + achieve.strName);// already achieved
            }
            else
            {
                // Demo builds still log entries already earned above, but never reach the unlock
                // cases.
                if (demoVersion)
                    continue;

                switch (achieve.e_Achievement)
                {
                    // FREELOADER, the unlock-game case and the pack and DLC cases test a bool set
                    // elsewhere and unlock without passing a value.
                    case AchievementEnum.ACH_FREELOADER:
                        if (m_bAchievedFreeloader)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve);
                            }
                        }
                        break;
                    // All PLAY cases read one counter, so one run can unlock several of them. At
                    // 60 games the 10, 25 and 50 entries unlock and the 75 and higher entries stay
                    // locked.
                    case AchievementEnum.ACH_PLAY_10_LEVELS:
                        if (m_nTotalGamesPlayed >= 10)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTotalGamesPlayed);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_PLAY_25_LEVELS:
                        if (m_nTotalGamesPlayed >= 25)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTotalGamesPlayed);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_PLAY_50_LEVELS:
                        if (m_nTotalGamesPlayed >= 50)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTotalGamesPlayed);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_PLAY_75_LEVELS:
                        if (m_nTotalGamesPlayed >= 75)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTotalGamesPlayed);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_PLAY_100_LEVELS:
                        if (m_nTotalGamesPlayed >= 100)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTotalGamesPlayed);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_PLAY_125_LEVELS:
                        if (m_nTotalGamesPlayed >= 125)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTotalGamesPlayed);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_PLAY_150_LEVELS:
                        if (m_nTotalGamesPlayed >= 150)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTotalGamesPlayed);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_UNLOCK_GAME:
                        // Unless achievements are being cleared, a false flag is worked out again
                        // from the content packs on every run. Once the flag is true it is never
                        // worked out again.
                        if (!clearAchievementsOnEnable && !m_bAchievedUnlockGame)
                            m_bAchievedUnlockGame = CheckIfPacksUnlocked();

                        if (m_bAchievedUnlockGame)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_WIN_1_GOLD:
                        // WIN_1_GOLD and WIN_10_GOLD count gold medals only.
                        if (m_nNumberGoldMedals >= 1)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nNumberGoldMedals);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_WIN_10_GOLD:
                        if (m_nNumberGoldMedals >= 10)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nNumberGoldMedals);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_WIN_10_SILVER:
                        // Gold counts toward silver. With 4 silver and 6 gold the sum reaches 10
                        // and the achievement unlocks, and the silver count 4 is passed as the
                        // value.
                        if (m_nNumberSilverMedals >= 10 || (m_nNumberSilverMedals + m_nNumberGoldMedals) >= 10)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nNumberSilverMedals);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_WIN_10_BRONZE:
                        // Any mix of medals counts toward bronze. 3 bronze, 3 silver and 4 gold
                        // make 10. While no counter is negative, the first two tests are covered
                        // by the third.
                        if (m_nNumberBronzeMedals >= 10 || (m_nNumberSilverMedals + m_nNumberBronzeMedals) >= 10 || (m_nNumberSilverMedals + m_nNumberBronzeMedals + m_nNumberGoldMedals) >= 10)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nNumberBronzeMedals);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COMPLETE_PACK_1:
                        if (m_bAchievedCompletePack1)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COMPLETE_PACK_2:
                        if (m_bAchievedCompletePack2)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COMPLETE_PACK_3:
                        if (m_bAchievedCompletePack3)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COMPLETE_PACK_4:
                        if (m_bAchievedCompletePack4)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COMPLETE_PACK_5:
                        if (m_bAchievedCompletePack5)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COMPLETE_PACK_6:
                        if (m_bAchievedCompletePack6)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COLLECT_25_MEDALS:
                        // The COLLECT cases read the separate TotalMedals counter, not the sum of
                        // the three colour counters.
                        if (m_nTotalMedals >= 25)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTotalMedals);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COLLECT_50_MEDALS:
                        if (m_nTotalMedals >= 50)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTotalMedals);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COLLECT_75_MEDALS:
                        if (m_nTotalMedals >= 75)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTotalMedals);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COLLECT_100_MEDALS:
                        if (m_nTotalMedals >= 100)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTotalMedals);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COLLECT_125_MEDALS:
                        if (m_nTotalMedals >= 125)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTotalMedals);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_BRONZE_IN_150_LEVELS:
                        // The same any-mix rule as WIN_10_BRONZE, with 150 as the bar. 50 bronze,
                        // 60 silver and 40 gold unlock it. The value passed is the separate
                        // bronzeOrHigher counter.
                        if (m_nNumberBronzeMedals >= 150 || (m_nNumberBronzeMedals + m_nNumberSilverMedals) >= 150 || (m_nNumberBronzeMedals + m_nNumberSilverMedals + m_nNumberGoldMedals) >= 150)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nBronzeOrHigher);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_SILVER_IN_150_LEVELS:
                        // Silver plus gold must reach 150, as with 100 silver and 50 gold. The
                        // value passed is silverOrHigher.
                        if (m_nNumberSilverMedals >= 150 || (m_nNumberSilverMedals + m_nNumberGoldMedals) >= 150)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nSilverOrHigher);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_GOLD_IN_150_LEVELS:
                        // Gold alone must reach 150.
                        if (m_nNumberGoldMedals >= 150)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nNumberGoldMedals);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_EXPAND_100:
                        // The EXPAND and SHRINK cases compare against 100, 1000 and 10000. Their
                        // setters do not rerun this method, so a crossing is seen only on a later
                        // run.
                        if (m_nTimesExpanded >= 100)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTimesExpanded);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_EXPAND_1000:
                        if (m_nTimesExpanded >= 1000)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTimesExpanded);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_EXPAND_10000:
                        if (m_nTimesExpanded >= 10000)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTimesExpanded);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_SHRINK_100:
                        if (m_nTimesShrunk >= 100)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                Debug.Log("!!");
                                UnlockAchievement(achieve, m_nTimesShrunk);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_SHRINK_1000:
                        if (m_nTimesShrunk >= 1000)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTimesShrunk);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_SHRINK_10000:
                        if (m_nTimesShrunk >= 10000)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve, m_nTimesShrunk);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COMPLETE_IMPECCABALL_PACK:
                        if (m_bAchievedCompleteDLC1)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COMPLETE_INCREDIBALL_PACK:
                        if (m_bAchievedCompleteDLC2)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COMPLETE_IMPOSSIBALL_PACK:
                        if (m_bAchievedCompleteDLC3)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COLLECT_IMPECCABALL_MEDALS:
                        // The COLLECT DLC cases read the _Medals flags, not any counter.
                        if (m_bAchievedCompleteDLC1_Medals)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COLLECT_INCREDIBALL_MEDALS:
                        if (m_bAchievedCompleteDLC2_Medals)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve);
                            }
                        }
                        break;
                    case AchievementEnum.ACH_COLLECT_IMPOSSIBALL_MEDALS:
                        if (m_bAchievedCompleteDLC3_Medals)
                        {
                            // Don't unlock if already unlocked.
                            if (achieve.m_bAchieved)
                            {
                                Debug.Log("Already Achieved " + achieve.strName);// already achieved
                            }
                            else
                            {
                                UnlockAchievement(achieve);
                            }
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Runs every frame. It asks Steam for current stats until a request is accepted, and the
    /// answer arrives later in OnUserStatsReceived. While m_bStoreStats is set it also pushes all
    /// seven counters.
    /// </summary>
    void Update()
    {
        if (!m_bRequestedStats)
        {
            // Request our stats.
            bool bSuccess = SteamUserStats.RequestCurrentStats();

            // If this returned false, just ask again later.
            m_bRequestedStats = bSuccess;
        }

        if (m_bStoreStats)
        {
            // Store stats in the Steam database.

            SteamUserStats.SetStat("NumGames", m_nTotalGamesPlayed);
            // These literal names must match the StatEnum names that SetStat sends. All seven
            // values are set before one StoreStats call, so they reach Steam together.
            SteamUserStats.SetStat("TotalMedals", m_nTotalMedals);
            SteamUserStats.SetStat("TotalGoldMedals", m_nNumberGoldMedals);
            SteamUserStats.SetStat("TotalSilverMedals", m_nNumberSilverMedals);
            SteamUserStats.SetStat("TotalBronzeMedals", m_nNumberBronzeMedals);
            SteamUserStats.SetStat("TimesExpanded", m_nTimesExpanded);
            SteamUserStats.SetStat("TimesShrunk", m_nTimesShrunk);

            // If Steam later rejects a store, the answer comes to OnUserStatsStored, and that does
            // not raise the flag again.
            bool bSuccess = SteamUserStats.StoreStats();
            // If this failed, we never sent anything to the server, try
            // again later.
            m_bStoreStats = !bSuccess;
        }
    }

    /// <summary>
    /// Clears each achievement on Steam by its enum name, then resets stats. The local m_bAchieved
    /// flags do not change, so entries read earlier as unlocked still count as unlocked until the
    /// next stats load.
    /// </summary>
    public void ClearAll()
    {
        foreach (Achievement achieve in m_Achievements)
        {
            ClearAchievement(achieve.e_Achievement.ToString());
        }

        ResetAllStats();
    }

    /// <summary>
    /// Returns early when the local flag already says unlocked. Otherwise it sets the achievement
    /// on Steam and reads the flag back into the entry whether or not the set succeeded. On success
    /// it raises m_bStoreStats and stores at once, so Update stores again on the next frame.
    /// </summary>
    public void UnlockAchievement(Achievement achievement, float achievementValue)
    {
        if (achievement.m_bAchieved)
        {
            Debug.Log("Already achieved");
            return;
        }
            
        string achievementString = achievement.e_Achievement.ToString();
        bool bSuccess = SteamUserStats.SetAchievement(achievementString);
        // Refreshes achievement.m_bAchieved from Steam, so later check runs in the same session
        // skip this entry.
        GetAchievement(achievement, achievementValue);

        if (bSuccess)
        {
            m_bStoreStats = true;
            StoreStats();
        }
    }

    /// <summary>
    /// Same steps as the overload above. Passing achievement.m_bAchieved only selects the bool
    /// overload of GetAchievement.
    /// </summary>
    public void UnlockAchievement(Achievement achievement)
    {
        if (achievement.m_bAchieved)
        {
            return;
        }
            
        string achievementString = achievement.e_Achievement.ToString();
        bool bSuccess = SteamUserStats.SetAchievement(achievementString);
        GetAchievement(achievement, achievement.m_bAchieved);

        if (bSuccess)
        {
            m_bStoreStats = true;
            StoreStats();
        }
    }

    /// <summary>
    /// Sets the achievement on Steam by its raw name. No local entry changes and nothing is stored,
    /// so the change needs a later StoreStats to reach the server.
    /// </summary>
    public void SetAchievement(string achievement)
    {
        SteamUserStats.SetAchievement(achievement);
    }

    /// <summary>
    /// Reads the unlocked flag from Steam straight into the entry's field through the out argument,
    /// then calls StoreStats.
    /// </summary>
    public void GetAchievement(Achievement achievement, float achievementValue)
    {
        string achievementString = achievement.e_Achievement.ToString();
        SteamUserStats.GetAchievement(achievementString, out achievement.m_bAchieved);

        StoreStats();
    }

    /// <summary>
    /// Same as the overload above.
    /// </summary>
    public void GetAchievement(Achievement achievement, bool achieved)
    {
        string achievementString = achievement.e_Achievement.ToString();
        SteamUserStats.GetAchievement(achievementString, out achievement.m_bAchieved);

        StoreStats();
    }

    /// <summary>
    /// The result is not read. Only the Update path retries a store that Steam refuses.
    /// </summary>
    public void StoreStats()
    {
        SteamUserStats.StoreStats();
    }

    /// <summary>
    /// The result is not read. Update's own request loop is the one that retries.
    /// </summary>
    public void RequestCurrentStats()
    {
        SteamUserStats.RequestCurrentStats();
    }

    /// <summary>
    /// Scans all seven entries and keeps the last match. An enum value with no entry gives a fresh
    /// Stat with id 0 and an empty display name.
    /// </summary>
    public Stat StatLookup(StatEnum statEnum)
    {
        Stat foundStat = new Stat();
        foreach (Stat stat in m_Stats)
        {
            if (statEnum == stat.API_Name)
            {
                foundStat = stat;
            }
        }
        return foundStat;
    }

    /// <summary>
    /// Copies the matching local counter to Steam under the enum's name without storing, so the
    /// server sees the value only after a StoreStats. An undefined enum value falls to default and
    /// sets nothing.
    /// </summary>
    public void SetStat(StatEnum statEnum)
    {
        switch (statEnum)
        {
            case StatEnum.NumGames:
                {
                    SteamUserStats.SetStat(statEnum.ToString(), m_nTotalGamesPlayed);
                    break;
                }
            case StatEnum.TotalMedals:
                {
                    SteamUserStats.SetStat(statEnum.ToString(), m_nTotalMedals);
                    break;
                }
            case StatEnum.TotalGoldMedals:
                {
                    SteamUserStats.SetStat(statEnum.ToString(), m_nNumberGoldMedals);
                    break;
                }
            case StatEnum.TotalSilverMedals:
                {
                    SteamUserStats.SetStat(statEnum.ToString(), m_nNumberSilverMedals);
                    break;
                }
            case StatEnum.TotalBronzeMedals:
                {
                    SteamUserStats.SetStat(statEnum.ToString(), m_nNumberBronzeMedals);
                    break;
                }
            case StatEnum.TimesExpanded:
                {
                    SteamUserStats.SetStat(statEnum.ToString(), m_nTimesExpanded);
                    break;
                }
            case StatEnum.TimesShrunk:
                {
                    SteamUserStats.SetStat(statEnum.ToString(), m_nTimesShrunk);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Same mapping as above, keyed by the Stat's API_Name. Its id and display name are not read.
    /// </summary>
    public void SetStat(Stat stat)
    {
        switch (stat.API_Name)
        {
            case StatEnum.NumGames:
                {
                    SteamUserStats.SetStat(stat.API_Name.ToString(), m_nTotalGamesPlayed);
                    break;
                }
            case StatEnum.TotalMedals:
                {
                    SteamUserStats.SetStat(stat.API_Name.ToString(), m_nTotalMedals);
                    break;
                }
            case StatEnum.TotalGoldMedals:
                {
                    SteamUserStats.SetStat(stat.API_Name.ToString(), m_nNumberGoldMedals);
                    break;
                }
            case StatEnum.TotalSilverMedals:
                {
                    SteamUserStats.SetStat(stat.API_Name.ToString(), m_nNumberSilverMedals);
                    break;
                }
            case StatEnum.TotalBronzeMedals:
                {
                    SteamUserStats.SetStat(stat.API_Name.ToString(), m_nNumberBronzeMedals);
                    break;
                }
            case StatEnum.TimesExpanded:
                {
                    SteamUserStats.SetStat(stat.API_Name.ToString(), m_nTimesExpanded);
                    break;
                }
            case StatEnum.TimesShrunk:
                {
                    SteamUserStats.SetStat(stat.API_Name.ToString(), m_nTimesShrunk);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Sends the local counter plus one to Steam and leaves the field itself unchanged. With
    /// TimesShrunk at 5, Steam gets 6 while the field still reads 5. Nothing is stored here.
    /// </summary>
    public void SetAndIncrementStat(StatEnum statEnum, float value)
    {
        switch (statEnum)
        {
            case StatEnum.NumGames:
                {
                    SteamUserStats.SetStat(statEnum.ToString(), m_nTotalGamesPlayed + 1);
                    break;
                }
            case StatEnum.TotalMedals:
                {
                    SteamUserStats.SetStat(statEnum.ToString(), m_nTotalMedals + 1);
                    break;
                }
            case StatEnum.TotalGoldMedals:
                {
                    SteamUserStats.SetStat(statEnum.ToString(), m_nNumberGoldMedals + 1);
                    break;
                }
            case StatEnum.TotalSilverMedals:
                {
                    SteamUserStats.SetStat(statEnum.ToString(), m_nNumberSilverMedals + 1);
                    break;
                }
            case StatEnum.TotalBronzeMedals:
                {
                    SteamUserStats.SetStat(statEnum.ToString(), m_nNumberBronzeMedals + 1);
                    break;
                }
            case StatEnum.TimesExpanded:
                {
                    SteamUserStats.SetStat(statEnum.ToString(), m_nTimesExpanded + 1);
                    break;
                }
            case StatEnum.TimesShrunk:
                {
                    SteamUserStats.SetStat(statEnum.ToString(), m_nTimesShrunk + 1);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Clears the achievement on the Steam client only. Local flags stay as they were.
    /// </summary>
    public void ClearAchievement(string achievement)
    {
        SteamUserStats.ClearAchievement(achievement);
    }

    // Achievement Icon
    public void GetAchievementIcon(string achievement)
    {
        // Steam returns 0 when it has no image for the achievement yet. Then nothing changes here
        // and m_Icon keeps its earlier texture.
        int iIcon = SteamUserStats.GetAchievementIcon(achievement);
        if (iIcon != 0)
        {
            uint ImageWidth;
            uint ImageHeight;
            bool bSuccess = Steamworks.SteamUtils.GetImageSize(iIcon, out ImageWidth, out ImageHeight);
            // A failed size query or a zero width or height also leaves the texture as it was.
            if (bSuccess && ImageWidth > 0 && ImageHeight > 0)
            {
                // Four bytes per pixel in RGBA order, so a 64 by 64 icon needs 16384 bytes. The
                // same size is passed to Steam as the buffer length.
                byte[] Image = new byte[ImageWidth * ImageHeight * 4];
                bSuccess = Steamworks.SteamUtils.GetImageRGBA(iIcon, Image, (int)(ImageWidth * ImageHeight * 4));
                if (bSuccess)
                {
                    // RGBA32 matches the byte layout. The texture has no mipmaps, and the last
                    // argument marks it linear.
                    m_Icon = new Texture2D((int)ImageWidth, (int)ImageHeight, TextureFormat.RGBA32, false, true);
                    m_Icon.LoadRawTextureData(Image);
                    // Apply uploads the loaded bytes to the GPU, so the texture shows them only
                    // after this call.
                    m_Icon.Apply();
                }
            }
        }
    }

    // AchievementProgress Stuff
    public void GetAchievementProgress(string achievement, uint currentProgress, uint maxProgress)
    {
        // Shows Steam's progress notice for the achievement, such as 3 of 10, without unlocking
        // it. Steam then reports a progress store to OnUserAchievementStored.
        SteamUserStats.IndicateAchievementProgress(achievement, currentProgress, maxProgress);
    }

    public void GetAchievementProgress(string achievement, float currentProgress, float maxProgress)
    {
        // The casts drop the fraction, so 2.9 of 10.0 shows as 2 of 10.
        uint currentProgressInt = (uint)currentProgress;
        uint maxProgressInt = (uint)maxProgress;

        SteamUserStats.IndicateAchievementProgress(achievement, currentProgressInt, maxProgressInt);
    }

    public void ResetAllStats()
    {
        // Passing false keeps the achievements; ClearAll clears those one by one.
        SteamUserStats.ResetAllStats(false);
    }

    /// <summary>
    /// Starts the posting chain. A score above 0 starts the board lookup, and
    /// OnLeaderboardFindResult posts the score once Steam answers.
    /// </summary>
    public void PrepPostToLeaderboard(string leaderboardName, float value)
    {
        // Make sure userstats are up to date
        RequestCurrentStats();

        // Scores of 0 or less are not posted.
        if (value <= 0)
        {
            Debug.Log("Score <= 0, this is not valid... Cheater!");
        }
        else
        {
            FindOrCreateLeaderboard( leaderboardName );
            // Assigning the score after the request still works, because the result handler only
            // runs on a later callback dispatch. A second prep before that answer replaces both
            // the pending lookup and this value.
            leaderboardValue = value;
        }
    }

    /// <summary>
    /// Uploads to whichever board was found last. The same check as in the prep step keeps scores
    /// of 0 or less out.
    /// </summary>
    public void PostToLeaderboard(float value)
    {
        if (value <= 0)
        {
            Debug.Log("Score <= 0, this is not valid... Cheater!");
        }
        else
        {
            UploadLeaderboardScore(value);
        }
    }

    // Leaderboard Functions
    private void FindOrCreateLeaderboard(string leaderboardName)
    {
        // The ascending sort and numeric display apply only when Steam creates the board. An
        // existing board keeps its own settings.
        SteamAPICall_t findLeaderboard = SteamUserStats.FindOrCreateLeaderboard(leaderboardName,
            ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending,
            ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
        LeaderboardFindResult.Set(findLeaderboard);
    }

    /// <summary>
    /// Finds a board without creating one. It reports through the same handler, so a board found
    /// here also gets leaderboardValue posted.
    /// </summary>
    private void FindLeadboard(string leaderboardName)
    {
        SteamAPICall_t findLeaderboard = SteamUserStats.FindLeaderboard(leaderboardName);
        LeaderboardFindResult.Set(findLeaderboard);
    }

    /// <summary>
    /// The float score is cut to an int, so 12.9 posts 12. KeepBest keeps the player's earlier
    /// entry when it ranks better under the board's sort, and on an ascending board the lower
    /// number wins. The details array goes with a count of 0, so no detail values are sent.
    /// </summary>
    private void UploadLeaderboardScore(float score)
    {
        int[] details = new int[1];

        SteamAPICall_t leaderboardScoreUploaded = SteamUserStats.UploadLeaderboardScore(m_SteamLeaderboard,
            ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest,
            (int)score,
            details, 0);

        LeaderboardScoreUploaded.Set(leaderboardScoreUploaded);

        Debug.Log("m_SteamLeaderboard: " + m_SteamLeaderboard);
    }

    private void DownloadLeaderboardEntries() // Gets the top of the leaderboard
    {
        // Requests global ranks 1 through 5. The handle arrives in OnLeaderboardScoresDownloaded.
        SteamAPICall_t downloadLeaderboardEntries = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 5);
        LeaderboardScoresDownloaded.Set(downloadLeaderboardEntries);
    }

    private void DownloadLeaderboardEntriesForUsers()
    {
        // Asks only for the local user's own entry.
        CSteamID[] users = { SteamUser.GetSteamID() };// you can add IDs for your friends here...
        SteamAPICall_t downloadLeaderboardEntriesForUsers = SteamUserStats.DownloadLeaderboardEntriesForUsers(m_SteamLeaderboard, users, users.Length);
        LeaderboardScoresDownloaded.Set(downloadLeaderboardEntriesForUsers);
    }

    private void GetDownloadedLeaderboardEntry()
    {
        LeaderboardEntry_t received;
        // Reads the first downloaded entry into a local without detail values. The entry is
        // dropped when the method returns.
        SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, 0, out received, null, 0);
        // Use LeaderboardEntry_t to print the results on-screen or use the data in-game
    }

    /// <summary>
    /// The result arrives in OnLeaderboardUGCSet, which does nothing with it.
    /// </summary>
    private void AttachLeaderboardUGC()
    {
        SteamAPICall_t attachLeaderboardUGC = SteamUserStats.AttachLeaderboardUGC(m_SteamLeaderboard, UGCHandle_t.Invalid);
        LeaderboardUGCSet.Set(attachLeaderboardUGC);
    }

    /// <summary>
    /// The count arrives in OnNumberOfCurrentPlayers, which does not read it.
    /// </summary>
    private void GetNumberOfCurrentPlayers()
    {
        SteamAPICall_t getNumberOfCurrentPlayers = SteamUserStats.GetNumberOfCurrentPlayers();
        NumberOfCurrentPlayers.Set(getNumberOfCurrentPlayers);
    }

    /// <summary>
    /// The answer goes to OnGlobalAchievementPercentagesReady, which does nothing with it.
    /// </summary>
    private void RequestGlobalAchievementPercentages()
    {
        SteamAPICall_t requestGlobalAchievementPercentages = SteamUserStats.RequestGlobalAchievementPercentages();
        GlobalAchievementPercentagesReady.Set(requestGlobalAchievementPercentages);
    }

    /// <summary>
    /// daysHistory sets how many past days of global stat history Steam returns. The handler does
    /// nothing with the result.
    /// </summary>
    private void RequestGlobalStats(int daysHistory)
    {
        SteamAPICall_t requestGlobalStats = SteamUserStats.RequestGlobalStats(daysHistory);
        GlobalStatsReceived.Set(requestGlobalStats);
    }

    // Callbacks
    private void OnUserStatsReceived(UserStatsReceived_t pCallBack, bool bIOFailure)
    {
        // The expected id depends on demoVersion, so a demo build ignores loads for the full game
        // and the other way round. Both ids come from SteamTest.
        ulong gameID = 0;
        if (demoVersion)
            gameID = SteamTest.demoGameID;
        else
            gameID = SteamTest.mainGameID;

        if (pCallBack.m_nGameID == gameID)
        {
            // Any other result, such as a failed load, leaves every field and flag as it was.
            if (pCallBack.m_eResult == EResult.k_EResultOK)
            {
                //Get info from Steam
                m_bStatsValid = true;

                // load achievements
                foreach (Achievement achievement in m_Achievements)
                {
                    // The flag is written straight into the table entry. When the read fails, the
                    // name stays as it was, which on a first load is the enum name.
                    bool bSuccess = SteamUserStats.GetAchievement(achievement.e_Achievement.ToString(), out achievement.m_bAchieved);
                    if (bSuccess)
                    {
                        // Steam's "name" attribute is the display name shown to players, so
                        // strName stops being the API name here. Code that needs the API name must
                        // use e_Achievement.
                        achievement.strName = SteamUserStats.GetAchievementDisplayAttribute(achievement.e_Achievement.ToString(), "name");
                    }
                }

                //stats
                SteamUserStats.GetStat("NumGames", out m_nTotalGamesPlayed);

                // Like NumGames above, each counter loads straight into its field, not through a
                // property, so no achievement check runs after a load.
                SteamUserStats.GetStat("TotalMedals", out m_nTotalMedals);

                SteamUserStats.GetStat("TotalGoldMedals", out m_nNumberGoldMedals);

                SteamUserStats.GetStat("TotalSilverMedals", out m_nNumberSilverMedals);

                SteamUserStats.GetStat("TotalBronzeMedals", out m_nNumberBronzeMedals);

                SteamUserStats.GetStat("TimesExpanded", out m_nTimesExpanded);

                SteamUserStats.GetStat("TimesShrunk", out m_nTimesShrunk);
            }
        }
    }

    /// <summary>
    /// This one-argument form is the Callback through which Steam answers RequestCurrentStats, and
    /// OnUserStatsStored replays a load through it; it repeats the handler above step for step.
    /// </summary>
    private void OnUserStatsReceived(UserStatsReceived_t pCallBack)
    {
        ulong gameID = 0;
        if (demoVersion)
            gameID = SteamTest.demoGameID;
        else
            gameID = SteamTest.mainGameID;

        if (pCallBack.m_nGameID == gameID)
        {
            // Only an OK result loads anything. OnUserStatsStored builds exactly such a result to
            // force a reload.
            if (pCallBack.m_eResult == EResult.k_EResultOK)
            {
                //Get info from Steam
                m_bStatsValid = true;

                // load achievements
                foreach (Achievement achievement in m_Achievements)
                {
                    bool bSuccess = SteamUserStats.GetAchievement(achievement.e_Achievement.ToString(), out achievement.m_bAchieved);
                    if (bSuccess)
                    {
                        achievement.strName = SteamUserStats.GetAchievementDisplayAttribute(achievement.e_Achievement.ToString(), "name");
                    }
                }

                //stats
                SteamUserStats.GetStat("NumGames", out m_nTotalGamesPlayed);

                SteamUserStats.GetStat("TotalMedals", out m_nTotalMedals);

                SteamUserStats.GetStat("TotalGoldMedals", out m_nNumberGoldMedals);

                SteamUserStats.GetStat("TotalSilverMedals", out m_nNumberSilverMedals);

                SteamUserStats.GetStat("TotalBronzeMedals", out m_nNumberBronzeMedals);

                SteamUserStats.GetStat("TimesExpanded", out m_nTimesExpanded);

                SteamUserStats.GetStat("TimesShrunk", out m_nTimesShrunk);
            }
        }
    }

    /// <summary>
    /// Only a store rejected with InvalidParam starts a reload. Success and other failures are
    /// ignored.
    /// </summary>
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        ulong gameID = 0;
        if (demoVersion)
            gameID = SteamTest.demoGameID;
        else
            gameID = SteamTest.mainGameID;

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)gameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                // Fake up a callback here so that we re-load the values.
                var callback = new UserStatsReceived_t();
                callback.m_eResult = Steamworks.EResult.k_EResultOK;
                // The id is set to the expected one so the reload passes the game check.
                callback.m_nGameID = gameID;
                OnUserStatsReceived(callback);
            }
        }
    }

    /// <summary>
    /// Fires for each stored achievement and for each progress notice. Nothing is done in either
    /// case.
    /// </summary>
    private void OnUserAchievementStored(UserAchievementStored_t pCallback)
    {
        ulong gameID = 0;
        if (demoVersion)
            gameID = SteamTest.demoGameID;
        else
            gameID = SteamTest.mainGameID;

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)gameID == (ulong)pCallback.m_nGameID)
        {
            if (0 == pCallback.m_nMaxProgress)
            {
                // Achievement fully unlocked, nothing more to do.
            }
        }
    }

    /// <summary>
    /// Runs when a lookup from either find method answers. A found board becomes m_SteamLeaderboard
    /// and gets leaderboardValue posted. When no board is found nothing is posted, and the held
    /// score waits for the next find.
    /// </summary>
    private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
    {
        if (pCallback.m_bLeaderboardFound != 0)
        {
            m_SteamLeaderboard = pCallback.m_hSteamLeaderboard;
            PostToLeaderboard( leaderboardValue );
        }
    }

    /// <summary>
    /// Keeps the entries handle for GetDownloadedLeaderboardEntry. Both download methods report
    /// here.
    /// </summary>
    private void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
    {
        m_SteamLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;
    }

    private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
    {
        Debug.Log("OnLeaderboardScoreUploaded --> [" + 1106 + " - LeaderboardScoreUploaded] -  pCallback.m_bSuccess: " + pCallback.m_bSuccess + " --  pCallback.m_hSteamLeaderboard: " + pCallback.m_hSteamLeaderboard + " --  pCallback.m_nScore: " + pCallback.m_nScore + " --  pCallback.m_bScoreChanged: " + pCallback.m_bScoreChanged + " --  pCallback.m_nGlobalRankNew: " + pCallback.m_nGlobalRankNew + " --  pCallback.m_nGlobalRankPrevious: " + pCallback.m_nGlobalRankPrevious);


        // bIOFailure covers only failures to reach Steam. pCallback.m_bSuccess is logged above but
        // not tested.
        if (bIOFailure)
        {
            Debug.Log("Could not upload to steam");
        }
        else
        {
            Debug.Log("Uploaded score: " + pCallback.m_nScore + " to leaderboard");
        }
        
        // Counts every answered upload, success or not, before handing control to
        // AchievementManager. AchievementManager.GetInstance must return an instance at this
        // point.
        uploadStatus++;
        AchievementManager.GetInstance().UploadSteamLeaderboards();

    }

    /// <summary>
    /// Kept so the call result has a target.
    /// </summary>
    private void OnNumberOfCurrentPlayers(NumberOfCurrentPlayers_t pCallback, bool bIOFailure)
    {
    }

    private void OnUserStatsUnloaded(UserStatsUnloaded_t pCallback)
    {
        // Payload is steam id, we don't care about this one.
    }

    /// <summary>
    /// Steam sends this when an icon that GetAchievementIcon could not yet return has loaded.
    /// Nothing here fetches the icon again.
    /// </summary>
    private void OnUserAchievementIconFetched(UserAchievementIconFetched_t pCallback)
    {
    }

    /// <summary>
    /// The call result needs a target. The percentages are not read.
    /// </summary>
    private void OnGlobalAchievementPercentagesReady(GlobalAchievementPercentagesReady_t pCallback, bool bIOFailure)
    {
    }

    private void OnLeaderboardUGCSet(LeaderboardUGCSet_t pCallback, bool bIOFailure)
    {
    }

    /// <summary>
    /// The call result needs a target. The global stats are not read.
    /// </summary>
    private void OnGlobalStatsReceived(GlobalStatsReceived_t pCallback, bool bIOFailure)
    {
    }
}
