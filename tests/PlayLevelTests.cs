/*
 * Plays the scene's first level with simulated gamepad input and checks the ball's growth and
 * mass, the spin rule for torque, the stuck rule and size triggers, death and restart, and the
 * completed menu with its times, medals, Next and Cancel. Each test builds a level scene, runs 0.3
 * s, loads a level and then advances time with Run or single Engine.Step frames. Medals are judged
 * against the level's times, which the pause test shows as 3, 6 and 9 s.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 7 and 8: a level played and finished through the level scene, as the example runs it.
/// </summary>
public class PlayLevelTests : GameTest {
	[Fact]
	public void HoldingGrowScalesTheBallToItsLimitWithMassFollowingAndStartsTheTimer() {
		LevelScene scene = LevelScene.Build();
		Run(0.3f);
		scene.levelManager.LoadLevel(scene.collection[0]);
		Run(0.1f);
		Player player = scene.Player;
		Assert.False(LevelTimer.Instance.Running);
		Assert.Equal(0f, LevelTimer.Instance.Elapsed);

		// Right stick up grows the ball; the first input also starts the timer.
		scene.gamepad.RightStickY.SetValue(1f);
		Run(0.5f);
		Assert.True(LevelTimer.Instance.Running);
		// A range is used since Run advances in whole frames.
		Assert.InRange(LevelTimer.Instance.Elapsed, 0.45f, 0.55f);
		Assert.InRange(player.transform.localScale.x, 2.9f, 3.1f);
		// Mass follows scale as scale to the power massExponent.
		Assert.Equal(Mathf.Pow(player.transform.localScale.x, player.massExponent), player.rigidbody.mass, 3);

		Run(1f);
		Assert.Equal(player.MaxScale, player.transform.localScale.x);
		Assert.Equal(player.transform.localScale.x, player.transform.localScale.z);
		// Only x and z grow; the y scale stays 0.5.
		Assert.Equal(0.5f, player.transform.localScale.y);
		Assert.Equal(Mathf.Pow(player.MaxScale, player.massExponent), player.rigidbody.mass, 3);

		scene.gamepad.RightStickY.SetValue(-1f);
		Run(2f);
		Assert.Equal(player.MinScale, player.transform.localScale.x);
	}

	[Fact]
	public void ReachingTheEndCompletesAfterASecondWithTimeMedalAndBestTimeKeptOnlyWhenBeaten() {
		LevelScene scene = LevelScene.Build();
		Run(0.3f);
		LevelInfo level = scene.collection[0];
		scene.levelManager.LoadLevel(level);
		scene.gamepad.Direction.SetValue(1f, 0f);
		Run(4f);
		scene.ReachEnd();
		// The timer stops at the end at once, while the completed menu waits: absent after 0.9 s,
		// shown by 1.1 s.
		Assert.False(LevelTimer.Instance.Running);
		Run(0.9f);
		Assert.False(scene.completedMenu.gameObject.activeSelf);
		Run(0.2f);

		InGameCompletedMenu menu = scene.completedMenu;
		Assert.True(menu.gameObject.activeSelf);
		Assert.True(level.Completed);
		Assert.Equal("4.00", menu.currentTimeLabel.text);
		// 4.00 s falls between the 3 s gold and 6 s silver times, so silver.
		Assert.Equal("medal_silver", menu.awardSprite.spriteName);
		Assert.Equal(LevelInfo.AwardType.Silver, level.Award);
		Assert.Equal("Best Time: 4.00", menu.captionLabel.text);

		// A slower run keeps the best time and its medal.
		scene.gamepad.Direction.SetValue(0f, 0f);
		menu.gameObject.SetActive(false);
		scene.levelManager.LoadLevel(level);
		scene.gamepad.Direction.SetValue(1f, 0f);
		// 10 s is slower than the 4 s best, so the best time and silver award are kept.
		Run(10f);
		scene.ReachEnd();
		Run(1.1f);
		Assert.Equal("10.00", menu.currentTimeLabel.text);
		Assert.Equal("Best Time: 4.00", menu.captionLabel.text);
		Assert.Equal(LevelInfo.AwardType.Silver, level.Award);

		// A faster one beats it and earns gold.
		menu.gameObject.SetActive(false);
		scene.levelManager.LoadLevel(level);
		// Direction is still held from the previous run, so 2 s reaches the end under the 3 s gold
		// time.
		Run(2f);
		scene.ReachEnd();
		Run(1.1f);
		Assert.Equal("Best Time: 2.00", menu.captionLabel.text);
		Assert.Equal("medal_gold", menu.awardSprite.spriteName);
	}

	[Fact]
	public void TorqueFollowsTheSpinRuleAndGrowingIsBlockedWhileStuckAndCappedByATrigger() {
		LevelScene scene = LevelScene.Build();
		Run(0.3f);
		scene.levelManager.LoadLevel(scene.collection[0]);
		Player player = scene.Player;
		scene.gamepad.Direction.SetValue(1f, 0f);
		Engine.Step(0.02f);
		// Steering right gives a negative z spin; the next frame adds the same amount again.
		float first = player.rigidbody.angularVelocity.z;
		Engine.Step(0.02f);
		float second = player.rigidbody.angularVelocity.z - first;
		Assert.True(first < 0f);
		// Steering against the spin gets the reverse multiplier, with the spin it does not.
		scene.gamepad.Direction.SetValue(-1f, 0f);
		Engine.Step(0.02f);
		float third = player.rigidbody.angularVelocity.z - first - second;
		Assert.Equal(second, first, 3);
		// Steering against the spin multiplies the push: with second = -0.1, third = 0.1 ×
		// reverseMultiplier.
		Assert.Equal(-player.reverseMultiplier * second, third, 3);
		scene.gamepad.Direction.SetValue(0f, 0f);

		// Two contacts on opposite sides: stuck, so growing waits until 0.2 s after the last one.
		Collision pinch = new Collision {
			collider = scene.levelManager.currentLevelRoot.transform.Find("End").collider,
			contacts = new ContactPoint[] { new ContactPoint { point = new Vector3(0f, 1f, 0f) }, new ContactPoint { point = new Vector3(0f, -1f, 0f) } }
		};
		float scale = player.transform.localScale.x;
		scene.gamepad.RightStickY.SetValue(1f);
		// Ten 0.02 s frames, each with a fresh contact, keep the ball at its scale for 0.2 s.
		for (int i = 0; i < 10; i++) {
			player.gameObject.SendMessage("OnCollisionStay", pinch);
			Engine.Step(0.02f);
		}
		Assert.Equal(scale, player.transform.localScale.x);
		Run(0.3f);
		// 0.3 s after the last contact growth resumes, still counted as one grow press.
		Assert.True(player.transform.localScale.x > scale);
		Assert.Equal(1, player.GrowCounter);

		LimitPlayerSizeTrigger limit = new GameObject("Limit").AddComponent<LimitPlayerSizeTrigger>();
		limit.maxScale = 2f;
		limit.gameObject.SendMessage("OnTriggerEnter", player.collider);
		Run(1f);
		// While inside the trigger the ball stops at 2, with mass 2 to the power massExponent.
		Assert.Equal(2f, player.transform.localScale.x);
		Assert.Equal(Mathf.Pow(2f, player.massExponent), player.rigidbody.mass, 3);
		limit.gameObject.SendMessage("OnTriggerExit", player.collider);
		Run(1f);
		Assert.Equal(player.MaxScale, player.transform.localScale.x);

		// Two down presses with a release between them count as two shrinks.
		scene.gamepad.RightStickY.SetValue(-1f);
		Run(0.1f);
		scene.gamepad.RightStickY.SetValue(0f);
		Run(0.1f);
		scene.gamepad.RightStickY.SetValue(-1f);
		Run(0.1f);
		Assert.Equal(1, player.GrowCounter);
		Assert.Equal(2, player.ShrinkCounter);
	}

	[Fact]
	public void DeathRestartsTheLevelAfterTwoSeconds() {
		LevelScene scene = LevelScene.Build();
		Run(0.3f);
		scene.levelManager.LoadLevel(scene.collection[0]);
		Run(0.1f);
		GameObject root = scene.levelManager.currentLevelRoot;
		scene.Player.Die();
		// At 1.9 s the same level root remains; by 2.1 s the level has been reloaded.
		Run(1.9f);
		Assert.Same(root, scene.levelManager.currentLevelRoot);
		Run(0.2f);
		Assert.NotSame(root, scene.levelManager.currentLevelRoot);
		Assert.False(scene.Player.Died);
		Assert.Same(scene.collection[0], scene.levelManager.CurrentLevel);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CancelSkipsTheWaitAndConfirmOnNextLoadsTheFollowingLevel() {
		LevelScene scene = LevelScene.Build();
		// The next level has a preview camera, so it gets stars at its End, which lies farther on.
		Transform next = scene.collection[1].prefab.transform;
		Engine.Build(() => new GameObject("Preview Camera").AddComponent<PreviewCamera>().transform.parent = next);
		// Moving End to x = 40 lets the test check the stars were placed at End.
		next.Find("End").localPosition = new Vector3(40f, 0f, 0f);
		scene.levelManager.stars = Engine.CreatePrefab("Stars");
		Run(0.3f);
		scene.levelManager.LoadLevel(scene.collection[0]);
		scene.gamepad.Direction.SetValue(1f, 0f);
		Run(1f);
		scene.gamepad.Direction.SetValue(0f, 0f);
		scene.ReachEnd();
		// One frame after reaching the end the in-game buttons are already hidden.
		Engine.Step(0.02f);
		Assert.False(scene.inGameButtons.gameObject.activeSelf);
		int completions = 0;
		// Counts every raise of the Completed event from here on.
		scene.levelManager.Completed += () => completions++;
		// Cancel held over several frames completes the level once.
		scene.gamepad.Action2.SetValue(1f);
		Run(0.1f);
		scene.gamepad.Action2.SetValue(0f);
		// Cancel held for 0.1 s skips the wait and completes the level once.
		Assert.Equal(1, completions);
		Assert.True(scene.completedMenu.gameObject.activeSelf);
		// The 1 s of movement before the end.
		Assert.Equal("1.00", scene.completedMenu.currentTimeLabel.text);
		Run(1.5f);
		Assert.True(scene.collection[0].Completed);

		Assert.Equal("Next", scene.completedMenu.mainButton.GetComponent<UILabel>().text);
		scene.gamepad.Action1.SetValue(1f);
		Run(0.1f);
		scene.gamepad.Action1.SetValue(0f);
		// Next loads the collection's second level, whose stars stand at its moved End.
		Assert.Same(scene.collection[1], scene.levelManager.CurrentLevel);
		Assert.Equal(40f, scene.levelManager.currentLevelRoot.transform.Find("Stars").position.x);
		Assert.False(scene.completedMenu.gameObject.activeSelf);
		Assert.True(scene.inGameButtons.gameObject.activeSelf);
		Assert.False(scene.levelManager.IsLevelPauzed);

		// Cancel on the completed menu only opens the level list.
		scene.ReachEnd();
		Run(1.1f);
		scene.gamepad.Action2.SetValue(1f);
		Run(0.1f);
		scene.gamepad.Action2.SetValue(0f);
		// Cancel on the completed menu adds one more completion and opens the level list.
		Assert.Equal(2, completions);
		Assert.True(scene.levelSelectMenu.gameObject.activeSelf);
		Assert.False(scene.completedMenu.gameObject.activeSelf);
		// Played again, as the level list's play does.
		scene.levelSelectMenu.gameObject.SetActive(false);
		scene.levelManager.LoadLevel(scene.collection[1]);
		scene.inGameButtons.Enable();
		Run(0.1f);

		// Next after the collection's last level opens the level list at that level.
		scene.levelManager.mainContent = scene.pack;
		scene.ReachEnd();
		Run(1.1f);
		scene.gamepad.Action1.SetValue(1f);
		Run(0.1f);
		Assert.True(scene.levelSelectMenu.gameObject.activeSelf);
		// Selection 1 is the index of the collection's last level, the one just finished.
		Assert.Equal(1, scene.levelSelectMenu.Selection);
		Assert.False(scene.completedMenu.gameObject.activeSelf);
		Assert.False(scene.inGameButtons.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}
}
