using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the first level of the level scene with the gamepad steps given on the command line, for
/// example: grow 0.5 right 2 end. A step is grow, shrink, left, right or wait with the seconds it is
/// held; end means the ball reached the End.
/// </summary>
public static class Program {
	public static int Main(string[] args) {
		LevelScene scene = LevelScene.Build();
		Engine.Step(0.02f);
		LevelInfo level = scene.collection[0];
		scene.levelManager.LoadLevel(level);
		Console.WriteLine("Level loaded: {0} {1}", level.number, level.name);
		Console.WriteLine("Best time so far: {0:0.00}", level.BestTime);

		for (int i = 0; i < args.Length; i++) {
			string step = args[i];
			if (step == "end") {
				scene.ReachEnd();
				LevelScene.Run(1.5f);
				continue;
			}
			if (i + 1 >= args.Length) {
				Console.Error.WriteLine("Step '{0}' needs the seconds it is held.", step);
				return 1;
			}
			float seconds = float.Parse(args[++i], CultureInfo.InvariantCulture);
			float stick = step == "grow" ? 1f : step == "shrink" ? -1f : 0f;
			float direction = step == "right" ? 1f : step == "left" ? -1f : 0f;
			if (stick == 0f && direction == 0f && step != "wait") {
				Console.Error.WriteLine("Unknown step '{0}'.", step);
				return 1;
			}
			scene.gamepad.RightStickY.SetValue(stick);
			scene.gamepad.Direction.SetValue(direction, 0f);
			LevelScene.Run(seconds);
			scene.gamepad.RightStickY.SetValue(0f);
			scene.gamepad.Direction.SetValue(0f, 0f);
			Console.WriteLine("After {0} {1}s: ball size {2:0.00}, mass {3:0.00}, timer {4:0.00}", step, seconds, scene.Player.transform.localScale.x, scene.Player.rigidbody.mass, LevelTimer.Instance.Elapsed);
		}

		InGameCompletedMenu menu = scene.completedMenu;
		if (!menu.gameObject.activeSelf) {
			Console.WriteLine("Level not completed; timer {0:0.00}", LevelTimer.Instance.Elapsed);
		} else {
			Console.WriteLine("Completed: {0} {1}", menu.numberLabel.text, menu.titleLabel.text);
			Console.WriteLine("Time: {0}", menu.currentTimeLabel.text);
			Console.WriteLine("Medal: {0}", menu.awardSprite.enabled ? menu.awardSprite.spriteName : "none");
			Console.WriteLine("Medal limits: gold {0}, silver {1}, bronze {2}", menu.goldTimeLabel.text, menu.silverTimeLabel.text, menu.bronzeTimeLabel.text);
			Console.WriteLine(menu.captionLabel.text);
		}

		// The run ends as Unity ends one: every object hears that the application quits.
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>()) {
			go.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
		}
		return 0;
	}
}
