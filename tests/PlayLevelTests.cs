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

		scene.gamepad.RightStickY.SetValue(1f);
		Run(0.5f);
		Assert.True(LevelTimer.Instance.Running);
		Assert.InRange(LevelTimer.Instance.Elapsed, 0.45f, 0.55f);
		Assert.InRange(player.transform.localScale.x, 2.9f, 3.1f);
		Assert.Equal(Mathf.Pow(player.transform.localScale.x, player.massExponent), player.rigidbody.mass, 3);

		Run(1f);
		Assert.Equal(player.MaxScale, player.transform.localScale.x);
		Assert.Equal(player.transform.localScale.x, player.transform.localScale.z);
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
		Assert.False(LevelTimer.Instance.Running);
		Run(0.9f);
		Assert.False(scene.completedMenu.gameObject.activeSelf);
		Run(0.2f);

		InGameCompletedMenu menu = scene.completedMenu;
		Assert.True(menu.gameObject.activeSelf);
		Assert.True(level.Completed);
		Assert.Equal("4.00", menu.currentTimeLabel.text);
		Assert.Equal("medal_silver", menu.awardSprite.spriteName);
		Assert.Equal(LevelInfo.AwardType.Silver, level.Award);
		Assert.Equal("Best Time: 4.00", menu.captionLabel.text);

		// A slower run keeps the best time and its medal.
		scene.gamepad.Direction.SetValue(0f, 0f);
		menu.gameObject.SetActive(false);
		scene.levelManager.LoadLevel(level);
		scene.gamepad.Direction.SetValue(1f, 0f);
		Run(10f);
		scene.ReachEnd();
		Run(1.1f);
		Assert.Equal("10.00", menu.currentTimeLabel.text);
		Assert.Equal("Best Time: 4.00", menu.captionLabel.text);
		Assert.Equal(LevelInfo.AwardType.Silver, level.Award);

		// A faster one beats it and earns gold.
		menu.gameObject.SetActive(false);
		scene.levelManager.LoadLevel(level);
		Run(2f);
		scene.ReachEnd();
		Run(1.1f);
		Assert.Equal("Best Time: 2.00", menu.captionLabel.text);
		Assert.Equal("medal_gold", menu.awardSprite.spriteName);
	}
}
