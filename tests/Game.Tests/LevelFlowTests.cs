/*
 * Tests the in-level GUI buttons. Each test builds a level whose camera carries InGameGUI, lays
 * out boxes holding button components and taps them. It then checks time scale, requested scene
 * names, stored prefs and the text or sprites shown. Complete also adds a victory panel with a
 * next button and runs the victory so the panel is up, keeping the button's label in a field the
 * tests read.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The in-level GUI: its buttons are pressed by touches through InGameGUI on the camera.
public class LevelFlowTests : MenuFlowTest
{
	GameManager Level(int level, int dimension, int variable)
	{
		cam.gameObject.AddComponent<InGameGUI>();
		return Manager(level, dimension, variable);
	}

	[Fact]
	public void PauseResumeRetryMenuLoadLevelAndFallbackButtons()
	{
		GameManager gm = Level(1, 1, 1);
		gm.pausePanel = Obj("pause panel");
		Box("resume", gm.pausePanel, 0, 0).AddComponent<GB_resume>();
		gm.pausePanel.SetActive(false);
		GB_pause pause = Box("pause", null, -500, 300).AddComponent<GB_pause>();
		GameObject fallback = Box("pause area", null, -500, 150);
		fallback.AddComponent<GB_fallback>().fb = pause;
		GameObject retry = Box("retry", null, -200, -250), toMenu = Box("menu", null, 0, -250), load = Box("next", null, 200, -250);
		retry.AddComponent<GB_retry>();
		toMenu.AddComponent<GB_menu>();
		load.AddComponent<GB_loadlevel>().level = "d1l2var1";
		// Retry is expected to request the loaded level index as a string, so 7 here gives "7".
		Application.loadedLevel = 7;
		Engine.Frame();

		Tap(pause.gameObject);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(gm.pausePanel.activeSelf);
		Tap(GameObject.Find("resume"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(gm.pausePanel.activeSelf);
		// The fallback box forwards to the pause button, so tapping it pauses too.
		Tap(fallback);
		Assert.Equal(0f, Time.timeScale);
		Tap(GameObject.Find("resume"));
		// With disableTog set, tapping pause leaves the time scale at 1.
		pause.disableTog = true;
		Tap(pause.gameObject);
		Assert.Equal(1f, Time.timeScale);

		Tap(retry);
		Assert.Equal("7", Application.requestedLevel);
		Tap(toMenu);
		Assert.Equal("movingmenu", Application.requestedLevel);
		Tap(load);
		Assert.Equal("d1l2var1", Application.requestedLevel);
	}

	[Fact]
	public void ALevelRetriedFromThePausePanelStartsWithTimeRunning()
	{
		GameManager gm = Level(1, 1, 1);
		gm.pausePanel = Obj("pause panel");
		GameObject retry = Box("retry", gm.pausePanel, 0, 0);
		retry.AddComponent<GB_retry>();
		gm.pausePanel.SetActive(false);
		GB_pause pause = Box("pause", null, -500, 300).AddComponent<GB_pause>();
		Engine.Frame();
		Tap(pause.gameObject);
		Tap(retry);
		// No loaded level was set in this test, so retry asks for "0".
		Assert.Equal("0", Application.requestedLevel);

		// A new manager stands in for the retried level. Time advancing one frame later shows the
		// paused time scale did not carry over.
		Manager(1, 1, 1);
		float t = Time.time;
		Engine.Frame();
		Assert.True(Time.time > t);
	}

	[Fact]
	public void SoundButtonStartsMutedOnANewInstallThenUnmutesAndMutesStoringTheChoice()
	{
		Save();
		Level(1, 1, 1);
		GameObject b = Box("sound", null, 0, 0);
		tk2dSprite s = Sprite(b, "on", "off");
		b.AddComponent<tk2dSpriteAnimator>().Library = new tk2dSpriteAnimation(
			new tk2dSpriteAnimationClip { name = "sound_on", frames = new[] { new tk2dSpriteAnimationFrame { spriteId = 0 } } },
			new tk2dSpriteAnimationClip { name = "sound_off", frames = new[] { new tk2dSpriteAnimationFrame { spriteId = 1 } } });
		b.AddComponent<GB_sound>();
		Engine.Frame();
		// On a fresh install the sound starts muted: volume 0 and the sprite of the sound_off
		// clip.
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("off", Shown(s));

		Tap(b);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("on", Shown(s));
		Assert.Equal(1, PlayerPrefs.GetInt("jsdimensionaudiocontrol"));
		Assert.Equal(1, SaveManager.instance.AudioControl);
		Tap(b);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("off", Shown(s));
		// The default of -1 shows the key was written as 0, not deleted.
		Assert.Equal(0, PlayerPrefs.GetInt("jsdimensionaudiocontrol", -1));
	}

	[Fact]
	public void EachTipPressShowsTheNextConquestTipWithItsIconWrappingAtTheEnd()
	{
		Level(1, 1, 1);
		GameObject b = Box("tips", null, 0, 0);
		GB_tip tip = b.AddComponent<GB_tip>();
		// The lists start empty; the Ouya test shows the component fills them, since tiplist[rand]
		// is read there.
		tip.tiplist = new List<string>();
		tip.tipiconlist = new List<string>();
		tip.desc = Text(b);
		tip.descIcon = Sprite(Obj("icon", b), "Porcabuga Def 73x71", "Porco Def 79x41", "pigfrozenicon", "Sucatas 54x74", "Slipery - 64x64", "criticon");
		Engine.Frame();

		List<string> shown = new List<string>();
		for (int i = 0; i < 8; i++)
		{
			Tap(b);
			shown.Add(tip.desc.shownText + "|" + Shown(tip.descIcon));
		}
		// Eight taps give seven distinct tips, and the eighth equals the first, so the cycle is
		// seven long. The critical tip is followed by the shield tip, where the cycle wraps.
		Assert.Equal(7, new HashSet<string>(shown).Count);
		Assert.Equal(shown[0], shown[7]);
		int last = shown.IndexOf("A ^1critical hit^0 always deals double\ndamage!|criticon");
		Assert.Equal("Shield your opponents attacks\nwhenever you can!|Porcabuga Def 73x71", shown[last + 1]);
		Assert.Contains("Icy surfaces make you slip and can\n^1freeze^0 you solid!|Slipery - 64x64", shown);
	}

	[Fact]
	public void OnOuyaTheTipsPanelShowsATipAtOnce()
	{
		// An object named OuyaGameObject, together with dimension 0, makes the panel show tip rand
		// on its first frame with no tap.
		new GameObject("OuyaGameObject");
		Level(1, 0, 1);
		GameObject b = Box("tips", null, 0, 0);
		GB_tip tip = b.AddComponent<GB_tip>();
		tip.tiplist = new List<string>();
		tip.tipiconlist = new List<string>();
		tip.desc = Text(b);
		tip.descIcon = Sprite(Obj("icon", b), "Porco Dodge 72x61", "criticon");
		Engine.Frame();
		Assert.Equal(tip.tiplist[tip.rand], tip.desc.shownText);
		Assert.Equal(tip.tipiconlist[tip.rand], Shown(tip.descIcon));
	}

	/// <summary>
	/// Set by Complete to the next button's label, so tests can read what it committed.
	/// </summary>
	tk2dTextMesh label;

	// Wins the level; the level-complete panel with its next button shows a second later.
	GB_nextvar Complete(int level, int dimension, int variable, string next)
	{
		GameManager gm = Level(level, dimension, variable);
		GameObject panel = gm.victoryPanel = Obj("level complete");
		GameObject b = Box("next", panel, 0, -200);
		label = Text(b, "label");
		GB_nextvar n = b.AddComponent<GB_nextvar>();
		n.LevelName = next;
		n.greatNames = new List<string>();
		n.desc = Text(panel);
		n.descIcon = Sprite(Obj("icon", panel));
		n.ulsprt = Sprite(Obj("unlocked", panel));
		n.clsprt = Sprite(Obj("cleared", panel));
		n.mdsprt = Sprite(Obj("medal", panel));
		n.back = Sprite(Obj("back", panel));
		n.clps = Obj("cleared fx", panel).AddComponent<ParticleSystem>();
		n.mdps = Obj("medal fx", panel).AddComponent<ParticleSystem>();
		panel.SetActive(false);
		gm.StartCoroutine(gm.Victory());
		// 1.1 s covers the second before the panel shows.
		Engine.Run(1.1f);
		return n;
	}

	[Fact]
	public void LevelCompleteAfterANewWinShowsTheNextLevelThenPlaysItOnceBought()
	{
		// Owning buy_game2 lets the second tap play level 2 instead of going to the store.
		GlobalStore.instance.testOwned.Add("buy_game2");
		Save();
		GB_nextvar n = Complete(1, 1, 1, "d1l2var1");
		Assert.StartsWith("CONGRATULATIONS", n.desc.shownText);

		Tap(n.gameObject);
		Assert.StartsWith("^1LEVEL 2 : Conquest^0", n.desc.shownText);
		Assert.Equal("PLAY", label.shownText);
		Assert.Equal(Color.clear, n.ulsprt.color);
		Assert.Null(Application.requestedLevel);
		Tap(n.gameObject);
		Assert.Equal("d1l2var1", Application.requestedLevel);
	}

	[Theory]
	[InlineData(1, 1, 2, "d1l1var2", "d1l1var2", "")]
	[InlineData(1, 1, 1, "d1l2var1", "loading", "movingmenu")]
	[InlineData(9, 1, 3, "d1l10var3", "loading", "movingmenu")]
	[InlineData(10, 1, 1, "", "loading", "d1ed")]
	[InlineData(1, 0, 1, "", "loading", "prologue")]
	public void LevelCompleteUnboughtPlaysOnlyLevelOneAndSendsTheRestToTheStore(int level, int dimension, int variable, string next, string asked, string scene)
	{
		// Each row gives level, dimension, variable, next level name, the scene requested after
		// two taps and the sceneToLoad left in the save. goBuy must be 1 only when the flow ends
		// at movingmenu. Row (1, 1, 2) plays d1l1var2 directly, level 10 goes through loading to
		// d1ed, and dimension 0 goes through loading to prologue.
		Save();
		GB_nextvar n = Complete(level, dimension, variable, next);
		Tap(n.gameObject);
		Tap(n.gameObject);
		Assert.Equal(asked, Application.requestedLevel);
		Assert.Equal(scene, SaveManager.instance.sceneToLoad);
		Assert.Equal(scene == "movingmenu" ? 1 : 0, PlayerPrefs.GetInt("goBuy"));
	}

	[Fact]
	public void LevelTenCompleteTellsTheStoryInsteadOfTheNextMode()
	{
		Save();
		GB_nextvar n = Complete(10, 1, 1, "");
		Tap(n.gameObject);
		// With no next mode, level 10's second page is story text.
		Assert.Equal("After smashing alot of bonnie minions,\nanother creepy guy appeared...", n.desc.shownText);
	}

	[Fact]
	public void ClearingAllTenModesOfALevelAddsTheClearedStepBeforeTheDescription()
	{
		// These prefs are preset as the premise that all ten modes of level 1 are cleared. The
		// score of 15 checked later matches the value stored in 1points.
		PlayerPrefs.SetString("1value", Slots(100, 0, 1, 2, 3, 4, 5, 6, 7, 8));
		PlayerPrefs.SetString("1points", "0,15,0,0,0,0,0,0,0,0");
		Save();
		GB_nextvar n = Complete(1, 1, 10, "d1l2var10");
		// The first tap plays the cleared particles and empties the description. Only the second
		// shows level 2's text, and still nothing loads.
		Tap(n.gameObject);
		Assert.True(n.clps.isPlaying);
		Assert.Equal("", n.desc.shownText);
		Tap(n.gameObject);
		Assert.StartsWith("^1LEVEL 2 : Survival^0", n.desc.shownText);
		Assert.EndsWith("^120^0 points!\nYour score is ^315^0.", n.desc.shownText);
		Assert.Null(Application.requestedLevel);
	}
}
