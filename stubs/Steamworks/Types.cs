// Stand-in for Steamworks' handles, ids, enums and callback result structs: plain values, only those the game uses.
namespace Steamworks {
	public struct SteamAPICall_t {
		public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);
		internal ulong m_SteamAPICall;

		internal SteamAPICall_t(ulong value) {
			m_SteamAPICall = value;
		}
	}

	public struct SteamLeaderboard_t {
		internal ulong m_SteamLeaderboard;

		internal SteamLeaderboard_t(ulong value) {
			m_SteamLeaderboard = value;
		}

		public override string ToString() {
			return m_SteamLeaderboard.ToString();
		}
	}

	public struct SteamLeaderboardEntries_t {
		internal ulong m_SteamLeaderboardEntries;

		internal SteamLeaderboardEntries_t(ulong value) {
			m_SteamLeaderboardEntries = value;
		}
	}

	public struct UGCHandle_t {
		public static readonly UGCHandle_t Invalid = new UGCHandle_t();
	}

	public struct CSteamID {
		internal ulong m_SteamID;

		internal CSteamID(ulong value) {
			m_SteamID = value;
		}
	}

	public struct AppId_t {
		public uint m_AppId;

		public AppId_t(uint value) {
			m_AppId = value;
		}
	}

	public enum EResult {
		k_EResultOK = 1,
		k_EResultInvalidParam = 8,
	}

	public enum ELeaderboardSortMethod {
		k_ELeaderboardSortMethodAscending = 1,
	}

	public enum ELeaderboardDisplayType {
		k_ELeaderboardDisplayTypeNumeric = 1,
	}

	public enum ELeaderboardUploadScoreMethod {
		k_ELeaderboardUploadScoreMethodKeepBest = 1,
	}

	public enum ELeaderboardDataRequest {
		k_ELeaderboardDataRequestGlobal = 0,
	}

	public enum EOverlayToStoreFlag {
		k_EOverlayToStoreFlag_None = 0,
	}

	public struct UserStatsReceived_t {
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserStatsStored_t {
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t {
		public ulong m_nGameID;
		public uint m_nMaxProgress;
	}

	public struct UserStatsUnloaded_t {
	}

	public struct UserAchievementIconFetched_t {
	}

	public struct LeaderboardFindResult_t {
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}

	/// <summary>
	/// Steamworks' version also carries the board handle and the entry count; here a caller learns
	/// the count only when GetDownloadedLeaderboardEntry returns false.
	/// </summary>
	public struct LeaderboardScoresDownloaded_t {
		public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
	}

	public struct LeaderboardScoreUploaded_t {
		public byte m_bSuccess;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public int m_nScore;
		public byte m_bScoreChanged;
		public int m_nGlobalRankNew;
		public int m_nGlobalRankPrevious;
	}

	// The downloaded entry a caller reads back: the user's rank and score.
	public struct LeaderboardEntry_t {
		/// <summary>
		/// Steamworks' entry also holds the user's Steam id, the detail count and a content handle.
		/// </summary>
		public int m_nGlobalRank;
		public int m_nScore;
	}

	public struct LeaderboardUGCSet_t {
	}

	public struct NumberOfCurrentPlayers_t {
	}

	public struct GlobalAchievementPercentagesReady_t {
	}

	public struct GlobalStatsReceived_t {
	}
}
