using UnityEngine;

/// <summary>
/// Reports achievements and level times to Google Play through UnityEngine.Social. Each level has
/// its own board, "GOOGLE_PLAY_LEADERBOARD_LEVEL_" followed by the level number.
/// </summary>
public static class GooglePlayMaster {
	private const string LeaderboardPrefix = "GOOGLE_PLAY_LEADERBOARD_LEVEL_";

	/// <summary>
	/// Reports the achievement as fully done (100 percent).
	/// </summary>
	public static void UnlockAchievement(string achievementId) {
		Social.ReportProgress(achievementId, 100.0, success => {
			Debug.Log("Google Play achievement " + achievementId + (success ? " unlocked" : " failed to unlock"));
		});
	}

	/// <summary>
	/// Posts a time in milliseconds to the level's board.
	/// </summary>
	public static void PostTimeToLeaderboard(short levelNumber, long milliseconds) {
		string boardId = LeaderboardPrefix + levelNumber;
		Social.ReportScore(milliseconds, boardId, success => {
			Debug.Log("Google Play score " + milliseconds + " to " + boardId + (success ? " posted" : " failed to post"));
		});
	}
}
