// Stand-in for UnityEngine.Social: keeps every achievement progress and score reported, in order, and answers each report with success; no platform service.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public static class Social {
		// Achievement id and progress (percent), one entry per ReportProgress.
		public static readonly List<KeyValuePair<string, double>> reportedProgress = new List<KeyValuePair<string, double>>();
		// Leaderboard id and score, one entry per ReportScore.
		public static readonly List<KeyValuePair<string, long>> reportedScores = new List<KeyValuePair<string, long>>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			reportedProgress.Add(new KeyValuePair<string, double>(achievementID, progress));
			if (callback != null) {
				callback(true);
			}
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			reportedScores.Add(new KeyValuePair<string, long>(board, score));
			if (callback != null) {
				callback(true);
			}
		}
	}
}
