// Stand-in for Steamworks' SteamRemoteStorage: the user's cloud files kept in memory for the run.
using System.Collections.Generic;

namespace Steamworks {
	public static class SteamRemoteStorage {
		static Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

		// Host side (tests): puts a file in the cloud, as an earlier session of the game would have.
		public static bool FileWrite(string pchFile, byte[] pvData, int cubData) {
			if (!SteamAPI.IsReady)
				return false;
			byte[] data = new byte[cubData];
			System.Array.Copy(pvData, data, cubData);
			files[pchFile] = data;
			return true;
		}

		public static bool FileExists(string pchFile) {
			return SteamAPI.IsReady && files.ContainsKey(pchFile);
		}

		public static bool FileDelete(string pchFile) {
			return SteamAPI.IsReady && files.Remove(pchFile);
		}
	}
}
