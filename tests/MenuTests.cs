/*
 * Builds a level-selection scene on top of the level scene and drives its pack, group and level
 * menus with simulated gamepad presses, asserting labels, sprites, selection and which menu is
 * active. MenuScene.Build hands Create to Engine.Build, and Create adds two tutorial levels,
 * builds two more packs of four-level collections, adds the store and release objects, and points
 * every menu's cross-reference fields at each other by reflection. The collections list holds the
 * tutorial collection first and then each pack's collections in creation order, so tests reach
 * them as indices 0, 1 to 6 and 7 to 9. MenuTests keep the scene in a field and push buttons
 * through Press, which releases each button and runs 0.6 s more before the caller asserts.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>
/// The level scene with the menus of the level selection scene: a tutorials pack (collection 0), a
/// main pack (collections 1 to 6) and a DLC pack (7 to 9), as the pack menu counts them.
/// </summary>
public class MenuScene {
	/// <summary>
	/// The level scene the menus are built into; its manager, gamepad, splash menu, level list and
	/// in-game buttons are reused rather than created here.
	/// </summary>
	public LevelScene level;
	public ContentPack tutorials, main, dlc;
	/// <summary>
	/// Filled only by Create and Pack, tutorial collection first, so an index here equals the
	/// collection's position across all packs.
	/// </summary>
	public List<LevelCollection> collections = new List<LevelCollection>();
	public ReleaseProfile profile;
	public SteamUserStatsTest stats;
	public MainMenu mainMenu;
	public LevelPackMenu packMenu;
	public LevelGroupMenu groupMenu;
	public LevelSelectMenu selectMenu;
	public StoreMenu storeMenu;
	public SplashMenu splashMenu;

	/// <summary>
	/// Create is run by Engine.Build rather than called directly, so every object is made inside
	/// its build callback.
	/// </summary>
	public static MenuScene Build() {
		MenuScene s = new MenuScene();
		Engine.Build(() => s.Create());
		return s;
	}

	void Create() {
		// Must come first: Level and the tutorial setup below read this scene's collection and its
		// first level's prefab.
		level = LevelScene.Build("tutorials");
		LevelManager manager = level.levelManager;
		stats = GameObject.Find("SteamUserStatsTest").GetComponent<SteamUserStatsTest>();
		tutorials = level.pack;
		LevelCollection tutorial = level.collection;
		tutorial.name = "Tutorials";
		tutorial.identifier = LevelCollection.Identifier.Tutorials;
		tutorial.title = "Tutorial Levels";
		// Levels 3 and 4 bring the tutorial collection to the four entries the tests expect, whose
		// second is numbered "2".
		for (int i = 3; i <= 4; i++) {
			tutorial.levels.Add(Level(i, "Tutorial " + i));
		}
		// Added before the Pack calls so the tutorial collection sits at index 0.
		collections.Add(tutorial);
		// The preview test selects tutorial level index 1 and expects an enabled preview camera,
		// which this child supplies.
		Child<PreviewCamera>(tutorial.levels[1].prefab.transform, "Preview Camera");
		// The play test expects a "Stars" object in the loaded level's root, made from this
		// prefab.
		manager.stars = Engine.CreatePrefab("Stars");
		// Main collections get identifiers Tutorials + 1 to 6 and DLC ones Tutorials + 7 to 9,
		// through the sum in Pack.
		main = Pack("main", 1, "Levels 1", "Levels 2", "Levels 3", "Levels 4", "Levels 5", "Levels 6");
		dlc = Pack("dlc", 7, "Impossiball", "Impeccaball", "Incrediball");
		// Goes through Set because the field may be non-public; if the type has no such field the
		// call does nothing.
		Set(main, "defaultLocked", true);
		main.title = "Full Game";
		dlc.title = "Irresistible";
		manager.content.Add(main);
		manager.content.Add(dlc);
		manager.mainContent = main;
		profile = new GameObject("Profile").AddComponent<ReleaseProfile>();
		new GameObject("ReleaseManager").AddComponent<ReleaseManager>().currentProfile = profile;
		new GameObject("GameStore").AddComponent<GameStore>();
		new GameObject("SteamFriendsTest").AddComponent<SteamFriendsTest>();

		SoundCollection sounds = GameObject.Find("Sounds").GetComponent<SoundCollection>();
		// Arrays have a fixed size, so the existing sounds are copied into a list, the two
		// navigation sounds appended and the array replaced.
		List<SoundEvent> events = new List<SoundEvent>(sounds.sounds);
		foreach (string name in new string[] { "NavigateUp", "NavigateDown" }) {
			events.Add(new SoundEvent { name = name, clip = new AudioClip { name = name, length = 0.5f }, defaultVolume = 1f, defaultPitch = 1f });
		}
		sounds.sounds = events.ToArray();

		Camera background = manager.backgroundCamera;
		mainMenu = Menu<MainMenu>("MainMenu");
		packMenu = Menu<LevelPackMenu>("LevelPackMenu");
		groupMenu = Menu<LevelGroupMenu>("LevelGroupMenu");
		// The level scene already has a splash menu; only its main-menu reference is redirected to
		// the menu built here.
		splashMenu = level.splashMenu;
		splashMenu.mainMenu = mainMenu;

		// A null parent leaves the store menu at the scene root; its title, buttons and background
		// are then made as its children.
		storeMenu = Child<StoreMenu>(null, "StoreMenu");
		storeMenu.title = Child<UILabel>(storeMenu, "Title");
		storeMenu.purchaseButton = Child<UIButton>(storeMenu, "Purchase");
		storeMenu.restoreButton = Child<UIButton>(storeMenu, "Restore");
		storeMenu.backButton = Child<UIButton>(storeMenu, "Back");
		storeMenu.background = Child<UITexture>(storeMenu, "Background");

		selectMenu = level.levelSelectMenu;

		// Every listed menu starts inactive so only Enable or navigation shows it; the main menu
		// is not in the list and keeps its state. Each Set writes a reference only where that
		// menu's type declares the field, so a menu without, say, a storeMenu field is skipped.
		foreach (MonoBehaviour menu in new MonoBehaviour[] { level.inGameButtons, packMenu, groupMenu, selectMenu, storeMenu, splashMenu }) {
			menu.gameObject.SetActive(false);
			Set(menu, "mainMenu", mainMenu);
			Set(menu, "levelPackMenu", packMenu);
			Set(menu, "levelGroupMenu", groupMenu);
			Set(menu, "levelSelectMenu", selectMenu);
			Set(menu, "storeMenu", storeMenu);
		}
	}

	/// <summary>
	/// Searches only the runtime type's instance fields, public or not; a private field declared in
	/// a base class is not found by GetField, and a missing field is ignored rather than raising.
	/// </summary>
	static void Set(object target, string field, object value) {
		System.Reflection.FieldInfo info = target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		if (info != null) info.SetValue(target, value);
	}

	/// <summary>
	/// Each title becomes one collection of four levels numbered 1 to 4, added both to the pack and
	/// to the scene-wide list.
	/// </summary>
	ContentPack Pack(string name, int first, params string[] titles) {
		ContentPack pack = new GameObject(name).AddComponent<ContentPack>();
		pack.levelcollections = new List<LevelCollection>();
		foreach (string title in titles) {
			LevelCollection collection = new GameObject(title).AddComponent<LevelCollection>();
			collection.title = title;
			// The offset counts collections already in this pack: for the DLC pack, first is 7, so
			// "Incrediball", the third, gets Tutorials + 7 + 2.
			collection.identifier = (LevelCollection.Identifier)((int)LevelCollection.Identifier.Tutorials + first + pack.levelcollections.Count);
			for (int i = 1; i <= 4; i++) {
				collection.levels.Add(Level(i, title + " Level " + i));
			}
			pack.levelcollections.Add(collection);
			collections.Add(collection);
		}
		return pack;
	}

	LevelInfo Level(int number, string name) {
		// All generated levels share the first tutorial level's prefab, so loading any of them
		// builds the same level geometry.
		return new LevelInfo { number = number.ToString(), name = name, prefab = level.collection.levels[0].prefab, hasLeaderboards = true };
	}

	/// <summary>
	/// Adds the children the tests look up by name: the "wheel outer" sprite, a "Button" sprite
	/// under the main button, the Title and Caption labels and the Back object, the last three
	/// stored by reflection.
	/// </summary>
	T Menu<T>(string name) where T : RotatingMenu {
		T menu = LevelScene.CreateRotatingMenu<T>(name);
		Child<UISprite>(menu, "wheel outer");
		Child<UISprite>(menu.mainButton.transform, "Button");
		Set(menu, "titleLabel", Child<UILabel>(menu, "Title"));
		Set(menu, "captionLabel", Child<UILabel>(menu, "Caption"));
		Set(menu, "backButton", Child<Transform>(menu, "Back").gameObject);
		return menu;
	}

	/// <summary>
	/// Transform is already on every new GameObject and cannot be added twice, so an existing
	/// component is returned before AddComponent is tried.
	/// </summary>
	static T Child<T>(Component parent, string name) where T : Component {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>
	/// Completes a level with the given time as the completed menu would record it.
	/// </summary>
	public static void Complete(LevelInfo info, float time, LevelInfo.AwardType award) {
		// Sets the flags directly, so menus read a completed level without one being played;
		// Played is set as well as Completed.
		info.Completed = true;
		info.Played = true;
		info.BestTime = time;
		info.Award = award;
	}
}

/// <summary>
/// Jobs 4 to 6: the level pack, level group and level list menus, driven by the gamepad through the
/// menu input sender.
/// </summary>
public class MenuTests : GameTest {
	/// <summary>
	/// Assigned by each test before any helper below runs.
	/// </summary>
	MenuScene s;

	/// <summary>
	/// The control is held 0.04 s at full value, then released; the 0.6 s after release lets the
	/// menu settle before the caller asserts.
	/// </summary>
	void Press(System.Action<float> control) {
		control(1f);
		Run(0.04f);
		control(0f);
		Run(0.6f);
	}

	void Confirm() { Press(v => s.level.gamepad.Action1.SetValue(v)); }
	void Cancel() { Press(v => s.level.gamepad.Action2.SetValue(v)); }
	void Right() { Press(v => s.level.gamepad.Direction.SetValue(v, 0f)); }
	/// <summary>
	/// Left is the negated x axis; Right passes the value unchanged.
	/// </summary>
	void Left() { Press(v => s.level.gamepad.Direction.SetValue(-v, 0f)); }

	/// <summary>
	/// Counts only children named "Item(Clone)", in child order; an index past the last such child
	/// throws.
	/// </summary>
	static Transform Item(Component menu, int index) {
		List<Transform> items = new List<Transform>();
		for (int i = 0; i < menu.transform.childCount; i++) {
			if (menu.transform.GetChild(i).name == "Item(Clone)") items.Add(menu.transform.GetChild(i));
		}
		return items[index];
	}

	/// <summary>
	/// Lock icons are read from the "Image" child; the default "Background" child carries the state
	/// graphic.
	/// </summary>
	static string Sprite(Component menu, int item, string child = "Background") {
		return Item(menu, item).Find(child).GetComponent<UISprite>().spriteName;
	}

	static string Label(Component menu, int item) {
		return Item(menu, item).GetComponent<UILabel>().text;
	}

	[Fact]
	public void PackMenuShowsLocksAndProgressAndConfirmOpensTheStoreForTheUnboughtGame() {
		s = MenuScene.Build();
		Run(0.1f);
		// Completions are recorded before Enable so the captions below count them.
		MenuScene.Complete(s.collections[0][0], 2f, LevelInfo.AwardType.Gold);
		MenuScene.Complete(s.collections[1][0], 2f, LevelInfo.AwardType.Gold);
		MenuScene.Complete(s.collections[6][3], 2f, LevelInfo.AwardType.Gold);
		MenuScene.Complete(s.collections[7][0], 2f, LevelInfo.AwardType.Gold);
		s.packMenu.Enable();
		Run(0.6f);
		Assert.Equal("Tutorial\nLevels", s.packMenu.titleLabel.text);
		// Only the tutorial completion counts here; the other three sit in main and DLC
		// collections.
		Assert.Equal("Completed 1/4", s.packMenu.captionLabel.text);
		Assert.Equal("active_graphic", Sprite(s.packMenu, 0));
		Assert.Equal("lock_icon", Sprite(s.packMenu, 1, "Image"));
		Assert.Equal("lock_icon", Sprite(s.packMenu, 2, "Image"));

		// Right selects the main pack, whose caption counts the two completions in collections 1
		// and 6.
		Right();
		Assert.Equal(1, s.packMenu.Selection);
		Assert.Equal("Completed 2/150", s.packMenu.captionLabel.text);
		Assert.Equal("uncomplete_graphic", Sprite(s.packMenu, 0));
		// A second Right selects the DLC pack; the main pack's item now shows locked and the DLC
		// item its hover sprite.
		Right();
		Assert.Equal("Completed 1/75", s.packMenu.captionLabel.text);
		Assert.Equal("locked_graphic", Sprite(s.packMenu, 1));
		Assert.Equal("hoverbutton_dlc", Sprite(s.packMenu, 2));
		Assert.Equal("outerring_dlc", s.packMenu.transform.Find("wheel outer").GetComponent<UISprite>().spriteName);
		// A third Right wraps from the last pack back to 0.
		Right();
		Assert.Equal(0, s.packMenu.Selection);
		// Two Lefts go 0 to 2 to 1, the main pack; it is locked and not owned, so Confirm opens
		// the store instead of the group menu.
		Left();
		Left();
		Confirm();
		Assert.False(s.packMenu.gameObject.activeSelf);
		Assert.True(s.storeMenu.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void GroupMenuShowsThePackCollectionsWithProgressAndLocksAndOpensTheirLevelList() {
		// Both packs are owned here, then main is unlocked and DLC explicitly locked.
		SteamApps.SetOwnership(SteamTest.mainGameID, SteamTest.dlcID);
		s = MenuScene.Build();
		Run(0.1f);
		s.level.levelManager.SetContentPackLockedState("main", false);
		s.level.levelManager.SetContentPackLockedState("dlc", true);
		// Collection 2 ("Levels 2") is fully completed and collection 3 ("Levels 3") has one level
		// done.
		foreach (LevelInfo info in s.collections[2].levels) {
			MenuScene.Complete(info, 2f, LevelInfo.AwardType.Gold);
		}
		MenuScene.Complete(s.collections[3][0], 2f, LevelInfo.AwardType.Gold);
		s.packMenu.Enable();
		Run(0.6f);
		Assert.Equal("Original\nLevels", Label(s.packMenu, 1));
		Right();
		Confirm();
		Assert.True(s.groupMenu.gameObject.activeSelf);
		Assert.Equal("Levels 1", s.groupMenu.titleLabel.text);
		Assert.Equal("Completed 0/4", s.groupMenu.captionLabel.text);
		// Item 1 is "Levels 2", the fully completed collection.
		Assert.Equal("completed_graphic", Sprite(s.groupMenu, 1));
		Assert.Equal("uncomplete_graphic", Sprite(s.groupMenu, 5));
		Assert.Equal("[ffffff]Levels 6", Label(s.groupMenu, 5));
		// Left from 0 wraps to 5; three Rights then go 5, 0, 1, 2, landing on "Levels 3" with one
		// of four done.
		Left();
		Assert.Equal(5, s.groupMenu.Selection);
		Right();
		Right();
		Right();
		Assert.Equal("Levels 3", s.groupMenu.titleLabel.text);
		Assert.Equal("Completed 1/4", s.groupMenu.captionLabel.text);
		Assert.Equal("completed_graphic", Sprite(s.groupMenu, 1));

		// Cancel returns to the packs; the DLC pack's collections are all locked.
		Cancel();
		Assert.True(s.packMenu.gameObject.activeSelf);
		Assert.False(s.groupMenu.gameObject.activeSelf);
		Right();
		Confirm();
		// The group menu keeps selection 2 from the main pack, so the DLC pack opens on its third
		// collection.
		Assert.Equal(2, s.groupMenu.Selection);
		Assert.Equal("Incrediball\nLevels", s.groupMenu.titleLabel.text);
		Assert.Equal("outerring_dlc", s.groupMenu.transform.Find("wheel outer").GetComponent<UISprite>().spriteName);
		Assert.Equal("lock_icon", Sprite(s.groupMenu, 0, "Image"));
		Assert.Equal("locked_graphic", Sprite(s.groupMenu, 0));
		Assert.Equal("hoverbutton_dlc", Sprite(s.groupMenu, 2));

		// Confirm on a locked collection still opens its level list, showing the lock and store
		// button with its first level current.
		Confirm();
		Assert.False(s.groupMenu.gameObject.activeSelf);
		Assert.True(s.selectMenu.gameObject.activeSelf);
		Assert.True(s.selectMenu.lockedSprite.enabled);
		Assert.True(s.selectMenu.storeButton.gameObject.activeSelf);
		Assert.Equal("Incrediball Level 1", s.level.levelManager.CurrentLevel.name);
		Cancel();
		Assert.True(s.groupMenu.gameObject.activeSelf);
		Confirm();
		// The second Confirm in the level list of the locked collection opens the store, titled
		// with the DLC pack's title.
		Confirm();
		Assert.False(s.selectMenu.gameObject.activeSelf);
		Assert.True(s.storeMenu.gameObject.activeSelf);
		Assert.Equal("Irresistible", s.storeMenu.title.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LevelListShowsTimesAndMedalsPreviewsTheSelectionAndPlaysThroughTheStartSplash() {
		s = MenuScene.Build();
		LevelCollection tutorials = s.collections[0];
		Texture splash = new Texture2D(1, 1, TextureFormat.RGBA32, false, true);
		// Only level index 1 gets a start splash; the null entry leaves level 0 without one.
		tutorials.startSplash = new Texture[] { null, splash };
		Run(0.1f);
		// Silver at 3.5 s is expected to show as "Best Time: 3.50" with the silver medal.
		MenuScene.Complete(tutorials[1], 3.5f, LevelInfo.AwardType.Silver);
		// Title music is playing so the end of the test can check that starting a level changes
		// the track.
		MusicManager.Instance.Play(new AudioClip { name = "SM_Title_theme" });
		s.packMenu.Enable();
		Run(0.1f);
		// One Confirm on the tutorial pack is expected to reach the level list.
		Confirm();
		LevelSelectMenuItem[] items = s.selectMenu.GetComponentsInChildren<LevelSelectMenuItem>();
		Assert.Equal(4, items.Length);
		Assert.Equal("2", items[1].numberLabel.text);
		Assert.Equal("Second Roll", items[1].titleLabel.text);
		Assert.Equal("Best Time: 3.50", items[1].captionLabel.text);
		Assert.Equal("medal_silver", items[1].awardSprite.spriteName);
		Assert.True(items[1].awardSprite.enabled);
		Assert.False(items[0].awardSprite.enabled);
		Assert.Equal("", items[0].captionLabel.text);
		Assert.Equal("playbutton_action_graphic", items[0].mainButton.GetComponentInChildren<UISprite>().spriteName);
		// The focused item is scaled 1.1; it returns to 1 once the selection moves away.
		Assert.Equal(1.1f, items[0].transform.localScale.x, 3);
		Assert.False(s.selectMenu.lockedSprite.enabled);
		Assert.Same(tutorials[0], s.level.levelManager.CurrentLevel);

		// Up from the first level wraps to the last; down steps on, each previewing its level.
		Press(v => s.level.gamepad.Direction.SetValue(0f, v));
		Assert.Equal(3, s.selectMenu.Selection);
		Assert.Same(tutorials[3], s.level.levelManager.CurrentLevel);
		Assert.Equal(1f, items[0].transform.localScale.x, 3);
		// A clicked level is brought into the focus slot.
		items[0].backGroundButton.gameObject.SendMessage("OnClick");
		Assert.Equal(0, s.selectMenu.Selection);
		Assert.Equal(new Vector3(0f, 0f, 0f), items[0].transform.localPosition);
		// A negative y value is down, stepping from 0 to 1.
		Press(v => s.level.gamepad.Direction.SetValue(0f, -v));
		Assert.Equal(1, s.selectMenu.Selection);
		Assert.Same(tutorials[1], s.level.levelManager.CurrentLevel);
		Assert.Equal(new Vector3(0f, 0f, 0f), items[1].transform.localPosition);
		// Level index 1 carries the PreviewCamera child added by MenuScene; its camera is enabled
		// and its rect matches the list's preview area.
		Camera preview = s.level.levelManager.GetPreviewCamera().camera;
		Assert.True(preview.enabled);
		Assert.Equal(s.selectMenu.previewArea, preview.rect);

		// Playing level 2 shows its start splash first; the level starts once it is clicked away.
		Confirm();
		Assert.False(s.selectMenu.gameObject.activeSelf);
		Assert.True(s.splashMenu.gameObject.activeSelf);
		Assert.Same(splash, s.splashMenu.GetComponentInChildren<UITexture>().mainTexture);
		// No level root exists while the splash is shown.
		Assert.True(s.level.levelManager.currentLevelRoot == null);
		s.splashMenu.GetComponentInChildren<UIButton>().gameObject.SendMessage("OnClick");
		Run(0.1f);
		Assert.False(s.splashMenu.gameObject.activeSelf);
		Assert.Same(tutorials[1], s.level.levelManager.CurrentLevel);
		Assert.NotNull(s.level.levelManager.currentLevelRoot.transform.Find("Stars"));
		Assert.False(s.level.levelManager.GetPreviewCamera().camera.enabled);
		Assert.False(s.level.levelManager.IsLevelPauzed);
		Assert.True(s.level.inGameButtons.gameObject.activeSelf);
		Assert.NotEqual("SM_Title_theme", MusicManager.Instance.currentTrack);
		Assert.Empty(Engine.Exceptions);
	}
}
