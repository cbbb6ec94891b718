// Stand-in for Steamworks' SteamFriends: opening the store overlay only records which app's page was asked for.
namespace Steamworks {
	public static class SteamFriends {
		// Host side: the app id of the last store page opened in the overlay (0 while none was).
		public static uint storeOverlayAppID;

		public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag) {
			if (SteamAPI.IsReady)
				storeOverlayAppID = nAppID.m_AppId;
		}
	}
}
