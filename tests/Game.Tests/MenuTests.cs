/*
 * Drive the main menu, the world and level menu and the older mode buttons through simulated
 * clicks, taps and OUYA pad presses, checking what each screen shows, what it stores in
 * PlayerPrefs and which scene it asks to load. MenuFlowTest builds every scene from plain
 * GameObjects: a camera in its constructor, then helpers that add colliders, sprite collections
 * and prefabs registered under their Resources paths, and the World layout whose menu, levels and
 * panels fields the tests read back. Saved progress is written to PlayerPrefs before World or Save
 * runs, so the components read it when they start. MenuTests adds the main menu, a gamepad variant
 * of the world with Selector grids, and the tests themselves.
 */
using System.Collections.Generic;
using System.Linq;
using OuyaSDK;
using UnityEngine;
using Xunit;

// Scenes of the menus and the level flow, seen by a main camera 100 units in front of z = 0.
public abstract class MenuFlowTest : EngineTest
{
	protected readonly Camera cam;

	protected MenuFlowTest()
	{
		GameObject go = new GameObject("camera");
		// The MainCamera tag is what lets Camera.main return this camera for any script that looks
		// it up instead of taking a field.
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -100);
		cam = go.AddComponent<Camera>();
	}

	/// <summary>
	/// With no parent, the local position set below is also the world position.
	/// </summary>
	protected static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A button: a square collider facing the camera.
	protected static GameObject Box(string name, GameObject parent, float x, float y, float size = 80)
	{
		GameObject go = Obj(name, parent, x, y);
		// A depth of 1 keeps the box thin along the camera's view axis, while size sets its width
		// and height in world units, 80 by default.
		go.AddComponent<BoxCollider>().size = new Vector3(size, size, 1);
		return go;
	}

	/// <summary>
	/// Each name becomes an entry of a new collection in the given order, so spriteId indexes this
	/// list; a sound button built with "Botao Som" then "Botao Som Desligado" has the first at
	/// index 0.
	/// </summary>
	protected static tk2dSprite Sprite(GameObject go, params string[] names)
	{
		tk2dSprite s = go.AddComponent<tk2dSprite>();
		s.Collection = new tk2dSpriteCollectionData(names);
		return s;
	}

	/// <summary>
	/// Reads the name the sprite currently displays by indexing its collection's names with
	/// spriteId.
	/// </summary>
	protected static string Shown(tk2dBaseSprite s) { return s.Collection.spriteNames[s.spriteId]; }

	protected static tk2dTextMesh Text(GameObject parent, string name = "text") { return Obj(name, parent).AddComponent<tk2dTextMesh>(); }

	/// <summary>
	/// Click and Tap both aim at the object's world position through this fixture's camera, so the
	/// object must lie in that camera's view.
	/// </summary>
	protected void Click(GameObject go) { Click(cam, go.transform.position); }

	protected void Tap(GameObject go) { Tap(cam, go.transform.position); }

	/// <summary>
	/// One frame with the button held and one with it released, so a component polling the pad sees
	/// both a press and a release, on controller 0 only.
	/// </summary>
	protected static void Pad(int button)
	{
		OuyaInput.SetButton(0, button, true);
		Engine.Frame();
		OuyaInput.SetButton(0, button, false);
		Engine.Frame();
	}

	// A saved array of n slots, 1 at the given indexes.
	protected static string Slots(int n, params int[] ones)
	{
		// Example: Slots(4, 1, 3) gives "0,1,0,1". Indexes at or past n are ignored, and duplicate
		// indexes change nothing.
		return string.Join(",", Enumerable.Range(0, n).Select(i => ones.Contains(i) ? 1 : 0));
	}

	// The "GameSaving" prefab under its Resources path; Save() makes it live as a scene would.
	protected static GameObject SavePrefab()
	{
		// Registering the prefab by name is what lets code that loads "GameSaving" by path receive
		// it.
		GameObject p = Engine.Prefab("GameSaving");
		p.AddComponent<SaveManager>();
		Engine.Register("GameSaving", p);
		return p;
	}

	/// <summary>
	/// Each call instantiates a fresh copy of the prefab, so each call yields a new SaveManager.
	/// </summary>
	protected static SaveManager Save() { return ((GameObject)Object.Instantiate(SavePrefab())).GetComponent<SaveManager>(); }

	protected static void Music()
	{
		GameObject m = new GameObject("music");
		m.AddComponent<AudioSource>();
		m.AddComponent<MusicManager>();
	}

	protected static GameManager Manager(int level, int dimension, int variable)
	{
		GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
		gm.level = level;
		gm.dimension = dimension;
		gm.variable = variable;
		return gm;
	}

	// The "AI/vortex" and "stuff/descriptionholder" prefabs a selected mode shows.
	protected static void ModePrefabs()
	{
		GameObject v = Engine.Prefab("vortex");
		// The vortex prefab's sprite collection holds a single name, so that name is the one it
		// shows.
		Sprite(v, "RodaDentada 250x250");
		Engine.Register("AI/vortex", v);
		GameObject d = Engine.Prefab("descriptionholder");
		// The description prefab holds a "play button" child and a text mesh child beside its
		// ModeDescription.
		Obj("play button", d);
		Text(d);
		d.AddComponent<ModeDescription>();
		Engine.Register("stuff/descriptionholder", d);
	}

	/// <summary>
	/// FindChild matches only direct children, so a mode counts as selected here when a vortex copy
	/// hangs directly under it.
	/// </summary>
	protected static bool HasVortex(GameObject b) { return b.transform.FindChild("vortex(Clone)") != null; }

	/// <summary>
	/// GetComponentInChildren searches the object itself and then its descendants, and finds the
	/// ModeDescription of the description copy that a selected mode holds.
	/// </summary>
	protected static string Description(GameObject b) { return b.GetComponentInChildren<ModeDescription>().text.shownText; }

	/// <summary>
	/// Filled by World: menu is the LevelSelector, levels holds the level buttons in order, and
	/// panels holds each level's mode panel at the same index.
	/// </summary>
	protected LevelSelector menu;
	protected List<GameObject> levels = new List<GameObject>();
	protected List<GameObject> panels = new List<GameObject>();

	/// <summary>
	/// Levels are 1-based here, so Mode(2, 3) is the "Mode_3" child of panels[1]. A missing child
	/// makes FindChild return null, and reading .gameObject then throws.
	/// </summary>
	protected GameObject Mode(int level, int mode) { return panels[level - 1].transform.FindChild("Mode_" + mode).gameObject; }

	// The world menu: dimension 1's level buttons on a draggable area, each level's panel of modes 1-3
	// (scenes "d1l<level>var<mode>"), and a back and a buy button outside the scrolling part.
	protected void World(int levelCount = 2, int maxWorlds = 3)
	{
		// The save and mode prefabs are registered before the menu exists, so the menu can reach
		// them once it starts.
		SavePrefab();
		ModePrefabs();
		GameObject root = Obj("menu");
		root.AddComponent<AudioSource>();
		menu = root.AddComponent<LevelSelector>();
		menu.levels = new List<GameObject>();
		menu.mods = new List<GameObject>();
		menu.maxWorlds = maxWorlds;
		// The sound button has no parent, so it sits outside the root, in a corner away from the
		// level and mode buttons.
		menu.soundbut = Sprite(Box("sound", null, 500, 300), "Botao Som", "Botao Som Desligado");
		menu.dimContainer = Obj("dimensions", root);
		menu.modContainer = Obj("modes", root);
		GameObject dim = Obj("Dimension 1", menu.dimContainer);
		// The 10000-unit area collider is pushed to local z 10. Seen from the camera at z -100, it
		// lies behind the buttons, so a click on a button meets the button before the drag area.
		Box("Dimension 1 area", dim, 0, 0, 10000).transform.localPosition = new Vector3(0, 0, 10);
		for (int l = 1; l <= levelCount; l++)
		{
			// Level l sits at x = 200*l - 400, which gives -200, 0 and 200 for levels 1 to 3, all
			// at y 150.
			GameObject b = Box("Level_" + l, dim, 200 * l - 400, 150);
			ButtonLevel bl = b.AddComponent<ButtonLevel>();
			// levelindex is 0-based, while the ButtonControl level set below is 1-based.
			bl.levelindex = l - 1;
			bl.thisSprite = Sprite(b);
			bl.locker = Sprite(Obj("locker", b));
			bl.medalsRequiredText = Text(b).gameObject;
			bl.medal = Obj("medal", b);
			// The medal starts hidden; a test expects it to show only for a level whose ten modes
			// are all won.
			bl.medal.SetActive(false);
			levels.Add(b);
			GameObject panel = Obj("modes of " + l, menu.modContainer);
			// Panels start inactive. Opening a level is asserted by its panel becoming active and
			// its level button inactive.
			panel.SetActive(false);
			panels.Add(panel);
			for (int m = 1; m <= 3; m++)
			{
				// Mode m sits at x = 150*m - 300, which gives -150, 0 and 150, at y -150 below the
				// level row.
				GameObject mb = Box("Mode_" + m, panel, 150 * m - 300, -150);
				Sprite(mb, "Medalhas D1 Base");
				ButtonControl bc = mb.AddComponent<ButtonControl>();
				bc.dimension = 1;
				bc.level = l;
				bc.variable = m;
				bc.descStr = "Best: %val";
				// The scene name joins dimension, level and mode, so level 1's mode 2 loads
				// "d1l1var2".
				bc.levelStr = "d1l" + l + "var" + m;
			}
		}
		// back and BuyGame have no parent, so they stay put while the menu's transform is dragged
		// between worlds.
		Box("back", null, -500, 300);
		Box("BuyGame", null, 0, 300);
		Engine.Run(0.6f);
	}
}

public class MenuTests : MenuFlowTest
{
	/// <summary>
	/// The confirm dialog built by MainMenu, kept so a test can check that it closes after a reset.
	/// </summary>
	GameObject confirm;

	/// <summary>
	/// Builds the main menu with music, a sound button, a hidden confirm dialog holding "yes", buy
	/// and restore buttons, and Play and Reset, then runs one frame before returning.
	/// </summary>
	MenuManager MainMenu()
	{
		Music();
		GameObject root = Obj("main menu");
		MenuManager m = root.AddComponent<MenuManager>();
		m.thisCamera = cam;
		m.soundBUT = Sprite(Box("sound", root, 0, 0), "Botao Som", "Botao Som Desligado");
		// In this chained assignment, the field and MenuManager's confirmBUT are the same object.
		m.confirmBUT = confirm = Obj("confirm", root);
		Box("yes", confirm, -100, -200);
		// GameObject.Find only finds active objects, so "confirm/yes" can be found only while the
		// dialog is shown after Reset.
		confirm.SetActive(false);
		m.buyRestore = Box("BuyGame", root, 200, 0);
		m.buyRestore2 = Box("RestoreGame", root, 200, 150);
		Box("Play", root, -200, 0);
		Box("Reset", root, -200, 150);
		Engine.Frame();
		return m;
	}

	[Fact]
	public void MainMenuTogglesSoundResetsProgressPlaysAndGoesToBuy()
	{
		SaveManager save = Save();
		// One won slot is saved first, so the reset can be seen to clear it.
		save.D1value[0] = 1;
		save.SaveGame();
		MenuManager m = MainMenu();
		// With no stored audio choice, the main menu starts muted.
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("Botao Som Desligado", Shown(m.soundBUT));

		Click(m.soundBUT.gameObject);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("jsdimensionaudiocontrol"));
		Assert.Equal("Botao Som", Shown(m.soundBUT));
		Click(m.soundBUT.gameObject);
		Assert.Equal(0f, AudioListener.volume);
		// The -1 default proves that the key was written as 0 rather than removed.
		Assert.Equal(0, PlayerPrefs.GetInt("jsdimensionaudiocontrol", -1));

		Click(GameObject.Find("Reset"));
		Click(GameObject.Find("confirm/yes"));
		Assert.Equal(0, SaveManager.instance.D1value[0]);
		Assert.False(confirm.activeSelf);

		Click(GameObject.Find("Play"));
		Assert.Equal("movingmenu", Application.requestedLevel);
		// buyRestore2 is the RestoreGame button; clicking it records a "restore" request with the
		// store.
		Click(m.buyRestore2);
		Assert.Equal(new[] { "restore" }, GlobalStore.instance.requests);
		// Clearing requestedLevel makes the next assertion prove that the buy click itself asks
		// for "movingmenu".
		Application.requestedLevel = null;
		Click(m.buyRestore);
		// goBuy = 1 is the flag that TheGoBuyFlagOpensTheStoreWorldOnce uses to make the world
		// menu open the store world.
		Assert.Equal(1, PlayerPrefs.GetInt("goBuy"));
		Assert.Equal("movingmenu", Application.requestedLevel);
	}

	[Fact]
	public void MainMenuHidesBuyAndRestoreOnceTheGameIsOwned()
	{
		// Marking "buy_game2" as owned before the menu starts is what hides both store buttons.
		GlobalStore.instance.testOwned.Add("buy_game2");
		Save();
		MenuManager m = MainMenu();
		Assert.False(m.buyRestore.activeSelf);
		Assert.False(m.buyRestore2.activeSelf);
		// Here Y loads nothing, O plays, and goBuy stays 0 because no buy was asked for.
		Pad(OuyaController.BUTTON_Y);
		Assert.Null(Application.requestedLevel);
		Pad(OuyaController.BUTTON_O);
		Assert.Equal("movingmenu", Application.requestedLevel);
		Assert.Equal(0, PlayerPrefs.GetInt("goBuy"));
	}

	[Fact]
	public void ReturnMidwayThroughTheCreditsSlideTakesOverAndSlidesBack()
	{
		Save();
		MenuManager m = MainMenu();
		// Return is clicked 0.5 s into the credits slide, while y is still between 10 and 700;
		// within 2 s the menu must be back at y 0.
		GameObject credits = Box("Credits", m.gameObject, -500, -300), back = Box("Return", m.gameObject, 0, -400);
		Click(credits);
		Engine.Run(0.5f);
		Assert.InRange(m.transform.localPosition.y, 10f, 700f);
		Click(back);
		Engine.Run(2f);
		Assert.Equal(0f, m.transform.localPosition.y, 1);
	}

	[Fact]
	public void LevelOpensItsModesAndAModeShowsItsVortexAndDescriptionThenLoadsOnASecondTap()
	{
		PlayerPrefs.SetString("0levels", Slots(10, 0));
		PlayerPrefs.SetString("1points", "7,0,0,0,0,0,0,0,0,0");
		World();
		Click(levels[0]);
		Assert.True(panels[0].activeSelf);
		Assert.False(levels[0].activeSelf);

		Click(Mode(1, 2));
		Assert.True(HasVortex(Mode(1, 2)));
		Assert.Equal("Best: ^37", Description(Mode(1, 2)));

		// The first click on a mode only selects it. The second stores the scene "d1op" and the
		// level name in SaveManager, and "loading" is requested only after a delay.
		Click(Mode(1, 2));
		Assert.Equal("d1op", SaveManager.instance.sceneToLoad);
		Assert.Equal("d1l1var2", SaveManager.instance.leveltoload);
		Assert.Null(Application.requestedLevel);
		Engine.Run(0.5f);
		Assert.Equal("loading", Application.requestedLevel);
	}

	/// <summary>
	/// Presses at the screen point of world (0, -300), moves dx pixels sideways and releases, one
	/// frame per step, then waits 0.6 s for the snap. y -300 lies below the mode row (y -190 to
	/// -110), so no button takes the press.
	/// </summary>
	void Drag(float dx)
	{
		Vector3 p = cam.WorldToScreenPoint(new Vector3(0, -300, 0));
		Engine.MouseDown(p);
		Engine.Frame();
		Engine.MouseMove(p + new Vector3(dx, 0, 0));
		Engine.Frame();
		Engine.MouseUp(p + new Vector3(dx, 0, 0));
		Engine.Frame();
		Engine.Run(0.6f);
	}

	[Fact]
	public void DragLeftMovesToTheNextWorldPastTheLastBouncesBackAndArrowsJump()
	{
		// Two levels and maxWorlds 1. Worlds sit 1300 units apart, so world 1 is at x -1300 and
		// world 2 at -2600.
		World(2, 1);
		Drag(-300);
		Assert.Equal(1, menu.selectedWorld);
		Assert.Equal(-1300f, menu.transform.position.x, 1);
		// A second left drag past the last reachable world springs back to -1300.
		Drag(-300);
		Assert.Equal(1, menu.selectedWorld);
		Assert.Equal(-1300f, menu.transform.position.x, 1);
		Drag(300);
		Assert.Equal(0f, menu.transform.position.x, 1);

		// The arrow is added after the menu starts; a click on it with direction -1 is expected to
		// bring the menu from x 0 back to -1300.
		GameObject arrow = Box("JumpArrow right", null, 550, 0);
		Sprite(arrow);
		arrow.AddComponent<Yoyo>().direction = -1;
		Click(arrow);
		Engine.Run(0.6f);
		Assert.Equal(-1300f, menu.transform.position.x, 1);
	}

	[Fact]
	public void TheGoBuyFlagOpensTheStoreWorldOnce()
	{
		PlayerPrefs.SetInt("goBuy", 1);
		World();
		// After World's own 0.6 s, one more second lets the move to world 2 finish. The flag is
		// then reset to 0, so it acts only once.
		Engine.Run(1f);
		Assert.Equal(2, menu.selectedWorld);
		Assert.Equal(-2600f, menu.transform.position.x, 1);
		Assert.Equal(0, PlayerPrefs.GetInt("goBuy", -1));
	}

	[Fact]
	public void WorldMenuStartsMutedOnANewInstallAndItsSoundButtonUnmutesAndStoresIt()
	{
		World();
		// On a fresh install there is no audio key, and the world menu pauses the listener.
		Assert.True(AudioListener.pause);
		Assert.Equal("Botao Som Desligado", Shown(menu.soundbut));
		Click(menu.soundbut.gameObject);
		Assert.False(AudioListener.pause);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("Botao Som", Shown(menu.soundbut));
		Assert.Equal(1, PlayerPrefs.GetInt("jsdimensionaudiocontrol"));
	}

	[Fact]
	public void BackFirstClosesTheOpenLevelThenLeavesForTheMainMenu()
	{
		PlayerPrefs.SetString("0levels", Slots(10, 0));
		World();
		Click(levels[0]);
		// The first back closes the open panel and restores the level button without leaving; only
		// a second back asks for "mainmenu", 0.4 s later.
		Click(GameObject.Find("back"));
		Assert.True(levels[0].activeSelf);
		Assert.False(panels[0].activeSelf);
		Engine.Run(0.5f);
		Assert.Null(Application.requestedLevel);
		Click(GameObject.Find("back"));
		Engine.Run(0.4f);
		Assert.Equal("mainmenu", Application.requestedLevel);
	}

	[Fact]
	public void AnUnboughtLevelSendsTheMenuToTheStoreWorldWhereBuyingStaysUnpaid()
	{
		PlayerPrefs.SetString("0levels", Slots(10, 0));
		// In these tests, slot 10*(level-1)+(mode-1) belongs to a mode, so slots 0 and 10 are mode
		// 1 of levels 1 and 2.
		PlayerPrefs.SetString("1locked", Slots(100, 0, 10));
		World();
		Click(levels[1]);
		// Without "buy_game2" owned, clicking level 2 sends the menu to world 2 at -2600 instead
		// of opening its panel.
		Engine.Run(1.1f);
		Assert.Equal(2, menu.selectedWorld);
		Assert.Equal(-2600f, menu.transform.position.x, 1);
		Assert.False(panels[1].activeSelf);

		Click(GameObject.Find("BuyGame"));
		// The click only records the store request; gameBought stays 0 because no purchase
		// completes.
		Assert.Equal(new[] { "buy_game2" }, GlobalStore.instance.requests);
		Assert.Equal(0, SaveManager.instance.gameBought);
	}

	[Fact]
	public void OwnedGameOpensLevelsByTheirUnlockedModesAndShowsAFullLevelsMedal()
	{
		GlobalStore.instance.testOwned.Add("buy_game2");
		PlayerPrefs.SetString("0levels", Slots(10, 0));
		// Slots 0 to 9 won make level 1 full, which shows its medal; level 2 has none won.
		PlayerPrefs.SetString("1value", Slots(100, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9));
		// Slot 12 unlocks only level 2's mode 3, and no slot of level 3 (20 to 29) is set, so
		// level 3 does not open.
		PlayerPrefs.SetString("1locked", Slots(100, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 12));
		World(3);
		Assert.True(levels[0].GetComponent<ButtonLevel>().medal.activeSelf);
		Assert.False(levels[1].GetComponent<ButtonLevel>().medal.activeSelf);

		Click(levels[2]);
		Assert.False(panels[2].activeSelf);
		Click(levels[1]);
		Assert.True(panels[1].activeSelf);
		Click(Mode(2, 1));
		Assert.False(HasVortex(Mode(2, 1)));
		Click(Mode(2, 3));
		Assert.True(HasVortex(Mode(2, 3)));
	}

	// The world menu on OUYA: a Selector over the level grid, and one on each level's panel of modes.
	void GamepadWorld(int levelCount)
	{
		// Created before World, so it exists when the menu components start.
		new GameObject("OuyaGameObject");
		World(levelCount);
		// The grid Selector goes on the level buttons' parent, "Dimension 1", and its single row
		// holds the levels from left to right.
		Selector grid = levels[0].transform.parent.gameObject.AddComponent<Selector>();
		grid.defaultLevel = levels[0].GetComponent<ButtonLevel>();
		grid.buttonMatrix = new[] { new Row { element = levels.ToArray() } };
		for (int l = 1; l <= levelCount; l++)
		{
			Selector modes = panels[l - 1].AddComponent<Selector>();
			modes.defaultButton = Mode(l, 1).GetComponent<ButtonControl>();
			// Each panel's Selector has one row of its three modes, defaulting to mode 1.
			modes.buttonMatrix = new[] { new Row { element = new[] { Mode(l, 1), Mode(l, 2), Mode(l, 3) } } };
		}
		Engine.Run(0.6f);
	}

	[Fact]
	public void GamepadOpensALevelSkipsALockedModeAndStartsTheSelectedOne()
	{
		PlayerPrefs.SetString("0levels", Slots(10, 0));
		// Slots 0 and 2 unlock modes 1 and 3 of level 1, leaving mode 2 locked.
		PlayerPrefs.SetString("1locked", Slots(100, 0, 2));
		GamepadWorld(1);

		Pad(OuyaController.BUTTON_O);
		Engine.Frame();
		Assert.True(panels[0].activeSelf);
		Assert.True(HasVortex(Mode(1, 1)));
		// Right from mode 1 passes over locked mode 2 and lands on mode 3.
		Pad(OuyaController.BUTTON_DPAD_RIGHT);
		Assert.False(HasVortex(Mode(1, 1)));
		Assert.False(HasVortex(Mode(1, 2)));
		Assert.True(HasVortex(Mode(1, 3)));

		Pad(OuyaController.BUTTON_O);
		Engine.Run(0.5f);
		Assert.Equal("loading", Application.requestedLevel);
		Assert.Equal("d1l1var3", SaveManager.instance.leveltoload);
	}

	[Fact]
	public void GamepadShouldersSkipALockedLevelAndAGoesBackThenToTheMainMenu()
	{
		GlobalStore.instance.testOwned.Add("buy_game2");
		PlayerPrefs.SetString("0levels", Slots(10, 0));
		// Slots 0 and 20 unlock mode 1 of levels 1 and 3, so R1 from level 1 skips level 2 and
		// opens level 3's panel.
		PlayerPrefs.SetString("1locked", Slots(100, 0, 20));
		GamepadWorld(3);

		Pad(OuyaController.BUTTON_O);
		Assert.True(panels[0].activeSelf);
		Pad(OuyaController.BUTTON_R1);
		Assert.False(panels[0].activeSelf);
		Assert.False(panels[1].activeSelf);
		Assert.True(panels[2].activeSelf);

		// The first A closes the panel; the second leaves for the main menu.
		Pad(OuyaController.BUTTON_A);
		Assert.False(panels[2].activeSelf);
		Assert.True(levels[2].activeSelf);
		Pad(OuyaController.BUTTON_A);
		Engine.Run(0.4f);
		Assert.Equal("mainmenu", Application.requestedLevel);
	}

	[Fact]
	public void UnboughtGamepadShouldersPassOverUnboughtAndLockedLevelsBackToLevelOne()
	{
		PlayerPrefs.SetString("0levels", Slots(10, 0));
		// Slots 0, 2 and 12 leave level 2 with only mode 3 unlocked while still unbought, and
		// level 3 with nothing unlocked, so neither shoulder finds a level and level 1 stays open.
		PlayerPrefs.SetString("1locked", Slots(100, 0, 2, 12));
		GamepadWorld(3);

		Pad(OuyaController.BUTTON_O);
		Pad(OuyaController.BUTTON_R1);
		Assert.Equal(new[] { true, false, false }, panels.Select(p => p.activeSelf));
		Pad(OuyaController.BUTTON_L1);
		Assert.Equal(new[] { true, false, false }, panels.Select(p => p.activeSelf));
	}

	[Fact]
	public void GamepadLeftFromTheStartOfARowGoesToTheEndOfAShorterRowAbove()
	{
		PlayerPrefs.SetString("0levels", Slots(10, 0));
		GamepadWorld(1);
		// Before the panel opens, the one-row matrix is replaced by a row holding mode 1 above a
		// row holding modes 2 and 3.
		panels[0].GetComponent<Selector>().buttonMatrix = new[] { new Row { element = new[] { Mode(1, 1) } }, new Row { element = new[] { Mode(1, 2), Mode(1, 3) } } };

		Pad(OuyaController.BUTTON_O);
		Engine.Frame();
		Pad(OuyaController.BUTTON_DPAD_DOWN);
		Assert.True(HasVortex(Mode(1, 2)));
		Pad(OuyaController.BUTTON_DPAD_LEFT);
		Assert.True(HasVortex(Mode(1, 1)));
		Assert.False(HasVortex(Mode(1, 2)));
	}

	[Fact]
	public void GamepadOWithTheFirstLevelLockedSelectsNothingAndThrowsNothing()
	{
		PlayerPrefs.SetString("0levels", Slots(10, 0));
		// Slots(100) is all zeros, so not even level 1's mode 1 is unlocked.
		PlayerPrefs.SetString("1locked", Slots(100));
		GamepadWorld(1);
		// Console.Error is swapped for a StringWriter to capture anything logged during the press,
		// and it is restored in finally so a throw still leaves stderr as it was.
		System.IO.TextWriter stderr = System.Console.Error;
		System.IO.StringWriter errors = new System.IO.StringWriter();
		System.Console.SetError(errors);
		try { Pad(OuyaController.BUTTON_O); }
		finally { System.Console.SetError(stderr); }
		// An empty capture means nothing was written to the error stream.
		Assert.Equal("", errors.ToString());
		Assert.False(panels[0].activeSelf);
	}

	/// <summary>
	/// Builds an older-style mode button on a root object, with an animated sprite whose library
	/// holds only the "D1MedalBase" and "D1Lock" clips.
	/// </summary>
	MB_SelectMode OldMode(int level, int variable)
	{
		GameObject b = Obj("mode " + level + "." + variable);
		tk2dAnimatedSprite s = b.AddComponent<tk2dAnimatedSprite>();
		s.Library = new tk2dSpriteAnimation(new tk2dSpriteAnimationClip { name = "D1MedalBase" }, new tk2dSpriteAnimationClip { name = "D1Lock" });
		MB_SelectMode m = b.AddComponent<MB_SelectMode>();
		m.dimension = 1;
		m.level = level;
		m.variable = variable;
		m.descStr = "Reach %val";
		return m;
	}

	[Fact]
	public void OlderModeButtonsShowMedalOrLockAndSelectAddsVortexAndDescription()
	{
		// World 0's first mode is won, which opens mode 1 of every level.
		PlayerPrefs.SetString("0levels", Slots(10, 0));
		Save();
		ModePrefabs();
		// Level 2's mode 2 is not opened by that slot, so it is expected to show the lock clip.
		MB_SelectMode open = OldMode(1, 1), matched = OldMode(3, 1), shut = OldMode(2, 2);
		Engine.Frame();
		Assert.Equal("D1MedalBase", open.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		Assert.Equal("D1MedalBase", matched.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		Assert.Equal("D1Lock", shut.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);

		// Selecting the locked button adds neither a vortex nor a description, while the open one
		// gets both.
		open.Select();
		shut.Select();
		Assert.True(HasVortex(open.gameObject));
		Assert.Equal("Reach ^30", Description(open.gameObject));
		Assert.False(HasVortex(shut.gameObject));
	}
}
