/*
 * Loads content packs at scene start. Awake registers the static instance, then starts one
 * coroutine per file in the persistent data folder. Each coroutine fetches its file as an asset
 * bundle and either passes the ContentPack main asset to LevelManager or logs an error.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ContentLoader : MonoBehaviour
{
		private static ContentLoader instance;

		private static void AssertExistence ()
		{
				if (instance == null) {
						Debug.LogError ("ContentLoader does not exist!");
				}
		}

		public static ContentLoader Instance {
				get {
						// Only logs when no instance exists; callers still receive null.
						AssertExistence ();	
				
						return instance;
				}
		}

		void Awake ()
		{
				if (instance != null) {
						Debug.LogError ("Multiple ContentLoaders present in the scene!", this);

				}

				instance = this;

				LoadDownloadedContentDir ();
		}

		public void LoadDownloadedContentDir ()
		{
				// Takes only files directly in the folder, not in subfolders, and tries each one
				// as a bundle.
				string[] files = Directory.GetFiles (Application.persistentDataPath);
			
				foreach (var path in files) {
						StartCoroutine (LoadContent ("file://" + path));
				}
		}

		public IEnumerator LoadContent (string path)
		{
				WWW request = new WWW (path);
				yield return request;
			
				// A file that is not a bundle gives null here, and is reported below as holding no
				// ContentPack.
				AssetBundle bundle = request.assetBundle;
			
				ContentPack pack = bundle != null ? bundle.mainAsset as ContentPack : null;
			
				if (pack == null) {
						Debug.LogError (string.Format ("AssetBundle at path '{0}' does not contain a ContentPack as main asset!", path));
						yield break;
				}
				
				LevelManager.Instance.AddContent(pack);
		}
}
