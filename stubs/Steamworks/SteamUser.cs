// Stand-in for Steamworks' SteamUser: the one local user signed in to the client.
namespace Steamworks {
	public static class SteamUser {
		internal static readonly CSteamID localUser = new CSteamID(76561197960265729);

		public static CSteamID GetSteamID() {
			return SteamAPI.IsReady ? localUser : new CSteamID(0);
		}
	}
}
