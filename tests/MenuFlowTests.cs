/*
 * MenuFlow assembles a level scene with the menu scene's menus on a fresh engine, links each menu
 * to the others and leaves only the title menu active. Its Click, Confirm and Press helpers send
 * one input and then run frames, so every assertion after them sees the menus' reaction. The tests
 * build a MenuFlow, drive it through these helpers and check labels, active menus, music and
 * control schemes. A second run is simulated by Engine.Reset and a new build, so anything still
 * set afterwards is what the game keeps between runs.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The level scene with the menus of the menu scene: title (active), main, pack, credits, splash,
/// store and controls selection, and three selectable control schemes.
/// </summary>
public class MenuFlow {
	public LevelScene level;
	public TitleMenu title;
	public MainMenu main;
	public LevelPackMenu packMenu;
	public InfoMenu info;
	public SplashMenu splash;
	public StoreMenu store;
	public ControlsSelectionMenu controls;
	/// <summary>
	/// Filled in Create: the input manager's first selectable scheme followed by two added tilt
	/// schemes.
	/// </summary>
	public ControlScheme[] schemes;

	/// <summary>
	/// Builds the scene on an English (en-US) device.
	/// </summary>
	public static MenuFlow Build(bool locked) {
		// Set before the build so the scene starts in English whatever the test machine's culture;
		// the controls splash test relies on this when it expects the texture ending in _en.
		System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
		MenuFlow s = new MenuFlow();
		// Create runs inside Engine.Build, so all its objects belong to the built scene, and the
		// fields are set by the time s is returned.
		Engine.Build(() => s.Create(locked));
		return s;
	}

	void Create(bool locked) {
		level = LevelScene.Build();
		level.inGameButtons.gameObject.SetActive(false);
		LevelManager manager = level.levelManager;
		// Locking the pack as main content adds the store item: the locked main menu has seven
		// items, the unlocked one six.
		if (locked) {
			manager.mainContent = level.pack;
			level.pack.IsLocked = true;
		}
		// The first collection level is the one the controls menu loads behind its buttons.
		manager.testControlsLevel = level.collection[0].prefab;
		iO.InputManager input = Object.FindObjectOfType<iO.InputManager>();
		// Replacing the list with three schemes makes the controls menu lay out three buttons, at
		// x = -300, 0 and 300.
		schemes = new ControlScheme[] { input.selectableControlSchemes[0], input.gameObject.AddComponent<TiltControlScheme>(), input.gameObject.AddComponent<TiltControlScheme>() };
		input.selectableControlSchemes = schemes;
		new GameObject("GameStore").AddComponent<GameStore>();

		title = LevelScene.CreateRotatingMenu<TitleMenu>("TitleMenu");
		title.gameObject.SetActive(true);
		// The track name is what MusicManager reports as its current track once the title menu has
		// started.
		title.menuTrack = new AudioClip { name = "Title", length = 60f };
		main = LevelScene.CreateRotatingMenu<MainMenu>("MainMenu");
		title.mainMenu = main;
		main.titleMenu = title;
		main.controlsSplash = new Texture();

		packMenu = LevelScene.CreateRotatingMenu<LevelPackMenu>("LevelPackMenu");
		// These sprites are discarded; they only have to exist by these names under the pack menu
		// and its main button.
		Child<UISprite>(packMenu, "wheel outer");
		Child<UISprite>(packMenu.mainButton.transform, "Button");
		packMenu.titleLabel = Child<UILabel>(packMenu, "Title");
		packMenu.captionLabel = Child<UILabel>(packMenu, "Caption");
		packMenu.backButton = Child<UIButton>(packMenu, "Back").gameObject;
		main.levelPackMenu = packMenu;

		// A null parent leaves the new object at the root of the scene.
		info = Child<InfoMenu>(null, "InfoMenu");
		info.mainMenu = main;
		info.backButton = Child<UIButton>(info, "Back");
		info.infoLabel = Child<UILabel>(info, "Text");
		// The credits test expects exactly this text in infoLabel.
		info.infoText = new TextAsset { text = "Made by us" };
		info.dragPanel = Child<UIDraggablePanel>(info, "Panel");
		main.infoMenu = info;

		splash = level.splashMenu;
		splash.mainMenu = main;
		main.splashMenu = splash;

		store = Child<StoreMenu>(null, "StoreMenu");
		store.title = Child<UILabel>(store, "Title");
		store.purchaseButton = Child<UIButton>(store, "Buy");
		store.backButton = Child<UIButton>(store, "Back");
		store.background = Child<UITexture>(store, "Background");
		main.storeMenu = store;

		controls = Child<ControlsSelectionMenu>(null, "ControlsMenu");
		controls.mainMenu = main;
		controls.backgroundCamera = manager.backgroundCamera;
		controls.backButton = Child<UIButton>(controls, "Back").gameObject;
		controls.itemButton = Child<UISprite>(Child<Transform>(controls, "Buttons"), "Item").gameObject;
		// Every menu but the title starts inactive. The tests detect that a menu has opened by its
		// object becoming active.
		foreach (MonoBehaviour menu in new MonoBehaviour[] { packMenu, info, splash, store, controls }) {
			menu.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns the component the new object already has when there is one. Transform always exists,
	/// so Child&lt;Transform&gt; returns the object's own transform instead of adding a second one.
	/// </summary>
	public static T Child<T>(Component parent, string name) where T : Component {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	public string Label {
		// The main button's label shows the text of the selected item, so this reads the current
		// selection.
		get { return main.mainButton.GetComponent<UILabel>().text; }
	}

	public int ItemCount {
		// The first three children of the main menu are not items: ten children give the seven
		// items of the locked menu.
		get { return main.transform.childCount - 3; }
	}

	public GameObject Item(int index) {
		// Same offset of three as ItemCount, so index 0 is the first item.
		return main.transform.GetChild(index + 3).gameObject;
	}

	/// <summary>
	/// Clicks an item of the main menu, as NGUI does: a click on the selected item confirms it.
	/// </summary>
	public void Click(int index) {
		Item(index).SendMessage("OnClick");
		// A tenth of a second of frames lets the menu react to the click before the caller
		// asserts.
		LevelScene.Run(0.1f);
	}

	public void Confirm() {
		main.mainButton.SendMessage("OnClick");
		LevelScene.Run(0.1f);
	}

	/// <summary>
	/// A press of a gamepad button, read by the menu input sender.
	/// </summary>
	public void Press(InControl.InputControl button) {
		// Held for 0.1 s and then released for 0.1 s, so the press and the release fall on
		// separate frames.
		button.SetValue(1f);
		LevelScene.Run(0.1f);
		button.SetValue(0f);
		LevelScene.Run(0.1f);
	}

	/// <summary>
	/// Waits out the title menu's input delay and confirms it, which opens the main menu.
	/// </summary>
	public void OpenMain() {
		// 4.1 s is past the title menu's four-second input delay, so this press is not ignored.
		LevelScene.Run(4.1f);
		Press(level.gamepad.Action1);
	}
}

/// <summary>
/// Jobs 1, 2, 3 and 10: boot scenes, title menu, main menu and controls selection.
/// </summary>
public class MenuFlowTests : GameTest {
	[Fact]
	public void BootScenesLoadTheNextSceneAtOnceThenAfter2_6And1_6SecondsOfRealTime() {
		// On a 1000×600 screen the 2000×500 logo is scaled down by half to 1000×250, with z also
		// halved to 0.5, while the 800×400 logo already fits and keeps its scale.
		Engine.SetScreen(1000, 600, 96f);
		Transform logo = null, small = null;
		Engine.RegisterScene("boot", 0, () => {
			new GameObject("Startup").AddComponent<Startup>();
			new GameObject("Framerate").AddComponent<TargetFramerate>();
		});
		Engine.RegisterScene("splash", 1, () => {
			new GameObject("Splash").AddComponent<SplashScene>();
			logo = new GameObject("Logo").transform;
			logo.localScale = new Vector3(2000f, 500f, 1f);
			logo.gameObject.AddComponent<SplashLogo>();
			small = new GameObject("Small").transform;
			small.localScale = new Vector3(800f, 400f, 1f);
			small.gameObject.AddComponent<SplashLogo>();
		});
		Engine.RegisterScene("loading", 2, () => new GameObject("Bar").AddComponent<LoadingBar>().iconObject = new GameObject("Icon"));
		Engine.RegisterScene("title", 3, () => { });
		Application.LoadLevel(0);
		// Loading the boot scene sets the frame rate at once, and the first step of 0.02 s already
		// loads the splash scene.
		Assert.Equal(30, Application.targetFrameRate);
		Engine.Step(0.02f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(new Vector3(1000f, 250f, 0.5f), logo.localScale);
		Assert.Equal(new Vector3(800f, 400f, 1f), small.localScale);

		// Real time counts, so a stopped game still moves on.
		Time.timeScale = 0f;
		Run(2.56f);
		Assert.Equal(1, Application.loadedLevel);
		Run(0.1f);
		Assert.Equal(2, Application.loadedLevel);
		Run(1.5f);
		Assert.Equal(2, Application.loadedLevel);
		Run(0.1f);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TitleMenuPlaysItsTrackIgnoresInputFor4SecondsThenConfirmOpensTheMainMenuAndCancelQuits() {
		MenuFlow s = MenuFlow.Build(false);
		Run(0.1f);
		Assert.Equal("Title", MusicManager.Instance.currentTrack);
		Assert.Equal("Start", s.title.mainButton.GetComponent<UILabel>().text);
		Assert.False(iO.InputManager.Instance.gameObject.activeSelf);

		// About 3.6 s in, the confirm press and the cancel press both fall within the delay, so
		// nothing happens. After 0.2 s more, 4.2 s have passed and confirm opens the main menu.
		Run(3.5f);
		s.Press(s.level.gamepad.Action1);
		s.Press(s.level.gamepad.Action2);
		Assert.True(s.title.gameObject.activeSelf);
		Assert.False(Engine.QuitRequested);
		Run(0.2f);
		s.Press(s.level.gamepad.Action1);
		Assert.False(s.title.gameObject.activeSelf);
		Assert.True(s.main.gameObject.activeSelf);

		// Escape in the main menu goes back to the title menu, where cancel quits.
		Engine.PressKey(KeyCode.Escape);
		Run(0.1f);
		Engine.ReleaseKey(KeyCode.Escape);
		Run(0.1f);
		Assert.True(s.title.gameObject.activeSelf);
		Assert.False(s.main.gameObject.activeSelf);
		Assert.False(Engine.QuitRequested);
		s.Press(s.level.gamepad.Action2);
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MainMenuPlayOpensThePackMenu() {
		MenuFlow s = MenuFlow.Build(false);
		s.OpenMain();
		// Unlocked, the store item is absent and Play is selected first.
		Assert.Equal(6, s.ItemCount);
		Assert.Equal("Play", s.Label);
		s.Confirm();
		Assert.False(s.main.gameObject.activeSelf);
		Assert.True(s.packMenu.gameObject.activeSelf);
		Assert.Equal("Tutorial\nLevels", s.packMenu.titleLabel.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MainMenuRotatesToTheSelectedItemAndLabelsEachItemWithTheStoreItemOnlyWhileLocked() {
		MenuFlow s = MenuFlow.Build(true);
		s.OpenMain();
		string[] labels = { "Play", "Unlock Full\nGame", "Music", "Language", "Credits", "Reset Times", "Controls" };
		Assert.Equal(labels.Length, s.ItemCount);
		// Clicking from last to first selects a new item each time; the item after it, which was
		// selected just before, must have its optional graphic back.
		for (int i = labels.Length - 1; i >= 0; i--) {
			s.Click(i);
			Assert.Equal(labels[i], s.Label);
			Assert.Equal("active_graphic", s.Item(i).transform.Find("Background").GetComponent<UISprite>().spriteName);
			Assert.Equal("optional_graphic", s.Item((i + 1) % labels.Length).transform.Find("Background").GetComponent<UISprite>().spriteName);
		}
		// After the loop item 0 is selected; half a second lets the rotation settle with it at the
		// top.
		Run(0.5f);
		Assert.True(s.main.gameObject.activeSelf);
		AtTop(s.Item(0));
		s.Click(2);
		Run(0.5f);
		AtTop(s.Item(2));

		// Unlocking while the menu is open drops the store item within a tenth of a second.
		s.level.pack.IsLocked = false;
		Run(0.1f);
		Assert.Equal(6, s.ItemCount);
		Assert.Empty(Engine.Exceptions);
	}

	static void AtTop(GameObject item) {
		// Compared to three decimal places, as the rotation ends on a float position.
		Assert.Equal(0f, item.transform.localPosition.x, 3);
		Assert.Equal(600f, item.transform.localPosition.y, 3);
	}

	[Fact]
	public void MainMenuItemsToggleMusicAndOpenCreditsControlsSplashAndStoreThenReturn() {
		MenuFlow s = MenuFlow.Build(true);
		s.OpenMain();
		// Item 2 is Music; each confirm toggles the mute flag, the icon and whether any
		// AudioSource plays.
		s.Click(2);
		s.Confirm();
		Assert.True(MusicManager.Instance.Mute);
		Assert.Equal("sound_icon_mute", s.Item(2).transform.Find("Image").GetComponent<UISprite>().spriteName);
		Assert.DoesNotContain(MusicManager.Instance.GetComponents<AudioSource>(), a => a.isPlaying);
		s.Confirm();
		Assert.False(MusicManager.Instance.Mute);
		Assert.Equal("sound_icon", s.Item(2).transform.Find("Image").GetComponent<UISprite>().spriteName);
		Assert.Contains(MusicManager.Instance.GetComponents<AudioSource>(), a => a.isPlaying);

		s.Click(4);
		s.Confirm();
		Assert.False(s.main.gameObject.activeSelf);
		Assert.Equal("Made by us", s.info.infoLabel.text);
		// Holding the direction down for 0.1 s is expected to move the credits panel to y = 0.5.
		s.level.gamepad.Direction.SetValue(0f, -1f);
		Run(0.1f);
		Assert.Equal(0.5f, s.info.dragPanel.transform.localPosition.y);
		s.Press(s.level.gamepad.Action2);
		Assert.False(s.info.gameObject.activeSelf);
		Assert.True(s.main.gameObject.activeSelf);

		s.Click(6);
		s.Confirm();
		Assert.False(s.main.gameObject.activeSelf);
		// The English texture is chosen because Build set the culture to en-US.
		Assert.Equal("controls_splash_en", s.splash.GetComponentInChildren<UITexture>().mainTexture.name);
		Run(0.1f);
		s.Press(s.level.gamepad.Action1);
		Assert.False(s.splash.gameObject.activeSelf);
		Assert.True(s.main.gameObject.activeSelf);

		// Item 1 is the store item of the locked pack, and the store shows that pack's title.
		s.Click(1);
		s.Confirm();
		Assert.False(s.main.gameObject.activeSelf);
		Assert.True(s.store.gameObject.activeSelf);
		Assert.Equal(s.level.pack.title, s.store.title.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ControlsMenuShowsOneButtonPerSchemeAndKeepsTheChoiceAcrossRunsWithTheControlsLevelBehind() {
		MenuFlow s = MenuFlow.Build(false);
		// Shown once the title menu has started, as from the main menu; its level is loaded once.
		Run(0.1f);
		s.controls.gameObject.SetActive(true);
		// The root is read right after activation, so the assertion checks that the half second of
		// frames did not load the level a second time.
		GameObject root = s.level.levelManager.currentLevelRoot;
		Run(0.5f);
		Assert.Same(root, s.level.levelManager.currentLevelRoot);
		Transform buttons = s.controls.transform.Find("Buttons");
		Assert.Equal(3, buttons.childCount);
		// Three buttons spaced 300 apart; the selected first one is drawn at double scale.
		Assert.Equal(new float[] { -300f, 0f, 300f }, new float[] { buttons.GetChild(0).localPosition.x, buttons.GetChild(1).localPosition.x, buttons.GetChild(2).localPosition.x });
		Assert.Equal(2f, buttons.GetChild(0).localScale.x);
		Assert.NotNull(s.level.levelManager.currentLevelRoot);
		Assert.False(s.level.levelManager.backgroundCamera.enabled);
		Assert.True(iO.InputManager.Instance.gameObject.activeSelf);
		Assert.True(iO.InputManager.Instance.ShowHelpOverlay);

		// After choosing the third button the first scheme stays enabled, the middle one is
		// disabled, and the first button shrinks back to scale 1.
		buttons.GetChild(2).gameObject.SendMessage("OnClick");
		Run(0.5f);
		Assert.Equal(new[] { true, false, true }, System.Array.ConvertAll(s.schemes, c => c.enabled));
		Assert.Equal(1f, buttons.GetChild(0).localScale.x);
		Assert.Equal("active_graphic", buttons.GetChild(2).GetComponent<UISprite>().spriteName);

		// Going back unloads the controls level, turns the background camera back on, hides the
		// input manager and shows the main menu.
		s.controls.backButton.SendMessage("OnClick");
		Run(0.1f);
		Assert.True(s.level.levelManager.currentLevelRoot == null);
		Assert.True(s.level.levelManager.backgroundCamera.enabled);
		Assert.False(iO.InputManager.Instance.gameObject.activeSelf);
		Assert.True(s.main.gameObject.activeSelf);

		// The next run starts with the kept choice.
		Engine.Reset();
		s = MenuFlow.Build(false);
		s.controls.gameObject.SetActive(true);
		Run(0.5f);
		Assert.Equal(new[] { true, false, true }, System.Array.ConvertAll(s.schemes, c => c.enabled));
		Assert.Equal(2f, s.controls.transform.Find("Buttons").GetChild(2).localScale.x);
		Assert.Empty(Engine.Exceptions);
	}
}
