using System;
using System.IO;
using Steamworks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine with its own data folder, no gamepad attached and Steam as a
/// fresh run of the demo would find it.
/// </summary>
public abstract class GameTest : IDisposable {
	protected readonly string dataPath;

	protected GameTest() {
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Engine.Reset();
		Engine.DataPath = dataPath;
		while (InControl.InputManager.Devices.Count > 0) {
			InControl.InputManager.DetachDevice(InControl.InputManager.Devices[0]);
		}
		SteamAPI.clientRunning = true;
		SteamUserStats.ResetAllStats(true);
		SteamApps.SetOwnership(SteamTest.demoGameID);
		SteamFriends.storeOverlayAppID = 0;
	}

	public void Dispose() {
		Engine.Reset();
		try {
			Directory.Delete(dataPath, true);
		} catch (IOException) {
		}
	}

	/// <summary>
	/// Runs frames of a fiftieth of a second for the given time.
	/// </summary>
	protected static void Run(float seconds) {
		LevelScene.Run(seconds);
	}
}
