/*
 * Pauses a loaded level through the pause button or the cancel button and checks the timer, the
 * ball's physics, the input manager and the pause menu's restart and next actions. A separate test
 * exercises the Pauze and UnPauze extensions on bare rigidbodies. The Press helpers hold a control
 * for 0.1 s and release it for 0.1 s, and Pause asserts that the level really paused.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Job 9: pausing a level through the in-game buttons and the pause menu.
/// </summary>
public class PauseTests : GameTest {
	[Fact]
	public void ThePauseButtonStopsTimerAndBallAndShowsTheTimesThenResumesWithTheVelocitiesKept() {
		LevelScene scene = LevelScene.Build();
		Run(0.3f);
		scene.levelManager.LoadLevel(scene.collection[0]);
		scene.gamepad.Direction.SetValue(1f, 0f);
		Run(1f);
		Rigidbody body = scene.Player.rigidbody;
		// Captured before pausing so the resume can be compared against them.
		Vector3 velocity = body.velocity;
		Vector3 spin = body.angularVelocity;
		GameObject pauze = scene.inGameButtons.pauzeButton.gameObject;
		pauze.SendMessage("OnClick");
		Run(0.5f);

		InGamePauzedMenu menu = scene.pauzedMenu;
		Assert.True(menu.gameObject.activeSelf);
		Assert.Equal("First Roll", menu.titleLabel.text);
		// The timer ran for the 1 s of movement; the 0.5 s spent paused is not added.
		Assert.Equal("1.00", menu.currentTimeLabel.text);
		Assert.Equal("3.00 6.00 9.00", menu.goldTimeLabel.text + " " + menu.silverTimeLabel.text + " " + menu.bronzeTimeLabel.text);
		Assert.Equal("Restart", menu.mainButton.GetComponent<UILabel>().text);
		Assert.Equal(1f, LevelTimer.Instance.Elapsed, 3);
		Assert.True(body.isKinematic);
		Assert.Equal(Vector3.zero, body.angularVelocity);
		// The input manager's object is switched off while paused and comes back on resume.
		Assert.False(iO.InputManager.Instance.gameObject.activeSelf);

		pauze.SendMessage("OnClick");
		Assert.False(menu.gameObject.activeSelf);
		Assert.False(body.isKinematic);
		Assert.Equal(velocity, body.velocity);
		Assert.Equal(spin, body.angularVelocity);
		Run(0.5f);
		// 1.0 s before the pause plus 0.5 s after the resume.
		Assert.Equal(1.5f, LevelTimer.Instance.Elapsed, 3);
		Assert.True(iO.InputManager.Instance.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheMenuRestartsOnConfirmOrR_LoadsTheNextLevelAndAfterTheLastOpensTheLevelList() {
		LevelScene scene = LevelScene.Build();
		LevelSelectMenu list = scene.levelSelectMenu;
		Run(0.3f);
		LevelManager levels = scene.levelManager;
		levels.LoadLevel(scene.collection[0]);
		GameObject root = levels.currentLevelRoot;
		scene.gamepad.Direction.SetValue(1f, 0f);
		Run(1f);
		scene.gamepad.Direction.SetValue(0f, 0f);
		Pause(scene);
		// The pause menu's main button is "Restart" at first, so Confirm reloads the level and the
		// timer goes back to 0.
		Press(scene.gamepad.Action1);
		Assert.NotSame(root, levels.currentLevelRoot);
		Assert.False(levels.IsLevelPauzed);
		Assert.False(scene.pauzedMenu.gameObject.activeSelf);
		Assert.Equal(0f, LevelTimer.Instance.Elapsed);

		// R restarts a paused level too; unpaused before the first move, the timer stays stopped.
		Pause(scene);
		root = levels.currentLevelRoot;
		Engine.PressKey(KeyCode.R);
		Run(0.1f);
		Engine.ReleaseKey(KeyCode.R);
		Assert.NotSame(root, levels.currentLevelRoot);
		Assert.False(levels.IsLevelPauzed);
		Assert.False(LevelTimer.Instance.Running);

		Pause(scene);
		// One step left moves the main button from "Restart" to "Next".
		Press(scene.gamepad.Direction, -1f);
		Assert.Equal("Next", scene.pauzedMenu.mainButton.GetComponent<UILabel>().text);
		Press(scene.gamepad.Action1);
		Assert.Equal("2", levels.CurrentLevel.number);
		Assert.False(levels.IsLevelPauzed);
		Assert.True(scene.Player.enabled);

		// After this level, Next opens the level list instead of loading another level.
		levels.LoadLevel(scene.collection[1]);
		Pause(scene);
		Press(scene.gamepad.Direction, -1f);
		Press(scene.gamepad.Action1);
		Assert.True(list.gameObject.activeSelf);
		Assert.False(scene.pauzedMenu.gameObject.activeSelf);
		Assert.False(scene.inGameButtons.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BodiesKeepTheStateOfTheFirstPauseAndKinematicOrSleepingOnesStaySo() {
		Rigidbody moving = new GameObject("Moving").AddComponent<Rigidbody>();
		Rigidbody resting = new GameObject("Resting").AddComponent<Rigidbody>();
		Rigidbody kinematic = new GameObject("Kinematic").AddComponent<Rigidbody>();
		moving.velocity = new Vector3(1f, 2f, 0f);
		moving.angularVelocity = new Vector3(0f, 0f, 3f);
		resting.Sleep();
		kinematic.isKinematic = true;
		kinematic.velocity = Vector3.one;

		// Resuming a body never paused does nothing.
		moving.UnPauze();
		Assert.Null(moving.GetComponent<RigidbodyPauzed>());
		// Pausing a body twice must keep the state saved by the first pause, not the zeroed state
		// left by it.
		foreach (Rigidbody body in new[] { moving, resting, kinematic, moving }) {
			body.Pauze();
		}
		Assert.True(moving.isKinematic);
		// A body that was already kinematic keeps its velocity through the pause.
		Assert.Equal(Vector3.one, kinematic.velocity);
		foreach (Rigidbody body in new[] { moving, resting, kinematic }) {
			body.UnPauze();
		}
		Assert.False(moving.isKinematic);
		Assert.False(moving.IsSleeping());
		Assert.Equal(new Vector3(1f, 2f, 0f), moving.velocity);
		Assert.Equal(new Vector3(0f, 0f, 3f), moving.angularVelocity);
		Assert.True(resting.IsSleeping());
		Assert.False(resting.isKinematic);
		Assert.True(kinematic.isKinematic);
	}

	// Without a touch screen the pause button is hidden; cancel pauses.
	static void Pause(LevelScene scene) {
		Press(scene.gamepad.Action2);
		Assert.True(scene.levelManager.IsLevelPauzed);
	}

	/// <summary>
	/// Holds a button at full value for 0.1 s, releases it and runs 0.1 s more.
	/// </summary>
	static void Press(InControl.InputControl button) {
		button.SetValue(1f);
		Run(0.1f);
		button.SetValue(0f);
		Run(0.1f);
	}

	/// <summary>
	/// The same press on the x axis of a stick, with y held at 0.
	/// </summary>
	static void Press(InControl.TwoAxisInputControl stick, float x) {
		stick.SetValue(x, 0f);
		Run(0.1f);
		stick.SetValue(0f, 0f);
		Run(0.1f);
	}
}
