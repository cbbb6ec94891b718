/*
 * Stands up a level scene without a scene file. Build hands Create to Engine.Build, and Create
 * makes the sound, input, content, manager and menu objects and sets the references between them
 * that an editor would otherwise fill in. The fields keep the objects that callers drive and
 * inspect afterwards. Player and ReachEnd reach into the level that LevelManager has loaded from
 * the collection's two entries, so a level must be loaded before they are used. Run advances the
 * engine in fixed frames of 0.02 seconds.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;

/// <summary>
/// Does Unity's part for the level scene: creates what the scene holds, with the fields the scene
/// file would set, so the game's own scripts run on the engine stand-in.
/// </summary>
public class LevelScene {
	/// <summary>
	/// Create sets every one of these fields except gamepad, which Build sets once Engine.Build has
	/// returned.
	/// </summary>
	public LevelManager levelManager;
	public ContentPack pack;
	public LevelCollection collection;
	public InGameButtons inGameButtons;
	public InGameCompletedMenu completedMenu;
	public InGamePauzedMenu pauzedMenu;
	public SplashMenu splashMenu;
	public LevelSelectMenu levelSelectMenu;
	public InputDevice gamepad;

	/// <summary>
	/// Each name becomes one SoundEvent with a 0.5 second clip at volume and pitch 1, and all of
	/// them go into a single collection.
	/// </summary>
	public static readonly string[] sounds = {
		"Pause", "End", "GoldMedal", "SilverMedal", "BronsMedal", "Rotate", "Confirm", "Cancel", "Dying"
	};

	/// <summary>
	/// Builds the scene with a content pack of the given name holding one collection of two
	/// levels, and attaches a gamepad.
	/// </summary>
	public static LevelScene Build(string packName = "levels") {
		LevelScene scene = new LevelScene();
		Engine.Build(() => scene.Create(packName));
		scene.gamepad = new InputDevice();
		// As the last device attached, this gamepad is what InputManager.ActiveDevice returns, and
		// Game.IsJoystickEnabled becomes true.
		InputManager.AttachDevice(scene.gamepad);
		return scene;
	}

	void Create(string packName) {
		// This one camera is shared by the level manager, the in-game buttons and every menu.
		GameObject background = new GameObject("Background Camera");
		Camera backgroundCamera = background.AddComponent<Camera>();

		SoundCollection soundCollection = new GameObject("Sounds").AddComponent<SoundCollection>();
		List<SoundEvent> events = new List<SoundEvent>();
		foreach (string name in sounds) {
			events.Add(new SoundEvent { name = name, clip = new AudioClip { name = name, length = 0.5f }, defaultVolume = 1f, defaultPitch = 1f });
		}
		soundCollection.sounds = events.ToArray();
		// The SFX and music managers are handed the same collection, so music and effects look up
		// the same nine events.
		new GameObject("SFXManager").AddComponent<SFXManager>().soundCollection = soundCollection;
		MusicManager music = new GameObject("MusicManager").AddComponent<MusicManager>();
		music.musicCollection = soundCollection;

		GameObject input = new GameObject("InputManager");
		StandardControlScheme standard = input.AddComponent<StandardControlScheme>();
		// The standard scheme is the only one offered.
		input.AddComponent<iO.InputManager>().selectableControlSchemes = new ControlScheme[] { standard };

		collection = new GameObject("Level Pack 1").AddComponent<LevelCollection>();
		collection.identifier = LevelCollection.Identifier.LevelPack1;
		collection.title = "Level Pack 1";
		// The levels are numbered "1" and "2", and they sit in the collection in that order.
		collection.levels.Add(CreateLevel("1", "First Roll"));
		collection.levels.Add(CreateLevel("2", "Second Roll"));
		pack = new GameObject(packName).AddComponent<ContentPack>();
		pack.levelcollections = new List<LevelCollection> { collection };

		levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
		// The manager's content holds only this pack, under the name given to Build.
		levelManager.content = new List<ContentPack> { pack };
		levelManager.backgroundCamera = backgroundCamera;

		new GameObject("KeyParser").AddComponent<KeyParser>();
		// SteamTest's Awake calls SteamAPI.Init. Without a Steam client that call fails, an error
		// is logged, and the game stays the demo without DLC.
		new GameObject("SteamTest").AddComponent<SteamTest>();
		new GameObject("SteamUserStatsTest").AddComponent<SteamUserStatsTest>();
		new GameObject("MenuInputSender").AddComponent<MenuInputSender>();

		AchievementManager achievements = new GameObject("AchievementManager").AddComponent<AchievementManager>();
		achievements.levelManager = levelManager;

		splashMenu = new GameObject("SplashMenu").AddComponent<SplashMenu>();
		// The splash menu starts inactive, like the other menus.
		splashMenu.gameObject.SetActive(false);
		splashMenu.backgroundCamera = backgroundCamera;
		Child(splashMenu.gameObject, "Button").AddComponent<UIButton>();
		Child(splashMenu.gameObject, "Texture").AddComponent<UITexture>();
		levelManager.splashMenu = splashMenu;
		levelSelectMenu = CreateLevelList();
		levelSelectMenu.splashMenu = splashMenu;
		levelSelectMenu.backgroundCamera = backgroundCamera;
		completedMenu = CreateCompletedMenu();
		completedMenu.splashMenu = splashMenu;
		completedMenu.levelSelectMenu = levelSelectMenu;
		completedMenu.backgroundCamera = backgroundCamera;
		pauzedMenu = CreatePauzedMenu();
		pauzedMenu.backgroundCamera = backgroundCamera;
		pauzedMenu.splashMenu = splashMenu;
		pauzedMenu.levelSelectMenu = levelSelectMenu;
		// The in-game buttons are created last because they and the pause, completed and level
		// select menus refer to each other, so links in both directions can only be set once all
		// of them exist.
		inGameButtons = new GameObject("InGameButtons").AddComponent<InGameButtons>();
		inGameButtons.pauzeButton = Child(inGameButtons.gameObject, "Pauze").AddComponent<UIButton>();
		inGameButtons.restartButton = Child(inGameButtons.gameObject, "Restart").AddComponent<UIButton>();
		inGameButtons.inGameCompletedMenu = completedMenu;
		levelSelectMenu.inGameButtons = inGameButtons;
		inGameButtons.inGamePauzedMenu = pauzedMenu;
		pauzedMenu.inGameButtons = inGameButtons;
		inGameButtons.backgroundCamera = backgroundCamera;
		completedMenu.inGameButtons = inGameButtons;
		levelManager.inGameButtons = inGameButtons;
	}

	/// <summary>
	/// Builds one level's prefab: a tagged player with three rings, trails, a rim and death
	/// particles, a following camera, and an End trigger. For example, CreateLevel("1", "First
	/// Roll") gives a prefab named "Level 1".
	/// </summary>
	static LevelInfo CreateLevel(string number, string name) {
		GameObject prefab = Engine.CreatePrefab("Level " + number);

		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.transform.parent = prefab.transform;
		// The rings are made in the order inner, middle, outer, which is the order the Player
		// fields below take them.
		Transform[] rings = new Transform[3];
		string[] ringNames = { "Inner Ring", "Middle Ring", "Outer Ring" };
		for (int i = 0; i < rings.Length; i++) {
			rings[i] = new GameObject(ringNames[i]).transform;
			rings[i].parent = player.transform;
		}
		GameObject trail = new GameObject("Particle Trail");
		trail.transform.parent = player.transform;
		GameObject rim = new GameObject("Rim");
		rim.transform.parent = player.transform;
		// A second object named "Particle Trail", placed under the Rim instead of the player. It
		// gets a ParticleSystem, while the first trail gets a Rigidbody.
		GameObject rimTrail = new GameObject("Particle Trail");
		rimTrail.transform.parent = rim.transform;
		GameObject deathParticles = new GameObject("Death Particles");
		deathParticles.transform.parent = player.transform;
		trail.AddComponent<Rigidbody>();
		rimTrail.AddComponent<ParticleSystem>();
		player.AddComponent<Collider>();
		Player script = player.AddComponent<Player>();
		script.innerRing = rings[0];
		script.middleRing = rings[1];
		script.outerRing = rings[2];
		// The inner ring's size curve runs from 1 at time 0 to 2 at time 1. The middle ring's
		// curve runs from 1 to 3.
		script.innerRingSize = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 2f));
		script.middleRingSize = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 3f));
		script.deathParticles = deathParticles;
		// This list is an empty array, not null.
		script.deathParticlesList = new GameObject[0];

		// The level brings its own camera, which follows the player.
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.parent = prefab.transform;
		// The camera sits 10 units back along z from the prefab's origin and sees 10 units above
		// and below its centre.
		camera.transform.localPosition = new Vector3(0f, 0f, -10f);
		camera.AddComponent<Camera>().orthographicSize = 10f;
		camera.AddComponent<AudioListener>();
		camera.AddComponent<FollowCam>();

		GameObject end = new GameObject("End");
		end.transform.parent = prefab.transform;
		// The End sits 20 units to the right of the origin. ReachEnd finds it by this name.
		end.transform.localPosition = new Vector3(20f, 0f, 0f);
		end.AddComponent<Collider>();
		end.AddComponent<End>().completedParticleSystems = new ParticleSystem[0];

		LevelInfo level = new LevelInfo();
		level.number = number;
		level.name = name;
		level.prefab = prefab;
		level.hasLeaderboards = true;
		return level;
	}

	/// <summary>
	/// Program reads these labels and the award sprite to report a finished run.
	/// </summary>
	static InGameCompletedMenu CreateCompletedMenu() {
		InGameCompletedMenu menu = CreateRotatingMenu<InGameCompletedMenu>("InGameCompletedMenu");
		GameObject go = menu.gameObject;
		menu.numberLabel = Child(go, "Number").AddComponent<UILabel>();
		menu.titleLabel = Child(go, "Title").AddComponent<UILabel>();
		menu.captionLabel = Child(go, "Caption").AddComponent<UILabel>();
		menu.elapsedTimeLabel = Child(go, "Elapsed Time").AddComponent<UILabel>();
		menu.currentTimeLabel = Child(go, "Current Time").AddComponent<UILabel>();
		menu.goldTimeLabel = Child(go, "Gold Time").AddComponent<UILabel>();
		menu.silverTimeLabel = Child(go, "Silver Time").AddComponent<UILabel>();
		menu.bronzeTimeLabel = Child(go, "Bronze Time").AddComponent<UILabel>();
		menu.awardSprite = Child(go, "Award").AddComponent<UISprite>();
		return menu;
	}

	/// <summary>
	/// The "Level Item" prefab is the template LevelSelectMenu receives as itemPrefab for its
	/// entries.
	/// </summary>
	static LevelSelectMenu CreateLevelList() {
		GameObject prefab = Engine.CreatePrefab("Level Item");
		LevelSelectMenuItem item = prefab.AddComponent<LevelSelectMenuItem>();
		item.mainButton = Child(prefab, "Play").AddComponent<UIButton>();
		item.mainButton.gameObject.AddComponent<UISprite>();
		item.backGroundButton = Child(prefab, "Background").AddComponent<UIButton>();
		item.titleLabel = Child(prefab, "Title").AddComponent<UILabel>();
		item.numberLabel = Child(prefab, "Number").AddComponent<UILabel>();
		item.captionLabel = Child(prefab, "Caption").AddComponent<UILabel>();
		item.awardSprite = Child(prefab, "Award").AddComponent<UISprite>();
		item.innerWheel = Child(prefab, "Inner Wheel").transform;
		Child(prefab, "wheel outer").AddComponent<UISprite>();

		GameObject go = new GameObject("LevelSelectMenu");
		go.SetActive(false);
		LevelSelectMenu menu = go.AddComponent<LevelSelectMenu>();
		menu.itemPrefab = item;
		menu.itemOrigin = Child(go, "Origin").transform;
		menu.backButton = Child(go, "Back").AddComponent<UIButton>();
		menu.storeButton = Child(go, "Store").AddComponent<UIButton>();
		menu.levelSelectUpButton = Child(go, "Up").AddComponent<UIButton>();
		menu.levelSelectDownButton = Child(go, "Down").AddComponent<UIButton>();
		menu.lockedSprite = Child(go, "Locked").AddComponent<UISprite>();
		return menu;
	}

	static InGamePauzedMenu CreatePauzedMenu() {
		InGamePauzedMenu menu = CreateRotatingMenu<InGamePauzedMenu>("InGamePauzedMenu");
		GameObject go = menu.gameObject;
		// This menu has the same labels as the completed menu except elapsed time, and it has no
		// award sprite.
		go.tag = "pauzeMenu";
		menu.numberLabel = Child(go, "Number").AddComponent<UILabel>();
		menu.titleLabel = Child(go, "Title").AddComponent<UILabel>();
		menu.captionLabel = Child(go, "Caption").AddComponent<UILabel>();
		menu.currentTimeLabel = Child(go, "Current Time").AddComponent<UILabel>();
		menu.goldTimeLabel = Child(go, "Gold Time").AddComponent<UILabel>();
		menu.silverTimeLabel = Child(go, "Silver Time").AddComponent<UILabel>();
		menu.bronzeTimeLabel = Child(go, "Bronze Time").AddComponent<UILabel>();
		return menu;
	}

	/// <summary>
	/// An inactive rotating menu with its item prefab (label, button, background and image
	/// sprites), main button and wheels.
	/// </summary>
	public static T CreateRotatingMenu<T>(string name) where T : RotatingMenu {
		// The item is made as a prefab through Engine.CreatePrefab, while the menu itself is a
		// plain GameObject.
		GameObject item = Engine.CreatePrefab("Item");
		item.AddComponent<UILabel>();
		item.AddComponent<UIButton>();
		Child(item, "Background").AddComponent<UISprite>();
		Child(item, "Image").AddComponent<UISprite>();

		GameObject go = new GameObject(name);
		// The object is deactivated before T is added. Unity holds back Awake and OnEnable on an
		// inactive object, so the menu wakes only when shown, after the fields below are set.
		go.SetActive(false);
		T menu = go.AddComponent<T>();
		menu.itemButtonPrefab = item;
		menu.mainButton = Child(go, "Main Button");
		menu.mainButton.AddComponent<UILabel>();
		menu.mainButton.AddComponent<UIButton>();
		menu.outerWheel = Child(go, "Outer Wheel").transform;
		menu.innerWheel = Child(go, "Inner Wheel").transform;
		return menu;
	}

	/// <summary>
	/// Names are not checked, so two children of one parent may share a name.
	/// </summary>
	static GameObject Child(GameObject parent, string name) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// Runs frames of a fiftieth of a second for the given time.
	/// </summary>
	public static void Run(float seconds) {
		// The frame count is Math.Round(seconds * 50), which rounds halves to even. For example,
		// 1.5 s gives 75 frames, 0.03 s gives 2, and 0.01 s or any negative time gives none.
		for (int i = 0; i < (int)System.Math.Round(seconds * 50f); i++) {
			Engine.Step(0.02f);
		}
	}

	/// <summary>
	/// Looks in the level the manager currently has loaded, so a level must be loaded first.
	/// </summary>
	public Player Player {
		get { return levelManager.currentLevelRoot.GetComponentInChildren<Player>(); }
	}

	/// <summary>
	/// The ball reaches the End: Unity would send this on contact.
	/// </summary>
	public void ReachEnd() {
		// Transform.Find with a plain name looks only at direct children of the level root, where
		// CreateLevel put the End.
		GameObject end = levelManager.currentLevelRoot.transform.Find("End").gameObject;
		// The End receives the message with the player's collider as its argument, the way Unity
		// delivers a trigger contact.
		end.SendMessage("OnTriggerEnter", Player.collider);
	}
}
