using UnityEngine;
using Xunit;

/// <summary>
/// Job 11: gamepad, touch and tilt input turned into torque, scale and brake by the control
/// schemes, on a 1280 x 720 screen of 96 dpi.
/// </summary>
public class ControlSchemeTests : GameTest {
	[Fact]
	public void TheSavedSchemeRunsBesideTheGamepadAndDrivesTheBallUntilAnotherIsChosen() {
		PlayerPrefs.SetInt("setting-controls-pref", 1);
		LevelScene scene = null;
		ControlScheme[] schemes = null;
		Engine.Build(() => {
			scene = LevelScene.Build();
			GameObject input = GameObject.Find("InputManager");
			schemes = new ControlScheme[] { input.GetComponent<StandardControlScheme>(), input.AddComponent<TouchJoyDualControlScheme>(), input.AddComponent<TiltControlScheme>() };
			input.GetComponent<iO.InputManager>().selectableControlSchemes = schemes;
		});
		Run(0.3f);
		Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(schemes, s => s.enabled));
		scene.levelManager.LoadLevel(scene.collection[0]);
		Engine.TouchDown(1, new Vector2(200f, 300f));
		Engine.TouchDown(2, new Vector2(1000f, 300f));
		Run(0.1f);
		Engine.TouchMove(1, new Vector2(300f, 300f));
		Engine.TouchMove(2, new Vector2(1000f, 400f));
		Run(0.5f);
		Player player = scene.Player;
		Assert.Equal(0.8f, player.TorqueInput, 3);
		Assert.Equal(0.8f, player.ScaleInput, 3);
		Assert.True(player.rigidbody.angularVelocity.z < 0f);
		Assert.True(LevelTimer.Instance.Running);

		// The gamepad adds to the touches; the sum is capped at 1.
		scene.gamepad.Direction.SetValue(1f, 0f);
		Run(0.1f);
		Assert.Equal(1f, player.TorqueInput);

		iO.InputManager manager = iO.InputManager.Instance;
		manager.SwitchControlScheme(3);
		Assert.True(schemes[1].enabled);
		manager.PreferredControlScheme = 2;
		Assert.Equal(new[] { true, false, true }, System.Array.ConvertAll(schemes, s => s.enabled));
		Assert.Equal(2, manager.PreferredControlScheme);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SticksReadTheDragPastTheDeadZoneAndEachHalfOfTheScreenKeepsItsFirstFinger() {
		GameObject go = new GameObject("Schemes");
		TouchJoySingleControlScheme single = go.AddComponent<TouchJoySingleControlScheme>();
		TouchJoyDualControlScheme dual = go.AddComponent<TouchJoyDualControlScheme>();
		TouchJoyTwinControlScheme twin = go.AddComponent<TouchJoyTwinControlScheme>();
		TouchSidesControlScheme sides = go.AddComponent<TouchSidesControlScheme>();
		TouchSidesSwipeControlScheme sidesSwipe = go.AddComponent<TouchSidesSwipeControlScheme>();
		Touch(1, 200f, 300f);
		// Twin sticks are fixed 145 px from the sides at mid height; a side held steers toward it.
		AssertAxes(twin, 0.44f, -0.48f);
		AssertAxes(sides, -1f, 0f);

		// 24 px of a 125 px half stick is inside the 0.2 dead zone; 25 px is not.
		Move(1, 224f, 324f);
		AssertAxes(single, 0f, 0f);
		AssertAxes(sides, -1f, 0f);
		Assert.Equal(0.48f, sidesSwipe.GetScaleAxis(), 3);
		// A finger that rests after the swipe scales no more.
		Run(0.02f);
		Assert.Equal(0f, sidesSwipe.GetScaleAxis());
		Move(1, 225f, 400f);
		AssertAxes(single, 0.2f, 0.8f);
		AssertAxes(dual, 0.2f, 0f);
		AssertAxes(sides, -1f, 0.8f);

		// A second finger: the single stick ignores it, both sides brake, the right stick scales.
		Touch(2, 1000f, 300f);
		AssertAxes(single, 0.2f, 0.8f);
		AssertAxes(sides, 0f, 0.8f, 1f);
		Move(2, 900f, 200f);
		AssertAxes(dual, 0.2f, -0.8f);
		AssertAxes(twin, -1f, -0.96f);
		Engine.TouchUp(1);
		Run(0.02f);
		AssertAxes(single, 0f, 0f);
		AssertAxes(sides, 1f, -0.8f);
		AssertAxes(dual, 0f, -0.8f);
	}

	[Fact]
	public void OnScreenButtonsAndKeysSteerScaleAndBrakeAndLannorenKeepsTheFirstSide() {
		Engine.SetTouchSupported(true);
		GameObject go = new GameObject("Schemes");
		go.SetActive(false);
		TouchButtons buttons = go.AddComponent<TouchButtons>();
		GUIContent icon = new GUIContent { image = new Texture2D(8, 8, TextureFormat.RGBA32, false, false) };
		buttons.buttonStyle = new GUIStyle();
		buttons.upContent = buttons.downContent = buttons.leftContent = buttons.rightContent = icon;
		TouchKeysControlScheme keys = go.AddComponent<TouchKeysControlScheme>();
		keys.keyStyle = new GUIStyle { fixedWidth = 100f, fixedHeight = 100f, margin = new RectOffset { left = 10, right = 10, top = 10, bottom = 10 } };
		keys.up = keys.down = keys.left = keys.right = icon;
		SylanoControls sylano = go.AddComponent<SylanoControls>();
		SylanoControls2 sylano2 = go.AddComponent<SylanoControls2>();
		sylano.margin = sylano2.margin = 10f;
		sylano.leftButtonRect = sylano.rightButtonRect = sylano2.leftButtonRect = sylano2.rightButtonRect = sylano2.topButtonRect = new Rect(0f, 0f, 100f, 100f);
		LannorenControlScheme lannoren = go.AddComponent<LannorenControlScheme>();
		go.SetActive(true);
		Run(0.02f);
		lannoren.GetTorqueAxis();

		// Bottom left: Sylano's left button, the right one of the 58 px touch buttons.
		Touch(1, 60f, 60f);
		AssertAxes(sylano, -1f, 0f);
		AssertAxes(buttons, 1f, 0f);
		Assert.Equal(-1f, lannoren.GetTorqueAxis());
		Touch(2, 170f, 60f);
		AssertAxes(sylano, 0f, 0f, 1f);
		AssertAxes(sylano2, 0f, 0f, 1f);
		Assert.Equal(-1f, lannoren.GetTorqueAxis());
		Touch(3, 280f, 60f);
		AssertAxes(sylano2, 0f, 1f, 1f);

		// A finger on Lannoren's other side is an anchor; its rise over half the height scales.
		Touch(4, 1220f, 60f);
		Assert.Equal(0f, lannoren.GetScaleAxis());
		AssertAxes(keys, 1f, 0f);
		AssertAxes(buttons, 1f, -1f);
		Move(4, 1220f, 240f);
		Assert.Equal(0.5f, lannoren.GetScaleAxis(), 3);
		Assert.Equal(-1f, lannoren.GetTorqueAxis());

		// Lifting ends the touch buttons' hold with the mouse-up Unity makes of it.
		foreach (int finger in new[] { 1, 2, 3, 4 }) {
			Engine.TouchUp(finger);
		}
		Event.current = new Event { type = EventType.MouseUp };
		Run(0.04f);
		Assert.Equal(0f, lannoren.GetTorqueAxis());
		AssertAxes(buttons, 0f, 0f);
		Touch(5, 1100f, 180f);
		AssertAxes(keys, 0f, 1f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TiltSteersPastItsDeadZoneAndSwipesScaleFromWhereTheyLastTurned() {
		Engine.SetDeviceOrientation(DeviceOrientation.LandscapeLeft);
		GameObject go = new GameObject("Schemes");
		go.SetActive(false);
		TiltControlScheme tilt = go.AddComponent<TiltControlScheme>();
		SwipeControls swipe = go.AddComponent<SwipeControls>();
		SylanoControls sylano = go.AddComponent<SylanoControls>();
		sylano.leftButtonRect = sylano.rightButtonRect = new Rect(0f, 0f, 100f, 100f);
		go.SetActive(true);
		Engine.SetGravity(new Vector3(0f, -0.1f, -1f));
		Run(0.02f);
		Assert.Equal(0.5f, tilt.GetTorqueAxis(), 3);
		Engine.SetGravity(new Vector3(0f, -0.03f, -1f));
		Run(0.02f);
		Assert.Equal(0f, tilt.GetTorqueAxis());
		// An unknown orientation keeps the last landscape one.
		Engine.SetDeviceOrientation(DeviceOrientation.Unknown);
		Engine.SetGravity(new Vector3(0f, 0.1f, -1f));
		Run(0.02f);
		Assert.Equal(-0.5f, tilt.GetTorqueAxis(), 3);

		// 96 dpi: half the 3 inch swipe area is 144 px.
		Touch(1, 1000f, 300f);
		AssertAxes(tilt, -0.5f, -1f);
		Move(1, 1025f, 400f);
		AssertAxes(swipe, 0f, 0.694f);
		Assert.Equal(0.694f, sylano.GetScaleAxis(), 3);
		Move(1, 1125f, 390f);
		AssertAxes(swipe, 0.868f, 0f);
		AssertAxes(tilt, -0.5f, 1f);
		// A touch on the left half brakes the tilt; Sylano ignores swipes that start on a button.
		Touch(2, 20f, 20f);
		AssertAxes(tilt, 0f, 1f, 1f);
		Move(2, 20f, 200f);
		Assert.Equal(0f, sylano.GetScaleAxis());

		// A screen of unknown density keeps the 256 px swipe area.
		Engine.SetScreen(1280, 720, 0f);
		GameObject unknown = new GameObject("Unknown density");
		swipe = unknown.AddComponent<SwipeControls>();
		sylano = unknown.AddComponent<SylanoControls>();
		Touch(3, 1000f, 300f);
		AssertAxes(swipe, 0f, 0f);
		Move(3, 1064f, 364f);
		AssertAxes(swipe, 0.5f, 0.5f);
		Assert.Equal(0.5f, sylano.GetScaleAxis(), 3);
	}

	static void Touch(int finger, float x, float y) {
		Engine.TouchDown(finger, new Vector2(x, y));
		Run(0.02f);
	}

	static void Move(int finger, float x, float y) {
		Engine.TouchMove(finger, new Vector2(x, y));
		Run(0.02f);
	}

	static void AssertAxes(ControlScheme scheme, float torque, float scale, float brake = 0f) {
		Assert.Equal(torque, scheme.GetTorqueAxis(), 3);
		Assert.Equal(scale, scheme.GetScaleAxis(), 3);
		Assert.Equal(brake, scheme.GetBrakeAxis(), 3);
	}
}
