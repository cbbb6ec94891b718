// Stand-in for Steamworks' SteamUtils: the launched app's id; the client holds no images.
namespace Steamworks {
	public static class SteamUtils {
		public static AppId_t GetAppID() {
			return new AppId_t(SteamAPI.IsReady ? SteamApps.launchedAppID : 0);
		}

		// No image is loaded in this client, so no handle has a size.
		public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight) {
			pnWidth = 0;
			pnHeight = 0;
			return false;
		}

		public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize) {
			return false;
		}
	}
}
