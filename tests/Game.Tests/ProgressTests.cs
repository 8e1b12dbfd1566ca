/*
 * Tests how SaveManager keeps progress in PlayerPrefs and how wins change it. Each test builds a
 * SaveManager, sometimes seeds or reads PlayerPrefs keys first, and then checks its arrays and
 * counters. The win tests start GameManager.Victory and read the SaveManager made earlier, so a
 * win must update that same object.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : MenuFlowTest
{
	/// <summary>
	/// Only starts the coroutine; the assertions that follow expect Victory's effects to be in
	/// place as soon as this returns.
	/// </summary>
	static void Win(GameManager gm) { gm.StartCoroutine(gm.Victory()); }

	[Fact]
	public void WhatSaveGameStoresANewSaveManagerLoadsBack()
	{
		SaveManager save = Save();
		save.D0levels[2] = 1;
		save.D1value[13] = 1;
		save.D1LockedLevels[23] = 1;
		save.D1points[4] = 55;
		save.numberwins = 3;
		save.SaveGame();
		// Points are stored as ten comma-joined integers.
		Assert.Equal("0,0,0,0,55,0,0,0,0,0", PlayerPrefs.GetString("1points", null));
		// Destroying the save and running a frame makes the next Save() a new instance, which
		// NotSame confirms, so its values can only come from storage.
		Object.Destroy(save.gameObject);
		Engine.Frame();

		SaveManager again = Save();
		Assert.NotSame(save, again);
		Assert.Equal(1, again.D0levels[2]);
		Assert.Equal(1, again.D1value[13]);
		Assert.Equal(1, again.D1LockedLevels[23]);
		Assert.Equal(55, again.D1points[4]);
		Assert.Equal(3, again.numberwins);
	}

	[Fact]
	public void ANewSaveOpensLevelOneOnlyAndAllowsOnlyLevelOneUnbought()
	{
		SaveManager save = Save();
		Assert.Equal(Slots(100, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9), string.Join(",", save.D1LockedLevels));
		Assert.Equal(Slots(10, 0), string.Join(",", save.levelsNotBought));
		Assert.Equal(Slots(100, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9), string.Join(",", save.modsNotBought));
		Assert.All(save.D1value, v => Assert.Equal(0, v));
		Assert.Equal(0, save.gameBought);
	}

	[Fact]
	public void AMalformedOrMisSizedEntryLoadsAsANewSave()
	{
		// The non-numeric entry "x" makes this malformed; the 1value string is the mis-sized one.
		PlayerPrefs.SetString("1locked", "1,x," + Slots(98));
		PlayerPrefs.SetString("1value", Slots(99, 0));
		SaveManager save = Save();
		Assert.Equal(1, save.D1LockedLevels[9]);
		Assert.Equal(0, save.D1LockedLevels[10]);
		Assert.Equal(0, save.D1value[0]);
	}

	[Fact]
	public void ADimensionOneWinRecordsTheMedalOnceAndOpensTheModeOfTheNextLevel()
	{
		SaveManager save = Save();
		Win(Manager(2, 1, 3));
		Assert.Equal(1, save.D1value[12]);
		Assert.True(save.newwin);
		Assert.Equal(1, save.numberwins);
		Assert.Equal(1, save.D1LockedLevels[22]);
		Assert.Equal(0, save.D1LockedLevels[23]);
		Assert.Equal(1, PlayerPrefs.GetInt("numberwins"));
		Assert.Equal(Slots(100, 12), PlayerPrefs.GetString("1value", null));

		// Winning the same slot again clears newwin and leaves the count at 1.
		Win(Manager(2, 1, 3));
		Assert.False(save.newwin);
		Assert.Equal(1, save.numberwins);

		// A win in a different slot raises the stored count to 2.
		Win(Manager(10, 1, 10));
		Assert.Equal(1, save.D1value[99]);
		Assert.Equal(2, PlayerPrefs.GetInt("numberwins"));
	}

	[Fact]
	public void ADimensionZeroWinMarksItsLevel()
	{
		SaveManager save = Save();
		Win(Manager(1, 0, 1));
		Assert.Equal(1, save.D0levels[0]);
		Assert.True(save.newwin);
		// A dimension-zero win does not raise numberwins.
		Assert.Equal(0, save.numberwins);
	}

	[Fact]
	public void ResetGameClearsProgressButKeepsThePurchaseAndTheSoundSetting()
	{
		GlobalStore.instance.testOwned.Add("buy_game2");
		PlayerPrefs.SetInt("jsdimensionaudiocontrol", 1);
		SaveManager save = Save();
		Win(Manager(1, 1, 1));
		save.ResetGame();
		save.LoadGame();
		Assert.Equal(0, save.D1value[0]);
		Assert.Equal(0, save.D1LockedLevels[10]);
		Assert.Equal(0, save.numberwins);
		// gameBought comes from the owned purchase, not from saved progress.
		Assert.Equal(1, save.gameBought);
		Assert.Equal(1, PlayerPrefs.GetInt("jsdimensionaudiocontrol"));
	}
}
