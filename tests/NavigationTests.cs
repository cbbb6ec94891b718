/*
 * Drives a bare main menu and a loaded level with gamepad values held over several frames,
 * checking each press acts once: right rotates the main menu one step, confirm toggles the music
 * item's mute once, and cancel pauses and then resumes the level.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Job 12: controller and keyboard presses reach the active menu once per press.
/// </summary>
public class NavigationTests : GameTest {
	[Fact]
	public void ConfirmRunsTheSelectedItemOnceAndRightRotatesTheMainMenuOneStep() {
		MainMenu menu = null;
		LevelScene scene = null;
		Engine.Build(() => {
			scene = LevelScene.Build();
			menu = LevelScene.CreateRotatingMenu<MainMenu>("MainMenu");
			menu.gameObject.SetActive(true);
		});
		Run(0.1f);
		Assert.Equal(0, menu.Selection);
		Assert.False(MusicManager.Instance.Mute);

		// Held for 0.2 s, yet the selection moves only one step.
		scene.gamepad.Direction.SetValue(1f, 0f);
		Run(0.2f);
		scene.gamepad.Direction.SetValue(0f, 0f);
		Run(0.1f);
		Assert.Equal(1, menu.Selection);
		Assert.Equal("Music", menu.mainButton.GetComponent<UILabel>().text);

		// Held for two frames and more, confirm toggles the music item once.
		scene.gamepad.Action1.SetValue(1f);
		Engine.Step(0.02f);
		Engine.Step(0.02f);
		Run(0.2f);
		scene.gamepad.Action1.SetValue(0f);
		Run(0.1f);
		Assert.True(MusicManager.Instance.Mute);

		// Left rotates back.
		scene.gamepad.Direction.SetValue(-1f, 0f);
		Run(0.1f);
		Assert.Equal(0, menu.Selection);
	}

	[Fact]
	public void CancelInALevelPausesItThroughTheInGameButtonsAndAgainResumes() {
		LevelScene scene = LevelScene.Build();
		Run(0.3f);
		scene.levelManager.LoadLevel(scene.collection[0]);
		scene.gamepad.Direction.SetValue(1f, 0f);
		Run(0.5f);
		scene.gamepad.Action2.SetValue(1f);
		Run(0.1f);
		scene.gamepad.Action2.SetValue(0f);
		Assert.True(scene.levelManager.IsLevelPauzed);
		Assert.True(scene.pauzedMenu.gameObject.activeSelf);
		// Read while paused; it must be unchanged after another 0.5 s.
		float elapsed = LevelTimer.Instance.Elapsed;
		Run(0.5f);
		Assert.Equal(elapsed, LevelTimer.Instance.Elapsed);

		// Cancel was released at the line above the first assertion, so this new press counts and
		// resumes the level.
		Run(0.1f);
		scene.gamepad.Action2.SetValue(1f);
		Run(0.1f);
		Assert.False(scene.levelManager.IsLevelPauzed);
		Assert.False(scene.pauzedMenu.gameObject.activeSelf);
	}
}
