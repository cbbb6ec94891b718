/*
 * Exercises content-pack loading, saved level progress, the hashed preference store and the reset
 * menu. Each test sets up objects inside Engine.Build, advances simulated time with Run and
 * presses keys through Engine. The progress tests also write PlayerPrefs directly under the game's
 * own keys, to show that values changed past the game's setters read back as defaults.
 */
using System.Collections.Generic;
using System.IO;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 20 and 21: downloaded content packs and saved progress.
/// </summary>
public class ProgressTests : GameTest {
	[Fact]
	public void ContentLoaderTriesEveryDataFileAndAddsTheContentPacksFound() {
		GameObject prefab = Engine.CreatePrefab("dlc");
		ContentPack dlc = prefab.AddComponent<ContentPack>();
		GameObject child = new GameObject("Pack 2");
		child.transform.parent = prefab.transform;
		LevelCollection collection = child.AddComponent<LevelCollection>();
		dlc.levelcollections = new List<LevelCollection> { collection };
		// Three files are written, but only dlc.unity3d is registered with a ContentPack.
		// texture.unity3d holds a Texture and notes.txt has no bundle, and the assertions expect
		// the one pack and nothing more.
		foreach (string file in new[] { "dlc.unity3d", "notes.txt", "texture.unity3d" }) {
			File.WriteAllText(Path.Combine(dataPath, file), file);
		}
		Engine.RegisterBundle(Path.Combine(dataPath, "dlc.unity3d"), new AssetBundle(dlc));
		Engine.RegisterBundle(Path.Combine(dataPath, "texture.unity3d"), new AssetBundle(new Texture()));

		LevelManager levelManager = null;
		ContentPack added = null;
		// The ContentAdded handler is attached in the same Build that creates the ContentLoader,
		// so it is in place before the loader runs any frame.
		Engine.Build(() => {
			levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
			levelManager.content = new List<ContentPack>();
			levelManager.ContentAdded += pack => added = pack;
			new GameObject("ContentLoader").AddComponent<ContentLoader>();
		});
		Assert.Null(added);
		// The pack is added once loaded, whatever the files beside it hold.
		Run(0.02f);
		Assert.Same(dlc, added);
		// The link is checked both ways: the manager lists the pack's one collection, and that
		// collection names the pack back.
		Assert.Equal(new[] { collection }, levelManager.levelCollections);
		Assert.Equal(new[] { dlc }, collection.packs);
	}

	[Fact]
	public void LevelProgressSurvivesARestartAndIsDroppedWhenEditedBehindItsBack() {
		LevelInfo level = new LevelInfo { name = "First Roll" };
		level.Completed = true;
		level.BestTime = 4.25f;
		level.Award = LevelInfo.AwardType.Silver;
		// Engine.Reset acts as a restart; the same LevelInfo still reads all three values
		// afterwards, while a level with another name reads none of them.
		Engine.Reset();
		Assert.True(level.Completed);
		Assert.Equal(4.25f, level.BestTime);
		Assert.Equal(LevelInfo.AwardType.Silver, level.Award);
		Assert.False(new LevelInfo { name = "Second Roll" }.Completed);

		// These keys are written past the level's setters, so their stored check no longer
		// matches: BestTime falls back to 0 and Award to None, while Completed, untouched here,
		// stays true.
		PlayerPrefs.SetFloat("level-First Roll-besttime", 1f);
		PlayerPrefs.SetString("level-First Roll-award", "Gold");
		Assert.Equal(0f, level.BestTime);
		Assert.Equal(LevelInfo.AwardType.None, level.Award);
		Assert.True(level.Completed);
	}

	[Fact]
	public void SecurePlayerPrefsGivesBackWhatItStoredAndTheDefaultOnceChanged() {
		SecurePlayerPrefs.SetInt("i", 7);
		SecurePlayerPrefs.SetFloat("f", 2.5f);
		SecurePlayerPrefs.SetString("s", "text");
		Assert.Equal(7, SecurePlayerPrefs.GetInt("i", -1));
		Assert.Equal(2.5f, SecurePlayerPrefs.GetFloat("f", -1f));
		Assert.Equal("text", SecurePlayerPrefs.GetString("s", "none"));
		Assert.Equal(-1, SecurePlayerPrefs.GetInt("never set", -1));

		// Plain PlayerPrefs writes replace the values under the same keys without their hashes, so
		// each getter returns the caller's default.
		PlayerPrefs.SetInt("i", 8);
		PlayerPrefs.SetFloat("f", 3f);
		PlayerPrefs.SetString("s", "other");
		Assert.Equal(-1, SecurePlayerPrefs.GetInt("i", -1));
		Assert.Equal(-1f, SecurePlayerPrefs.GetFloat("f", -1f));
		Assert.Equal("none", SecurePlayerPrefs.GetString("s", "none"));
		// A hash is kept per key: the value of another key does not pass for this one.
		SecurePlayerPrefs.SetInt("j", 8);
		// j now holds 8, the same value as i, so a hash shared between keys would have made i
		// valid again; i still reads -1.
		Assert.Equal(-1, SecurePlayerPrefs.GetInt("i", -1));
	}

	[Fact]
	public void ResetMenuDeletesProgressAndCloudSaveOnlyAfterTwoConfirmsAndCancelKeepsIt() {
		ResetMenu menu = null;
		Camera background = null;
		UITexture texture = null;
		Texture first = new Texture(), second = new Texture();
		Engine.RegisterScene("RestartScene", 1, () => new GameObject("Restart"));
		Engine.Build(() => {
			new GameObject("SteamTest").AddComponent<SteamTest>();
			new GameObject("SteamCloud").AddComponent<SteamCloud>();
			SoundCollection sounds = new GameObject("Sounds").AddComponent<SoundCollection>();
			sounds.sounds = new[] { new SoundEvent { name = "Confirm", clip = new AudioClip { length = 0.5f } } };
			new GameObject("SFXManager").AddComponent<SFXManager>().soundCollection = sounds;
			background = new GameObject("Background").AddComponent<Camera>();
			GameObject mainMenu = new GameObject("Main Menu");
			mainMenu.SetActive(false);
			GameObject go = new GameObject("Reset Menu");
			go.SetActive(false);
			texture = new GameObject("Texture").AddComponent<UITexture>();
			texture.transform.parent = go.transform;
			menu = go.AddComponent<ResetMenu>();
			menu.mainMenu = mainMenu.AddComponent<MainMenu>();
			menu.backgroundCamera = background;
			menu.restartImage = first;
			menu.restartImageConfirm = second;
		});
		// A one-byte cloud save is written so its removal can be checked after the reset.
		SteamRemoteStorage.FileWrite(SteamCloud.cloudFileName, new byte[1], 1);
		LevelInfo level = new LevelInfo { name = "First Roll" };
		level.Completed = true;
		int closed = 0;

		// Enter still held from the menu is ignored for 0.1 s; Escape after the first step closes.
		Engine.PressKey(KeyCode.Return);
		menu.Enable(() => closed++);
		// Return stays down for 0.06 s after Enable, then 0.1 s more passes with no key held
		// before the first real confirm.
		Run(0.06f);
		Engine.ReleaseKey(KeyCode.Return);
		Run(0.1f);
		Assert.Same(first, texture.mainTexture);
		Confirm();
		// One confirm only swaps to the confirm image; Escape then runs the callback once, hides
		// the menu and turns the background camera back on, and progress survives.
		Assert.Same(second, texture.mainTexture);
		Run(0.5f);
		Engine.PressKey(KeyCode.Escape);
		Run(0.02f);
		Engine.ReleaseKey(KeyCode.Escape);
		Assert.Equal(1, closed);
		Assert.False(menu.gameObject.activeSelf);
		Assert.True(background.enabled);
		Assert.True(level.Completed);

		// Reopened it starts over; a second press within the 0.5 s lockout does not count.
		menu.Enable(() => closed++);
		Run(0.12f);
		Assert.Same(first, texture.mainTexture);
		Confirm();
		// The second Confirm begins 0.04 s after the first, well inside 0.5 s, so the menu stays
		// open at its confirm step.
		Confirm();
		Assert.True(menu.gameObject.activeSelf);
		Run(0.5f);
		// After waiting 0.5 s, the third press completes the reset: the callback runs a second
		// time, completion and the cloud file are gone, and RestartScene is loaded.
		Confirm();
		Assert.Equal(2, closed);
		Assert.False(level.Completed);
		Assert.False(SteamRemoteStorage.FileExists(SteamCloud.cloudFileName));
		Assert.Equal("RestartScene", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Holds Return for 0.02 s, releases it and runs 0.02 s more so the release is seen; each call
	/// takes 0.04 s of game time.
	/// </summary>
	static void Confirm() {
		Engine.PressKey(KeyCode.Return);
		Run(0.02f);
		Engine.ReleaseKey(KeyCode.Return);
		Run(0.02f);
	}
}
