// The start: builds a survival level and plays it for about a minute through the on-screen buttons, printing each second.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

static class Program
{
	static void Main()
	{
		// Invariant culture makes the printed numbers format the same on any machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		ArenaLevel level = ArenaLevel.Survival();
		GameManager gm = level.gm;
		Pig_Controller pig = level.pig;
		Component tapped = null;
		bool steering = false, defending = false, transformedOnce = false;
		// With nextGuard at 6, the first guard comes no sooner than six seconds in; nextPrint
		// steps by whole seconds for Report.
		float nextSwing = 0f, nextGuard = 6f, guardEnd = 0f, nextPrint = 1f;

		// A minute of play; then hands off until the pig falls, which ends a survival level.
		while (Time.time < 120f && !gm.lost && !gm.win)
		{
			BaseChar foe = Nearest(level, pig);
			Vector3 to = foe == null ? Vector3.zero : foe.transform.position - pig.transform.position;
			to.y = 0f;
			float dist = foe == null ? float.MaxValue : to.magnitude;

			// A tapped button is released on the following pass, so one Engine.Frame always lies
			// between its press and its release.
			if (tapped != null)
			{
				level.Release(tapped);
				tapped = null;
			}
			else if (!pig || Time.time > 60f)
			{
				// After a minute, or once the pig is gone, every held finger is lifted and the
				// loop only waits for the level to end.
				if (steering)
					level.ReleaseStick();
				if (defending)
					level.Release(level.defend);
				steering = defending = false;
			}
			else if (defending)
			{
				// A guard is held for 0.6 seconds; with nextGuard set 7 seconds on, guards start
				// at most once every 7 seconds.
				if (Time.time > guardEnd)
				{
					level.Release(level.defend);
					defending = false;
				}
			}
			else if (dist < 250f && Time.time > nextGuard)
			{
				level.Press(level.defend);
				defending = true;
				guardEnd = Time.time + 0.6f;
				nextGuard = Time.time + 7f;
			}
			else if (!transformedOnce && Time.time > 20f && pig.willpower >= 75f)
			{
				// The pig transforms only once, on the first pass after 20 seconds with willpower
				// at 75 or more.
				tapped = level.transformButton;
				level.Press(tapped);
				transformedOnce = true;
			}
			else if (dist < 120f)
			{
				// Within 120 units a held stick is let go first, and the swing waits for a later
				// pass: at distance 100 while steering, this pass only releases the stick.
				if (steering)
				{
					level.ReleaseStick();
					steering = false;
				}
				else if (Time.time > nextSwing)
				{
					// Swings come at least 0.3 seconds apart.
					tapped = pig.transformed && pig.willpower > pig.PS1wpCostAOE && Time.time > pig.PS1cooldownAOE ? (Component)level.special : level.attack;
					level.Press(tapped);
					nextSwing = Time.time + 0.3f;
				}
			}
			else if (foe != null)
			{
				level.Steer(to);
				steering = true;
			}
			else if (steering)
			{
				level.ReleaseStick();
				steering = false;
			}

			Engine.Frame();
			// The small tolerance lets a frame that lands just short of a whole second still print
			// it.
			if (Time.time + 1e-3f >= nextPrint)
			{
				Report(level);
				nextPrint += 1f;
			}
		}
		// Waiting past panelDelay lets the end panel, shown after that delay, appear before the
		// last report.
		Engine.Run(gm.panelDelay + 0.1f);
		Report(level);
		System.Console.WriteLine(gm.win ? "Victory" : gm.lost ? "Defeat" : "No end yet");
	}

	static List<BaseChar> Enemies(ArenaLevel level)
	{
		List<BaseChar> alive = new List<BaseChar>();
		// Only enemies under VarSurvival's enemyHolder count, and killed ones are skipped; with no
		// holder the list is empty.
		if (level.survival.enemyHolder != null)
			foreach (BaseChar e in level.survival.enemyHolder.GetComponentsInChildren<BaseChar>(false))
				if (!e.killed)
					alive.Add(e);
		return alive;
	}

	static BaseChar Nearest(ArenaLevel level, Pig_Controller pig)
	{
		BaseChar best = null;
		if (!pig)
			return null;
		foreach (BaseChar e in Enemies(level))
			if (best == null || Vector3.Distance(e.transform.position, pig.transform.position) < Vector3.Distance(best.transform.position, pig.transform.position))
				best = e;
		return best;
	}

	static void Report(ArenaLevel level)
	{
		Pig_Controller pig = level.pig;
		string line = string.Format("{0,4:F0}s pig {1,4:F0} hp {2,3:F0} wp {3,-16}", Time.time, pig.health, pig.willpower, pig ? pig.fsm.currStateStr() : "(fallen)");
		foreach (BaseChar e in Enemies(level))
			line += string.Format(" | {0} {1:F0} {2}", e.name.Replace("(Clone)", ""), e.health, e.fsm == null ? "(portal)" : e.fsm.currStateStr());
		System.Console.WriteLine(line + " | score " + level.survival.ScoreScreen.shownText);
	}
}
