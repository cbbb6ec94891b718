// Stand-in for Steamworks' SteamUserStats: achievements, stats and leaderboards of the local user kept in memory for the run.
using System.Collections.Generic;
using System.Linq;

namespace Steamworks {
	public static class SteamUserStats {
		class Entry {
			public CSteamID user;
			public int score;
		}

		class Leaderboard {
			public string name;
			public SteamLeaderboard_t handle;
			public ELeaderboardSortMethod sortMethod;
			public List<Entry> entries = new List<Entry>();
		}

		static HashSet<string> achieved = new HashSet<string>();
		static List<string> achievedSinceStore = new List<string>();
		static Dictionary<string, int> stats = new Dictionary<string, int>();
		static List<Leaderboard> leaderboards = new List<Leaderboard>();
		static Dictionary<ulong, List<LeaderboardEntry_t>> downloads = new Dictionary<ulong, List<LeaderboardEntry_t>>();
		static ulong lastDownload;

		static ulong GameID {
			get { return SteamApps.launchedAppID; }
		}

		public static bool RequestCurrentStats() {
			if (!SteamAPI.IsReady)
				return false;
			UserStatsReceived_t received = new UserStatsReceived_t();
			received.m_nGameID = GameID;
			received.m_eResult = EResult.k_EResultOK;
			SteamAPI.Post(received);
			return true;
		}

		/// <summary>
		/// Any name counts as a defined achievement or stat here, and nothing waits for
		/// RequestCurrentStats: once Init succeeded, this call and SetAchievement, GetStat and
		/// SetStat return true for every name. In Steamworks they return false for a name the app
		/// does not define or before the user's stats were received.
		/// </summary>
		public static bool GetAchievement(string pchName, out bool pbAchieved) {
			pbAchieved = SteamAPI.IsReady && achieved.Contains(pchName);
			return SteamAPI.IsReady;
		}

		public static bool SetAchievement(string pchName) {
			if (!SteamAPI.IsReady)
				return false;
			if (achieved.Add(pchName))
				achievedSinceStore.Add(pchName);
			return true;
		}

		public static bool ClearAchievement(string pchName) {
			if (!SteamAPI.IsReady)
				return false;
			achieved.Remove(pchName);
			achievedSinceStore.Remove(pchName);
			return true;
		}

		// No display names are configured for this app, so an achievement's name is its API name.
		public static string GetAchievementDisplayAttribute(string pchName, string pchKey) {
			return SteamAPI.IsReady && pchKey == "name" ? pchName : "";
		}

		// No icons are configured for this app.
		public static int GetAchievementIcon(string pchName) {
			return 0;
		}

		// Shows progress for a locked achievement: the client reports it back as stored with that progress.
		public static bool IndicateAchievementProgress(string pchName, uint nCurProgress, uint nMaxProgress) {
			// nCurProgress is ignored: the posted result carries only the game id and maximum,
			// while Steamworks' UserAchievementStored_t also gives the achievement name and
			// current progress.
			if (!SteamAPI.IsReady || achieved.Contains(pchName))
				return false;
			UserAchievementStored_t stored = new UserAchievementStored_t();
			stored.m_nGameID = GameID;
			stored.m_nMaxProgress = nMaxProgress;
			SteamAPI.Post(stored);
			return true;
		}

		public static bool GetStat(string pchName, out int pData) {
			pData = 0;
			if (!SteamAPI.IsReady)
				return false;
			stats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool SetStat(string pchName, int nData) {
			if (!SteamAPI.IsReady)
				return false;
			stats[pchName] = nData;
			return true;
		}

		public static bool ResetAllStats(bool bAchievementsToo) {
			if (!SteamAPI.IsReady)
				return false;
			stats.Clear();
			if (bAchievementsToo) {
				achieved.Clear();
				achievedSinceStore.Clear();
			}
			return true;
		}

		// Sends the stats and achievements: the stats are reported stored, then each achievement unlocked since the last store.
		public static bool StoreStats() {
			if (!SteamAPI.IsReady)
				return false;
			UserStatsStored_t stored = new UserStatsStored_t();
			stored.m_nGameID = GameID;
			stored.m_eResult = EResult.k_EResultOK;
			SteamAPI.Post(stored);
			foreach (string name in achievedSinceStore) {
				UserAchievementStored_t achievementStored = new UserAchievementStored_t();
				achievementStored.m_nGameID = GameID;
				achievementStored.m_nMaxProgress = 0;
				SteamAPI.Post(achievementStored);
			}
			achievedSinceStore.Clear();
			return true;
		}

		public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType) {
			if (!SteamAPI.IsReady)
				return SteamAPICall_t.Invalid;
			Leaderboard board = Find(pchLeaderboardName);
			if (board == null) {
				board = new Leaderboard();
				board.name = pchLeaderboardName;
				board.handle = new SteamLeaderboard_t((ulong)leaderboards.Count + 1);
				board.sortMethod = eLeaderboardSortMethod;
				leaderboards.Add(board);
			}
			return SteamAPI.Call(FindResult(board));
		}

		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName) {
			if (!SteamAPI.IsReady)
				return SteamAPICall_t.Invalid;
			return SteamAPI.Call(FindResult(Find(pchLeaderboardName)));
		}

		// Keeps the user's best score (lower is better on an ascending board); the result carries the ranks before and after.
		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount) {
			if (!SteamAPI.IsReady)
				return SteamAPICall_t.Invalid;
			// The upload method and score details are ignored: a score replaces only a worse one,
			// where Steamworks' force-update method replaces it anyway, and no details are kept
			// for GetDownloadedLeaderboardEntry to fill pDetails.
			LeaderboardScoreUploaded_t uploaded = new LeaderboardScoreUploaded_t();
			uploaded.m_hSteamLeaderboard = hSteamLeaderboard;
			uploaded.m_nScore = nScore;
			Leaderboard board = Find(hSteamLeaderboard);
			if (board != null) {
				CSteamID user = SteamUser.GetSteamID();
				Entry entry = board.entries.FirstOrDefault(e => e.user.m_SteamID == user.m_SteamID);
				uploaded.m_nGlobalRankPrevious = entry == null ? 0 : Rank(board, entry);
				if (entry == null) {
					entry = new Entry();
					entry.user = user;
					entry.score = nScore;
					board.entries.Add(entry);
					uploaded.m_bScoreChanged = 1;
				} else if (Better(board, nScore, entry.score)) {
					entry.score = nScore;
					uploaded.m_bScoreChanged = 1;
				}
				uploaded.m_nGlobalRankNew = Rank(board, entry);
				uploaded.m_bSuccess = 1;
			}
			return SteamAPI.Call(uploaded);
		}

		// Global ranks nRangeStart to nRangeEnd, both included.
		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd) {
			if (!SteamAPI.IsReady)
				return SteamAPICall_t.Invalid;
			List<LeaderboardEntry_t> found = Ranked(Find(hSteamLeaderboard)).Where(e => e.m_nGlobalRank >= nRangeStart && e.m_nGlobalRank <= nRangeEnd).ToList();
			return SteamAPI.Call(Downloaded(found));
		}

		public static SteamAPICall_t DownloadLeaderboardEntriesForUsers(SteamLeaderboard_t hSteamLeaderboard, CSteamID[] prgUsers, int cUsers) {
			if (!SteamAPI.IsReady)
				return SteamAPICall_t.Invalid;
			Leaderboard board = Find(hSteamLeaderboard);
			List<LeaderboardEntry_t> found = new List<LeaderboardEntry_t>();
			if (board != null) {
				for (int i = 0; i < cUsers; i++) {
					Entry entry = board.entries.FirstOrDefault(e => e.user.m_SteamID == prgUsers[i].m_SteamID);
					if (entry != null)
						found.Add(ToDownloaded(board, entry));
				}
			}
			return SteamAPI.Call(Downloaded(found));
		}

		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax) {
			pLeaderboardEntry = new LeaderboardEntry_t();
			List<LeaderboardEntry_t> found;
			if (!downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out found) || index < 0 || index >= found.Count)
				return false;
			pLeaderboardEntry = found[index];
			return true;
		}

		// No user-made content is kept with entries here; the attach is only answered.
		public static SteamAPICall_t AttachLeaderboardUGC(SteamLeaderboard_t hSteamLeaderboard, UGCHandle_t hUGC) {
			if (!SteamAPI.IsReady)
				return SteamAPICall_t.Invalid;
			return SteamAPI.Call(new LeaderboardUGCSet_t());
		}

		public static SteamAPICall_t GetNumberOfCurrentPlayers() {
			if (!SteamAPI.IsReady)
				return SteamAPICall_t.Invalid;
			return SteamAPI.Call(new NumberOfCurrentPlayers_t());
		}

		public static SteamAPICall_t RequestGlobalAchievementPercentages() {
			if (!SteamAPI.IsReady)
				return SteamAPICall_t.Invalid;
			return SteamAPI.Call(new GlobalAchievementPercentagesReady_t());
		}

		public static SteamAPICall_t RequestGlobalStats(int nHistoryDays) {
			if (!SteamAPI.IsReady)
				return SteamAPICall_t.Invalid;
			// nHistoryDays is ignored; this result, like the two above, is empty, while
			// Steamworks' versions report a game id and result, or a success flag and player
			// count.
			return SteamAPI.Call(new GlobalStatsReceived_t());
		}

		static Leaderboard Find(string name) {
			return leaderboards.FirstOrDefault(b => b.name == name);
		}

		static Leaderboard Find(SteamLeaderboard_t handle) {
			return leaderboards.FirstOrDefault(b => b.handle.m_SteamLeaderboard == handle.m_SteamLeaderboard);
		}

		static LeaderboardFindResult_t FindResult(Leaderboard board) {
			LeaderboardFindResult_t result = new LeaderboardFindResult_t();
			if (board != null) {
				result.m_hSteamLeaderboard = board.handle;
				result.m_bLeaderboardFound = 1;
			}
			return result;
		}

		static bool Better(Leaderboard board, int score, int than) {
			return board.sortMethod == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? score < than : score > than;
		}

		// 1 for the best entry; an entry posted earlier stays ahead of an equal score.
		static int Rank(Leaderboard board, Entry entry) {
			bool ascending = board.sortMethod == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending;
			List<Entry> ordered = ascending ? board.entries.OrderBy(e => e.score).ToList() : board.entries.OrderByDescending(e => e.score).ToList();
			return ordered.IndexOf(entry) + 1;
		}

		static LeaderboardEntry_t ToDownloaded(Leaderboard board, Entry entry) {
			LeaderboardEntry_t downloaded = new LeaderboardEntry_t();
			downloaded.m_nGlobalRank = Rank(board, entry);
			downloaded.m_nScore = entry.score;
			return downloaded;
		}

		static List<LeaderboardEntry_t> Ranked(Leaderboard board) {
			if (board == null)
				return new List<LeaderboardEntry_t>();
			return board.entries.Select(e => ToDownloaded(board, e)).OrderBy(e => e.m_nGlobalRank).ToList();
		}

		static LeaderboardScoresDownloaded_t Downloaded(List<LeaderboardEntry_t> found) {
			downloads[++lastDownload] = found;
			LeaderboardScoresDownloaded_t result = new LeaderboardScoresDownloaded_t();
			result.m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(lastDownload);
			return result;
		}
	}
}
