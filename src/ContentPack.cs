/*
 * Stores a content pack's locked and hidden flags in SecurePlayerPrefs under keys built from the
 * object's name, so renaming the object points it at different stored values. Unlocking can also
 * hide another pack and report a purchase to AchievementManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContentPack : MonoBehaviour
{
        [SerializeField]
        private bool defaultLocked = false;

		private const string lockedKey = "content-{0}-locked";
		private const string hiddenKey = "content-{0}-hidden";

		public string title = string.Empty;
		public string description = string.Empty;
		public string achievementId = string.Empty;
		public Texture storeSplash;

		public ContentPack hideOnUnlock;
		public List<LevelCollection> levelcollections;

        public bool IsLocked {
                get {
						// With no stored value the pack falls back to defaultLocked; for a pack
						// named Forest the key is content-Forest-locked.
						return ((SecurePlayerPrefs.GetInt((string.Format(lockedKey, name )), (defaultLocked ? 1 : 0))) == 1);
                }
                set {
						SecurePlayerPrefs.SetInt(string.Format(lockedKey, name), value ? 1 : 0);

						// hide the parent if unlocked
						if(!value && hideOnUnlock != null)
						{
								hideOnUnlock.IsHidden = true;
						}

						// Runs on every unlocking write, including repeated ones.
						if(!value && achievementId != string.Empty)
						{
								AchievementManager.GetInstance().OnLevelPackBought(achievementId);
						}
                }
        }
		
		public void ResetLockStateToDefault()
		{
				// Deleting the key makes IsLocked fall back to defaultLocked again.
				SecurePlayerPrefs.DeleteKey(string.Format(lockedKey, name));
		}

		public bool IsHidden
		{
				get{
						return ((SecurePlayerPrefs.GetInt((string.Format(hiddenKey, name )), 0)) == 1);
				}
				set {
						SecurePlayerPrefs.SetInt(string.Format(hiddenKey, name), value ? 1 : 0);
				}
		}
		[ContextMenu("Hide")]
		public void Hide()
		{
				IsHidden = true;
		}
		[ContextMenu("Unhide")]
		public void UnHide()
		{
				IsHidden = false;
		}
}
