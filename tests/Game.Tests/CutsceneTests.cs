/*
 * Tests the cutscene controller. The builder wires the skip, loading and new-power objects and two
 * fog sprites to a controller, then each test lets time run or presses a key and checks the scene
 * requested and what the save manager was told to load.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CutsceneTests : MenuFlowTest
{
	/// <summary>
	/// With save false there is no Save call, which the no-save-manager test needs. The last frame
	/// lets the controller start before the caller goes on.
	/// </summary>
	CutsceneControl Cutscene(bool prologue, bool save = true)
	{
		if (save)
			Save();
		Music();
		CutsceneControl c = Obj("cutscene").AddComponent<CutsceneControl>();
		c.skiptext = Obj("skip");
		c.loadingText = Obj("loading");
		c.loadingText.SetActive(false);
		c.newPower = Obj("new power");
		c.newPower.SetActive(false);
		c.fogList = new List<tk2dSprite> { Sprite(Obj("fog 1")), Sprite(Obj("fog 2")) };
		c.loadlevel = "d1l2var1";
		c.prol = prologue;
		Engine.Frame();
		return c;
	}

	/// <summary>
	/// The key is held for exactly one frame, then 0.2 s run so whatever the skip starts has time
	/// to take effect.
	/// </summary>
	static void AnyKey()
	{
		Engine.Key(true);
		Engine.Frame();
		Engine.Key(false);
		Engine.Run(0.2f);
	}

	[Fact]
	public void FogPanelsFadeOneAfterAnotherThenTheNextSceneLoads()
	{
		CutsceneControl c = Cutscene(false);
		// Timeline: at 2 s the first panel is mid-fade and the second untouched, by 5 s the first
		// is gone, and by 8 s both are. Still nothing loads until 1.5 s more, 9.5 s in all.
		Engine.Run(2f);
		Assert.InRange(c.fogList[0].color.a, 0.01f, 0.99f);
		Assert.Equal(1f, c.fogList[1].color.a);
		Engine.Run(3f);
		Assert.Equal(0f, c.fogList[0].color.a);
		Assert.InRange(c.fogList[1].color.a, 0.01f, 0.99f);
		Engine.Run(3f);
		Assert.Equal(0f, c.fogList[1].color.a);
		Assert.Null(Application.requestedLevel);
		Engine.Run(1.5f);
		Assert.Equal("loading", Application.requestedLevel);
		Assert.Equal("d1l2var1", SaveManager.instance.sceneToLoad);
		Assert.True(c.loadingText.activeSelf);
	}

	[Fact]
	public void AnyKeySkipsAtOnceToTheLevelQueuedInTheSave()
	{
		CutsceneControl c = Cutscene(false);
		// The level queued here, not loadlevel, is the one the skip must hand on, and leveltoload
		// is emptied after use.
		SaveManager.instance.leveltoload = "d1l1var4";
		Engine.Run(1.5f);
		AnyKey();
		Assert.All(c.fogList, f => Assert.Equal(0f, f.color.a));
		Assert.Equal("loading", Application.requestedLevel);
		Assert.Equal("d1l1var4", SaveManager.instance.sceneToLoad);
		Assert.Equal("", SaveManager.instance.leveltoload);
	}

	[Fact]
	public void WithNoSaveManagerASkipStillLoadsTheLoadingScene()
	{
		Cutscene(false, false);
		AnyKey();
		Assert.Equal("loading", Application.requestedLevel);
	}

	[Fact]
	public void AProloguesFirstSkipShowsTheNewPowerAndTheSecondLoads()
	{
		CutsceneControl c = Cutscene(true);
		AnyKey();
		Assert.True(c.newPower.activeSelf);
		Assert.Null(Application.requestedLevel);
		AnyKey();
		Assert.Equal("loading", Application.requestedLevel);
		Assert.Equal("d1l2var1", SaveManager.instance.sceneToLoad);
	}
}
