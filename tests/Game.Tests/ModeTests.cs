/*
 * Play each level mode inside the fight that FightTest builds: the tutorial's waves with their
 * time-stopping boxes, survival spawning and scoring, the time-limit countdown, ordered waves, the
 * evil arena and enemies with spare lives. Each test adds its mode through ArenaLevel helpers
 * before the first frame, then advances time with Engine.Run and checks win, loss, panels, shown
 * text and saved bests. TouchScreen and the shared Hit helper stand in for the player's touches
 * and blows.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ModeTests : FightTest
{
	// A finger put down and lifted on an empty part of the screen.
	static void TouchScreen()
	{
		// Began and Ended fall on separate frames, so anything reading touch phases sees each one,
		// always from finger id 9.
		Engine.Touch(9, new Vector2(640, 600), TouchPhase.Began);
		Engine.Frame();
		Engine.Touch(9, new Vector2(640, 600), TouchPhase.Ended);
		Engine.Frame();
	}

	[Fact]
	public void TutorialReleasesItsWavesInOrderStoppingTimeForEachBoxUntilATouchAfterSkipDelayThenWins()
	{
		// Five waves of one minion each; waveList keeps them in this order.
		VarTutorial t = l.AddTutorial(new[] { new Vector3(-600, 0, 600) }, new[] { new Vector3(600, 0, 600) },
			new[] { new Vector3(-600, 0, -600) }, new[] { new Vector3(600, 0, -600) }, new[] { new Vector3(0, 0, -800) });
		MB_Controller[] m = new MB_Controller[5];
		for (int i = 0; i < 5; i++)
			m[i] = t.waveList[i].GetComponentInChildren<MB_Controller>();
		// boxes[w] lists the tutorial boxes shown while wave w is current: two with the first
		// wave, one with each of the next three, and none with the last.
		int[][] boxes = { new[] { 0, 1 }, new[] { 2 }, new[] { 3 }, new[] { 4 }, new int[0] };
		// 2.1 s lets the tutorial start its first wave before the loop checks it.
		Engine.Run(2.1f);
		for (int w = 0; w < 5; w++)
		{
			Assert.Equal(w, t.curWave);
			// The current minion has left solidState and targets the pig's collider, while the
			// next wave's minion is still solid.
			Assert.False(m[w].solidState);
			Assert.Same(pig.pigcol, m[w].targetObj);
			if (w < 4)
				Assert.True(m[w + 1].solidState);
			foreach (int b in boxes[w])
			{
				// Each box stops time. A touch before skipDelay leaves it stopped; a touch after
				// skipDelay resumes time and hides the box.
				Assert.True(RunUntil(() => Time.timeScale == 0f, 4f));
				Assert.True(t.tutorialNormal[b].gameObject.activeSelf);
				TouchScreen();
				Assert.Equal(0f, Time.timeScale);
				Engine.Run(t.skipDelay);
				TouchScreen();
				Assert.Equal(1f, Time.timeScale);
				Assert.False(t.tutorialNormal[b].gameObject.activeSelf);
			}
			// A 1000 blow clears the wave, and 0.5 s lets the next one start.
			Hit(m[w], 1000);
			Engine.Run(0.5f);
		}
		Assert.True(t.allCleared);
		Assert.True(l.gm.win);
		Engine.Run(1f);
		Assert.True(l.gm.victoryPanel.activeSelf);
	}

	[Fact]
	public void SurvivalSpawnsOnItsCooldownUpToTheLimitScoresKillsSavesTheBestAndWinsWhenThePigFalls()
	{
		// Each kill is expected to score 10 points toward a target of 20.
		l.boneRanger.points = 10;
		VarSurvival s = l.AddSurvival(20, new Vector3(-600, 0, 600), new Vector3(600, 0, -600));
		Engine.Frame();
		Assert.Equal("000 / 20", s.ScoreScreen.shownText);
		// Nothing spawns in the first 2.9 s. After that, one enemy comes every 3 s up to 4, and a
		// fifth interval adds none.
		Engine.Run(2.9f);
		Assert.Equal(0, s.enemyHolder.transform.childCount);
		for (int n = 1; n <= 4; n++)
		{
			Engine.Run(3f);
			Assert.Equal(n, s.enemyHolder.transform.childCount);
		}
		Engine.Run(3f);
		Assert.Equal(4, s.enemyCount);
		Assert.Equal(4, s.enemyHolder.transform.childCount);

		Hit(s.enemyHolder.transform.GetChild(0).GetComponent<BaseChar>(), 1000);
		Engine.Frame();
		// The score is shown as three digits over the target, "010 / 20" after one kill.
		Assert.Equal("010 / 20", s.ScoreScreen.shownText);
		Assert.Equal(4, s.enemyCount);
		// The best is not saved while the score is below the target. At 20 it is saved both in
		// D1points[0] and at the head of "1points".
		Assert.Equal(0, SaveManager.instance.D1points[0]);
		Hit(s.enemyHolder.transform.GetChild(0).GetComponent<BaseChar>(), 1000);
		Engine.Frame();
		Assert.Equal("020 / 20", s.ScoreScreen.shownText);
		Assert.Equal(20, SaveManager.instance.D1points[0]);
		Assert.StartsWith("20,", PlayerPrefs.GetString("1points", ""));
		Assert.Equal(3, s.enemyCount);
		// After the second kill, the count stays at 3 for 2.9 s and is back to 4 by 3.1 s.
		Engine.Run(2.9f);
		Assert.Equal(3, s.enemyCount);
		Engine.Run(0.2f);
		Assert.Equal(4, s.enemyCount);

		// hitCooldown 0 lets the blow land at once; having reached the target before the pig falls
		// counts as a win.
		pig.hitCooldown = 0;
		Hit(pig, 1000);
		Engine.Run(0.3f);
		Assert.True(l.gm.win);
		Assert.False(l.gm.lost);
	}

	[Fact]
	public void SurvivalShowsASavedBestAboveTheTargetAndSavesOnlyPastIt()
	{
		l.boneRanger.points = 10;
		VarSurvival s = l.AddSurvival(10, new Vector3(600, 0, 600));
		// A saved best of 50, above the target of 10, replaces the target on screen as "000 / 50",
		// and a score of 10 stays below it, so 50 is kept.
		SaveManager.instance.D1points[0] = 50;
		Engine.Run(3.1f);
		Assert.Equal("000 / 50", s.ScoreScreen.shownText);
		Hit(s.enemyHolder.GetComponentInChildren<BaseChar>(), 1000);
		Engine.Frame();
		Assert.Equal("010 / 50", s.ScoreScreen.shownText);
		Assert.Equal(50, SaveManager.instance.D1points[0]);
	}

	[Fact]
	public void SurvivalFallingShortOfTheTargetLoses()
	{
		// With 0 of 20 scored when the pig falls, the level is lost.
		l.AddSurvival(20, new Vector3(600, 0, 600));
		Engine.Frame();
		Hit(pig, 1000);
		Engine.Run(0.3f);
		Assert.True(l.gm.lost);
		Assert.False(l.gm.win);
	}

	[Fact]
	public void TimeLimitCountsDownEachSecondAndASecondAfterZeroLoses()
	{
		l.AddWave(l.boneBomb, new Vector3(800, 0, 800));
		// 61 seconds are shown as "1:01": minutes, then two-digit seconds.
		VarTimeLimit limit = l.AddTimeLimit(61);
		Engine.Frame();
		Assert.Equal("1:01", limit.counter.shownText);
		Engine.Run(1f);
		Assert.Equal("1:00", limit.counter.shownText);
		Engine.Run(1f);
		Assert.Equal("0:59", limit.counter.shownText);
		// After 61 s the counter reads "0:00" without defeat. The loss comes one second later, and
		// the panel one second after that.
		Engine.Run(59f);
		Assert.Equal("0:00", limit.counter.shownText);
		Assert.False(l.gm.lost);
		Engine.Run(1f);
		Assert.True(l.gm.lost);
		Engine.Run(1f);
		Assert.True(l.gm.defeatPanel.activeSelf);
	}

	[Fact]
	public void WavesComeInOrderAndClearingTheLastWins()
	{
		// Two bombs form wave 0 and one ranger forms wave 1; the ranger stays inactive until both
		// bombs are down.
		List<BB_Controller> one = l.AddWave(l.boneBomb, new Vector3(600, 0, 600), new Vector3(-600, 0, 600));
		List<BR_Controller> two = l.AddWave(l.boneRanger, new Vector3(600, 0, -600));
		Engine.Run(0.5f);
		Assert.True(one[0].gameObject.activeInHierarchy);
		Assert.False(two[0].gameObject.activeInHierarchy);
		Hit(one[0], 1000);
		Engine.Run(0.5f);
		Assert.False(two[0].gameObject.activeInHierarchy);
		Hit(one[1], 1000);
		Engine.Run(0.5f);
		Assert.True(two[0].gameObject.activeInHierarchy);
		Assert.Equal(1, l.waves.curWave);
		Assert.False(l.gm.win);
		Hit(two[0], 1000);
		Engine.Run(0.5f);
		Assert.True(l.gm.win);
		Engine.Run(1f);
		Assert.True(l.gm.victoryPanel.activeSelf);
	}

	[Fact]
	public void EvilArenaHitsDealNoDamageAndLeaveNoHitCooldown()
	{
		BB_Controller bomb = l.AddWave(l.boneBomb, new Vector3(90, 0, 0))[0];
		// VarEvilArena is added to the waves object after the bomb exists and before the first
		// frame.
		l.waves.gameObject.AddComponent<VarEvilArena>();
		pig.criticalChanceMelee = 0;
		Engine.Frame();
		// A real melee tap at 90 units leaves the bomb at 400 with its hitCooldown no later than
		// now. A direct Hit afterwards also deals nothing, while freezing still works.
		l.Tap(l.attack);
		Engine.Run(0.3f);
		Assert.Equal(400f, bomb.health);
		Assert.True(bomb.hitCooldown <= Time.time);
		Hit(bomb, 100);
		Assert.Equal(400f, bomb.health);
		bomb.S_iced = true;
		bomb.freezeValue = 1000;
		Engine.Run(1f);
		Assert.True(bomb.frozen);
		Assert.Equal(400f, bomb.health);
	}

	[Fact]
	public void TutorialMinionsTakeNoHitsUntilReleasedThePigCannotTransformABoxLeftAloneClosesItselfAndFallingLoses()
	{
		// Two waves. The second minion is not yet released, so a 1000 Hit leaves its health at
		// 100.
		VarTutorial t = l.AddTutorial(new[] { new Vector3(-600, 0, 600) }, new[] { new Vector3(600, 0, 600) });
		MB_Controller later = t.waveList[1].GetComponentInChildren<MB_Controller>();
		Engine.Frame();
		Assert.True(l.transformButton.empty);
		Hit(later, 1000);
		Assert.Equal(100f, later.health);
		// In this mode the transform button is empty, and tapping it with 100 willpower leaves the
		// pig normal with 0 willpower.
		pig.willpower = 100;
		l.Tap(l.transformButton);
		Engine.Frame();
		Assert.Equal("S_PigN_Idle", State(pig));
		Assert.Equal(0f, pig.willpower);

		// Left untouched, the first box keeps time stopped through 4.9 s, resumes it by 5.1 s and
		// hides itself.
		Assert.True(RunUntil(() => Time.timeScale == 0f, 4f));
		Engine.Run(4.9f);
		Assert.Equal(0f, Time.timeScale);
		Engine.Run(0.2f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(t.tutorialNormal[0].gameObject.activeSelf);
		Hit(pig, 1000);
		Engine.Run(0.3f);
		Assert.True(l.gm.lost);
	}

	[Fact]
	public void ClearingTheWavesInTimeStopsTheCountdownWithoutDefeat()
	{
		// A 3-second limit with the bomb killed after 1.1 s. After the win, the counter text stays
		// as it was for 4 s and no loss follows.
		BB_Controller bomb = l.AddWave(l.boneBomb, new Vector3(800, 0, 800))[0];
		VarTimeLimit limit = l.AddTimeLimit(3);
		Engine.Run(1.1f);
		Hit(bomb, 1000);
		Engine.Run(1f);
		Assert.True(l.gm.win);
		string shown = limit.counter.shownText;
		Engine.Run(4f);
		Assert.Equal(shown, limit.counter.shownText);
		Assert.False(l.gm.lost);
	}

	[Fact]
	public void AWaveWaitsForAnEnemysSpareLivesAndTheLevelIsLostWhenThePigFalls()
	{
		BB_Controller bomb = l.AddWave(l.boneBomb, new Vector3(600, 0, 600))[0];
		// Two lives and a prefab let the bomb come back once. The copy in wave 0 has 1 life and
		// must also die before the ranger's wave starts.
		bomb.lifes = 2;
		bomb.prefab = l.boneBomb;
		BR_Controller ranger = l.AddWave(l.boneRanger, new Vector3(-600, 0, -600))[0];
		Engine.Run(0.5f);
		Hit(bomb, 1000);
		Engine.Run(0.5f);
		Assert.False(ranger.gameObject.activeInHierarchy);
		BB_Controller again = l.waves.waveList[0].GetComponentInChildren<BB_Controller>();
		Assert.Equal(1, again.lifes);
		Hit(again, 1000);
		Engine.Run(0.5f);
		Assert.True(ranger.gameObject.activeInHierarchy);
		Hit(pig, 1000);
		Engine.Run(0.3f);
		Assert.True(l.gm.lost);
		Assert.False(l.gm.win);
	}
}
