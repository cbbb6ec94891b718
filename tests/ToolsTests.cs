/*
 * Covers small tool and settings components, each built in Engine.Build and driven as a player or
 * the engine would. Tap gives key presses, GUI.HostClick presses buttons by label, Frames steps
 * fixed-rate frames, and console output is captured for the social test. Results are read from
 * PlayerPrefs, Engine flags, QualitySettings, camera rects and, for the stopwatch, a private
 * field.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 22: tools and settings, each through its keys, GUI or frame loop.
/// </summary>
public class ToolsTests : GameTest {
	static void Frames(float seconds, float dt) {
		// Rounding keeps the step count whole even when seconds / dt lands just below an integer
		// in floating point; 1 s at 1/30 gives 30 steps.
		for (int i = 0; i < (int)Math.Round(seconds / dt); i++) Engine.Step(dt);
	}

	static void Tap(KeyCode key) {
		Engine.PressKey(key);
		Run(0.02f);
		Engine.ReleaseKey(key);
		Run(0.02f);
	}

	[Fact]
	public void EscapeQuitsAndBackquoteDeletesPrefsOnEveryOtherPress() {
		Engine.Build(() => {
			new GameObject("Quit").AddComponent<QuitScript>();
			new GameObject("Debugger").AddComponent<playerprefsDebugger>();
		});
		PlayerPrefs.SetInt("a", 1);
		Tap(KeyCode.BackQuote);
		Assert.False(PlayerPrefs.HasKey("a"));
		PlayerPrefs.SetInt("a", 1);
		// a, set again after the first delete, survives this second tap and is removed by the
		// third.
		Tap(KeyCode.BackQuote);
		Assert.True(PlayerPrefs.HasKey("a"));
		Tap(KeyCode.BackQuote);
		Assert.False(PlayerPrefs.HasKey("a"));
		Assert.False(Engine.QuitRequested);
		Tap(KeyCode.Escape);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void RestartDestroysEvenKeptObjectsAndLoadsTheFirstScene() {
		// Scene 0 is registered as Startup so the restart has a first scene to load.
		Engine.RegisterScene("Startup", 0, () => new GameObject("Boot"));
		GameObject kept = null;
		Engine.Build(() => {
			kept = new GameObject("Kept");
			UnityEngine.Object.DontDestroyOnLoad(kept);
			new GameObject("Restart").AddComponent<RestartScript>();
		});
		Run(0.02f);
		// Unity's overloaded == is true for a destroyed object, while Assert.Null would only see
		// the C# reference.
		Assert.True(kept == null);
		Assert.Equal("Startup", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Boot"));
	}

	[Fact]
	public void TestControlsAndStopwatchButtonsDoWhatTheySay() {
		StandardControlScheme standard = null;
		TiltControlScheme tilt = null;
		Stopwatch watch = null;
		Engine.Build(() => {
			GameObject go = new GameObject("Controls");
			standard = go.AddComponent<StandardControlScheme>();
			tilt = go.AddComponent<TiltControlScheme>();
			go.AddComponent<TestControlsGUI>();
			watch = new GameObject("Stopwatch").AddComponent<Stopwatch>();
		});
		Run(0.02f);
		// Each click enables the named scheme and disables the other one.
		GUI.HostClick("TiltControlScheme");
		Run(0.02f);
		Assert.False(standard.enabled);
		Assert.True(tilt.enabled);
		GUI.HostClick("StandardControlScheme");
		Run(0.02f);
		Assert.True(standard.enabled);
		Assert.False(tilt.enabled);

		// The watch shows the time it ran, holds it while stopped and starts over after a reset.
		Func<double> shown = () => ((TimeSpan)typeof(Stopwatch).GetField("span", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(watch)).TotalSeconds;
		Run(1f);
		GUI.HostClick("Stop");
		Run(1f);
		// A whole second passes after Stop, yet the value stays near 1.08 rather than 2.08; the
		// check is to two decimals.
		Assert.Equal(1.08, shown(), 2);
		GUI.HostClick("Reset");
		Run(0.02f);
		GUI.HostClick("Start");
		Run(0.5f);
		Assert.Equal(0.48, shown(), 2);
	}

	[Fact]
	public void SettingsManagerStepsQualityByTheMeasuredFrameRateFromLevelThreeOn() {
		Engine.RegisterScene("Level", 3, () => { });
		Engine.Build(() => new GameObject("Settings").AddComponent<SettingsManager>());
		Frames(1f, 1f / 30);
		Frames(1f, 1f / 60);
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Application.LoadLevel(3);
		// 60 frames a second is within the target of 60 give or take 10.
		Frames(2f, 1f / 60);
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Frames(1f, 1f / 30);
		// One second at 30 frames a second, below the 50 floor, drops quality to 1; one second at
		// 100, above 70, brings it back to 3.
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Frames(1f, 1f / 100);
		Assert.Equal(3, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void LayoutHelpersFollowScreenCamerasAndHierarchyEachFrame() {
		Engine.SetScreen(1000, 500, 96f);
		Camera view = null;
		Transform ring = null;
		GUIText resolution = null;
		HUDRES bare = null;
		LocalizeWidget widget = null;
		Engine.Build(() => {
			GameObject main = new GameObject("Main Camera");
			main.tag = "MainCamera";
			main.AddComponent<Camera>();
			UIViewport viewport = new GameObject("Viewport").AddComponent<UIViewport>();
			viewport.topLeft = new GameObject("TL").transform;
			viewport.topLeft.position = new Vector3(-8, 3);
			viewport.bottomRight = new GameObject("BR").transform;
			viewport.bottomRight.position = new Vector3(-4, -1);
			view = viewport.camera;
			ring = new GameObject("Ring").AddComponent<RepositionClockwise>().transform;
			for (int i = 0; i < 4; i++) new GameObject("Item").transform.parent = ring;
			resolution = new GameObject("Resolution").AddComponent<GUIText>();
			resolution.gameObject.AddComponent<HUDRES>();
			bare = new GameObject("No Text").AddComponent<HUDRES>();
			new GameObject("WidgetManager").AddComponent<WidgetManager>();
			GameObject text = new GameObject("ControlsInstructionText");
			text.AddComponent<UILabel>().text = "Controls";
			widget = text.AddComponent<LocalizeWidget>();
			widget.stringKey = Key.Controls;
		});
		Run(0.02f);
		// On the 1000x500 screen, viewport corners at (-8, 3) and (-4, -1) under the main camera
		// give this rect and an orthographic size of 0.4.
		Assert.Equal(0.1f, view.rect.x, 4);
		Assert.Equal(0.4f, view.rect.y, 4);
		Assert.Equal(0.2f, view.rect.width, 4);
		Assert.Equal(0.4f, view.rect.height, 4);
		Assert.Equal(0.4f, view.orthographicSize, 4);
		Assert.InRange((ring.GetChild(1).localPosition - new Vector3(0, -200)).magnitude, 0f, 0.01f);
		Assert.InRange((ring.GetChild(2).localPosition - new Vector3(-200, 0)).magnitude, 0f, 0.01f);
		Assert.Equal("1000x500", resolution.text);
		// HUDRES on an object without GUIText turns itself off; the one with GUIText shows the
		// screen size.
		Assert.False(bare.enabled);

		widget.gameObject.SetActive(false);
		Run(0.02f);
		Assert.False(widget.enabled);
		widget.gameObject.SetActive(true);
		Run(0.02f);
		Assert.True(widget.enabled);
	}

	[Fact]
	public void SocialTestSubmitsOnceTwoSecondsAfterLogin() {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Output goes to a StringWriter so the messages can be searched; finally restores the old
		// writer even when an assertion fails.
		Console.SetOut(log);
		try {
			Engine.Build(() => new GameObject("Social").AddComponent<iO_SocialTest>());
			Run(1.9f);
			Assert.DoesNotContain("Submitted achievement!", log.ToString());
			Run(3f);
			string[] parts = log.ToString().Split("Submitting achievement progress 100 for achievement id: iO.achCompleteTrial");
			// Splitting on the progress message gives 2 parts only when it appears exactly once,
			// and the score message must follow it.
			Assert.Equal(2, parts.Length);
			Assert.Contains("Submitting score: 10000 to leaderboard: iO.level8", parts[1]);
		} finally {
			Console.SetOut(console);
		}
	}
}
