// Stand-in for UnityEngine's Resources, WWW and AssetBundle: they hand out what the host registered with Engine under that path or URL, else null.
using System;

namespace UnityEngine {
	public static class Resources {
		public static Object Load(string path) {
			return Engine.LoadResource(path);
		}

		public static Object Load(string path, Type systemTypeInstance) {
			Object asset = Engine.LoadResource(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}

	// Finishes at once; a coroutine yielding it goes on next frame.
	public class WWW {
		public string url { get; private set; }

		public WWW(string url) {
			this.url = url;
		}

		public AssetBundle assetBundle { get { return Engine.LoadBundle(url); } }
	}

	public class AssetBundle : Object {
		public Object mainAsset { get; private set; }

		public AssetBundle(Object mainAsset) {
			this.mainAsset = mainAsset;
		}
	}
}
