// Stand-in for Steamworks' SteamApps: ownership as the host set it; unpaid by default (the demo runs, no DLC installed).
using System.Collections.Generic;

namespace Steamworks {
	public static class SteamApps {
		// The game's demo app (the game's SteamTest.demoGameID): what the client launched unless the host says otherwise.
		const uint DemoAppID = 1001;

		internal static uint launchedAppID = DemoAppID;
		static List<uint> installedDlc = new List<uint>();

		// Host side (tests only): the app the client launched and the DLC the user has installed.
		public static void SetOwnership(uint launchedApp, params uint[] dlcInstalled) {
			launchedAppID = launchedApp;
			installedDlc = new List<uint>(dlcInstalled);
		}

		public static bool BIsDlcInstalled(AppId_t appID) {
			return SteamAPI.IsReady && installedDlc.Contains(appID.m_AppId);
		}
	}
}
