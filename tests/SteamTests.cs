/*
 * Checks what the game reports to Steam and to Social as levels are completed and played, packs
 * are unlocked and the store is opened. Each test builds a menu scene with MenuScene.Build and
 * marks levels done with MenuScene.Complete or plays one through Play. Results are read back
 * through BoardScore for leaderboards, Achieved and Stat for Steam user stats, and Reports for
 * Social progress. Steam ownership and client state are set before a build where a test needs
 * them.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 13 to 15: content locks and the store, achievements and stats, leaderboards.
/// </summary>
public class SteamTests : GameTest {
	/// <summary>
	/// The best score on the named board as Steam hands it back, -1 when there is no such board.
	/// </summary>
	static int BoardScore(string name) {
		// Stays -1 when the board is not found or its first entry cannot be read.
		int score = -1;
		CallResult<LeaderboardScoresDownloaded_t> download = CallResult<LeaderboardScoresDownloaded_t>.Create((d, failure) => {
			LeaderboardEntry_t entry;
			if (SteamUserStats.GetDownloadedLeaderboardEntry(d.m_hSteamLeaderboardEntries, 0, out entry, null, 0)) score = entry.m_nScore;
		});
		CallResult<LeaderboardFindResult_t> find = CallResult<LeaderboardFindResult_t>.Create((r, failure) => {
			if (r.m_bLeaderboardFound != 0) download.Set(SteamUserStats.DownloadLeaderboardEntries(r.m_hSteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 1));
		});
		// Two RunCallbacks are needed: the first delivers the find result, whose handler starts
		// the download, and the second delivers the download; with only one, score stays -1.
		find.Set(SteamUserStats.FindLeaderboard(name));
		SteamAPI.RunCallbacks();
		SteamAPI.RunCallbacks();
		return score;
	}

	static bool Achieved(string name) {
		bool achieved;
		SteamUserStats.GetAchievement(name, out achieved);
		return achieved;
	}

	static int Stat(string name) {
		int value;
		SteamUserStats.GetStat(name, out value);
		return value;
	}

	/// <summary>
	/// Plays the level for the given time until the ball reaches its End, and waits for the
	/// completion.
	/// </summary>
	static void Play(MenuScene s, LevelInfo level, float seconds) {
		// As the level list's play does.
		s.level.levelManager.LoadLevel(level);
		// The buttons are on and the direction is held at (1, 0) for the given seconds. That time
		// becomes the level time, as the leaderboard test shows with 2.5 s posted as 250.
		s.level.inGameButtons.Enable();
		s.level.gamepad.Direction.SetValue(1f, 0f);
		Run(seconds);
		s.level.ReachEnd();
		Run(1.1f);
	}

	[Fact]
	public void CompletingALevelPackSetsItsAchievementAndTheMedalTotalsWithoutTutorials() {
		// With the main game owned and demoVersion off, ACH_UNLOCK_GAME is set within the first
		// 0.1 s.
		SteamApps.SetOwnership(SteamTest.mainGameID);
		Social.reportedProgress.Clear();
		MenuScene s = null;
		Engine.Build(() => {
			s = MenuScene.Build();
			s.stats.demoVersion = false;
		});
		Run(0.1f);
		Assert.True(Achieved("ACH_UNLOCK_GAME"));
		LevelCollection tutorials = s.collections[0], pack1 = s.collections[1];
		for (int i = 0; i < 3; i++) {
			MenuScene.Complete(tutorials[i], 1f, LevelInfo.AwardType.Gold);
			// Pack 1's first three levels take 2, 5 and 8 s with award values 1, 2 and 3 in turn.
			// The tutorials' golds are what the medal totals must leave out.
			MenuScene.Complete(pack1[i], 2f + 3f * i, (LevelInfo.AwardType)(i + 1));
		}
		MenuScene.Complete(s.collections[2][0], 20f, LevelInfo.AwardType.None);

		// The first collection of the first pack earns nothing while one of its levels is played.
		Play(s, tutorials[3], 1f);
		Assert.False(Achieved("ACH_FREELOADER"));
		Assert.False(Achieved("ACH_WIN_1_GOLD"));

		Play(s, pack1[3], 2f);
		Assert.True(Achieved("ACH_COMPLETE_PACK_1"));
		Assert.True(Achieved("ACH_FREELOADER"));
		Assert.True(Achieved("ACH_WIN_1_GOLD"));
		Assert.False(Achieved("ACH_COMPLETE_PACK_2"));
		Run(0.1f);
		// Four medals, one for each of pack 1's four levels; the tutorial golds and collection 2's
		// None award add none.
		Assert.Equal(4, Stat("TotalMedals"));
		Assert.Equal(2, Stat("TotalGoldMedals"));
		Assert.Equal(1, Stat("TotalBronzeMedals"));
		Assert.Contains(new KeyValuePair<string, double>("GOOGLE_PLAY_ACHIEVEMENT_GET_GOLD", 100.0), Social.reportedProgress);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Counts only reports at exactly 100.0 for the id, so partial progress is ignored and a
	/// repeated completion would count 2.
	/// </summary>
	static int Reports(string id) {
		return Social.reportedProgress.FindAll(p => p.Key == id && p.Value == 100.0).Count;
	}

	[Fact]
	public void GrowAndShrinkCountsHitTheirExactThresholdsAndLevelStartsCountLevelsPlayed() {
		// An earlier session left a stat in Steam: the game loads it once Steam answers.
		SteamAPI.Init();
		// Steam already holds TimesShrunk 98 before the menu is built, so the 98 read below comes
		// from Steam.
		SteamUserStats.SetStat("TimesShrunk", 98);
		Social.reportedProgress.Clear();
		MenuScene s = MenuScene.Build();
		Run(0.1f);
		Assert.Equal(98, s.stats.timesShrunk);

		// Tutorial levels are not counted: 4 of them and 6 others make 6 levels played.
		for (int i = 0; i < 10; i++) {
			// i / 4 picks the collection and i % 4 the level: i = 9 is collections[2][1], and i
			// from 0 to 3 covers the tutorials.
			MenuScene.Complete(s.collections[i / 4][i % 4], 9f, LevelInfo.AwardType.Bronze);
		}
		// The check happens at a level load. After i 0 to 9 there is no report; after i 10 to 13,
		// collections[2][2] to collections[3][1], it is reported once.
		s.level.levelManager.LoadLevel(s.collections[3][0]);
		Assert.Equal(0, Reports("GOOGLE_PLAY_ACHIEVEMENT_PLAY_10_LEVELS"));
		for (int i = 10; i < 14; i++) {
			MenuScene.Complete(s.collections[i / 4][i % 4], 9f, LevelInfo.AwardType.Bronze);
		}
		s.level.levelManager.LoadLevel(s.collections[3][0]);
		Assert.Equal(1, Reports("GOOGLE_PLAY_ACHIEVEMENT_PLAY_10_LEVELS"));

		Run(0.3f);
		// The four pushes, two up and two down, are each held 0.1 s then released for 0.1 s. They
		// make two grows and two shrinks: grow goes 99, 100, 101 and shrink goes 98, 99, 100, and
		// each counter reports once on reaching 100.
		PlayerPrefs.SetInt("growCounter", 99);
		PlayerPrefs.SetInt("shrinkCounter", 98);
		foreach (float scale in new float[] { 1f, -1f, -1f, 1f }) {
			s.level.gamepad.RightStickY.SetValue(scale);
			Run(0.1f);
			s.level.gamepad.RightStickY.SetValue(0f);
			Run(0.1f);
		}
		Assert.Equal(101, PlayerPrefs.GetInt("growCounter"));
		Assert.Equal(1, Reports("GOOGLE_PLAY_ACHIEVEMENT_EXPAND_100_TIMES"));
		Assert.Equal(1, Reports("GOOGLE_PLAY_ACHIEVEMENT_SHRINK_100_TIMES"));
		Assert.Equal(100, Stat("TimesExpanded"));
		Assert.Equal(100, Stat("TimesShrunk"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ANewBestTimeGoesToTheLevelBoardThenTheGamesPlayedCountToItsBoard() {
		MenuScene s = MenuScene.Build();
		Run(0.1f);
		LevelInfo level = s.collections[1][0];
		// The board name is a three-digit number and the level name; before any play it gives no
		// score, so -1.
		Assert.Equal(-1, BoardScore("001. " + level.name));
		MenuScene.Complete(s.collections[2][1], 5f, LevelInfo.AwardType.Silver);
		Social.reportedScores.Clear();
		// The posted hundredths are the shown time, rounded.
		Play(s, level, 2.5f);
		Assert.Equal(250, BoardScore("001. " + level.name));
		Assert.Equal(2, BoardScore("Number of Games Played"));
		// Steam gets hundredths, so 2.5 s is 250; Google Play gets 2500, thousandths of a second.
		Assert.Equal(new KeyValuePair<string, long>("GOOGLE_PLAY_LEADERBOARD_LEVEL_1", 2500), Assert.Single(Social.reportedScores));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheDemoLocksEveryPackButTutorialsAndOnlyTheFullGamesProfileUnlocksAll() {
		MenuScene s = null;
		Engine.Build(() => {
			s = MenuScene.Build();
			// The flag is set on a build without Steam ownership: both packs stay locked and the
			// flag is cleared.
			s.profile.unlockAllContent = true;
		});
		Run(0.1f);
		Assert.False(s.tutorials.IsLocked);
		Assert.True(s.main.IsLocked);
		Assert.True(s.dlc.IsLocked);
		Assert.False(s.profile.unlockAllContent);
		Assert.False(SteamTest.Instance.dlcBought);

		Engine.Reset();
		SteamApps.SetOwnership(SteamTest.mainGameID);
		s = MenuScene.Build();
		Run(0.1f);
		Assert.True(s.main.IsLocked);
		Assert.True(s.dlc.IsLocked);

		Engine.Reset();
		Engine.Build(() => {
			s = MenuScene.Build();
			// In the build after SetOwnership the flag unlocks both packs; reset to defaults, main
			// locks again while dlc stays open.
			s.profile.unlockAllContent = true;
		});
		Run(0.1f);
		Assert.False(s.main.IsLocked);
		Assert.False(s.dlc.IsLocked);
		s.main.ResetLockStateToDefault();
		s.dlc.ResetLockStateToDefault();
		Assert.True(s.main.IsLocked);
		Assert.False(s.dlc.IsLocked);
	}

	[Fact]
	public void UnlockingAPackHidesTheOneItReplacesAndCountsAsBuyingTheGame() {
		Social.reportedProgress.Clear();
		MenuScene s = null;
		Engine.Build(() => {
			s = MenuScene.Build();
			s.main.hideOnUnlock = s.tutorials;
			s.main.achievementId = "iO.achUnlockGame";
		});
		Run(0.1f);
		LevelManager manager = s.level.levelManager;
		Assert.True(s.collections[1].IsLocked);
		s.collections[1].packs.Add(s.tutorials);
		Assert.False(s.collections[1].IsLocked);
		Assert.False(s.tutorials.IsHidden);
		Assert.Equal(10, manager.GetLevelCollectionCount());
		Assert.Equal(0, Reports("GOOGLE_PLAY_ACHIEVEMENT_UNLOCK_GAME"));

		// Unlocking main by name hides tutorials, its hideOnUnlock. The count drops from 10 to 9,
		// index 0 becomes collection 1, and the unlock-game achievement is set and reported once.
		manager.SetContentPackLockedState("main", false);
		Assert.True(s.tutorials.IsHidden);
		Assert.Equal(9, manager.GetLevelCollectionCount());
		Assert.Same(s.collections[1], manager.GetLevelCollection(0));
		Assert.True(s.stats.AchievedUnlockGame);
		Assert.Equal(1, Reports("GOOGLE_PLAY_ACHIEVEMENT_UNLOCK_GAME"));
	}

	[Fact]
	public void StorePurchaseOpensSteamsOverlayForTheGameOrTheDlcAndBuysNothing() {
		MenuScene s = MenuScene.Build();
		Run(0.1f);
		// The level list's store for a locked DLC collection: the DLC's title and store page.
		s.storeMenu.Enable(s.collections[7]);
		// Collection 7 belongs to the DLC, so the store shows its title, and a click points
		// Steam's overlay at the DLC's ID without buying.
		Run(0.1f);
		Assert.Equal("Irresistible", s.storeMenu.title.text);
		Assert.True(s.storeMenu.purchaseButton.isEnabled);
		s.storeMenu.purchaseButton.gameObject.SendMessage("OnClick");
		Assert.Equal(SteamTest.dlcID, SteamFriends.storeOverlayAppID);
		Assert.False(SteamTest.Instance.dlcBought);

		// Back to the packs; the main game's store shows its own title and page.
		s.storeMenu.gameObject.SendMessage("OnCancel");
		Run(0.1f);
		s.packMenu.gameObject.SendMessage("OnNext");
		s.packMenu.gameObject.SendMessage("OnConfirm");
		Run(0.1f);
		Assert.True(s.storeMenu.gameObject.activeSelf);
		Assert.Equal("Full Game", s.storeMenu.title.text);
		s.storeMenu.purchaseButton.gameObject.SendMessage("OnClick");
		Assert.Equal(SteamTest.mainGameID, SteamFriends.storeOverlayAppID);
		s.storeMenu.Enable(2, s.dlc);
		Assert.Equal("Irresistible", s.storeMenu.title.text);
		s.level.gamepad.Action1.SetValue(1f);
		Run(0.1f);
		Assert.Equal(SteamTest.dlcID, SteamFriends.storeOverlayAppID);
		Assert.True(s.main.IsLocked);
		Assert.True(s.dlc.IsLocked);
		GameStore store = GameStore.Instance;
		// This store cannot purchase; it still maps the DLC to contentpack_dlc, and buying the
		// main pack throws.
		Assert.False(store.CanPurchase());
		Assert.Equal("contentpack_dlc", store.GetProductID(s.dlc));
		Assert.Throws<System.Exception>(() => store.PurchaseProduct("contentpack_main"));
		Assert.Empty(Engine.Exceptions);

		// Without a Steam client the demo answer stands; with no platform store the main menu's
		// store item shows the purchase button off, and a click does nothing.
		Engine.Reset();
		// With no client and the overlay ID zeroed, the final 0u shows no overlay was opened.
		SteamAPI.clientRunning = false;
		SteamFriends.storeOverlayAppID = 0;
		s = MenuScene.Build();
		Run(0.1f);
		Assert.False(SteamTest.Initialized);
		Assert.True(s.main.IsLocked);
		s.storeMenu.Enable(s.main);
		Run(0.1f);
		Assert.False(s.storeMenu.purchaseButton.isEnabled);
		s.storeMenu.purchaseButton.gameObject.SendMessage("OnClick");
		Assert.Equal(0u, SteamFriends.storeOverlayAppID);
		Assert.False(s.storeMenu.buying);
	}
}
