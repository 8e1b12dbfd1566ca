/*
 * Put the pig through its controls and states in the fight that FightTest builds: stick steering
 * and eight-way snapping, melee, guarding and dodging, the special helper, transforming with its
 * willpower cost and drain, freezing, hit reactions, enemies with spare lives and the older tap
 * buttons. FightTest creates ArenaLevel.Fight() for each test and keeps its pig; its helpers read
 * the state machine's state name, run frames until a condition holds, and deal direct blows. Tests
 * act through ArenaLevel's input helpers such as Steer, Press, Release and Tap, then advance time
 * and compare state names, health, willpower and sprite colours against fixed numbers.
 */
using System;
using UnityEngine;
using Xunit;

// A level's fight, built as ArenaLevel.Fight() holds it; the modes add their parts before the first frame.
public abstract class FightTest : EngineTest
{
	protected readonly ArenaLevel l;
	protected readonly Pig_Controller pig;

	protected FightTest()
	{
		l = ArenaLevel.Fight();
		pig = l.pig;
	}

	/// <summary>
	/// The current state's name as the state machine reports it, such as "S_PigN_Idle".
	/// </summary>
	protected static string State(BaseChar c) { return c.fsm.currStateStr(); }

	// Frames until done holds (true) or the seconds run out (false).
	protected static bool RunUntil(Func<bool> done, float seconds = 10f)
	{
		// done is checked before each frame and once more at the end, so a condition that is
		// already true costs no frame. With seconds at 0, no frame runs and only the final check
		// decides.
		for (float t = 0; t < seconds; t += Engine.frameTime)
		{
			if (done())
				return true;
			Engine.Frame();
		}
		return done();
	}

	// A blow as an enemy's hitbox or the pig's deals it, with no push nor stagger.
	protected void Hit(BaseChar c, int damage) { c.ReactAttack(Vector3.right, 0, damage, 0, 0, pig.gameObject); }
}

public class PigTests : FightTest
{
	[Fact]
	public void StickUpAndRightRunsThePigDiagonallyAndReleaseIdlesIt()
	{
		Engine.Frame();
		// Up and right on the stick is +x and +z, so the pig runs along the diagonal where x
		// equals z.
		l.Steer(new Vector3(1, 0, 1));
		Engine.Run(0.5f);
		Assert.True(l.gm.playerMove);
		// The move direction is the normalized stick vector, to three decimals.
		Assert.Equal(0f, Vector3.Distance(new Vector3(1, 0, 1).normalized, l.gm.playerMoveDirection), 3);
		Assert.Equal("S_PigN_Move", State(pig));
		Vector3 p = pig.transform.position;
		Assert.True(p.x > 50f);
		Assert.Equal(p.x, p.z, 1);

		l.ReleaseStick();
		Engine.Run(0.1f);
		Assert.False(l.gm.playerMove);
		Assert.Equal("S_PigN_Idle", State(pig));
	}

	[Fact]
	public void MeleeNextToABoneBombLandsOnTheEventFrameForMeleeDamageTimesTheMultiplier()
	{
		BB_Controller bomb = l.Spawn(l.boneBomb, new Vector3(90, 0, 0));
		pig.criticalChanceMelee = 0;
		// With criticals off and a multiplier of 1.5, the blow takes 150 of the bomb's 400 health.
		// It lands between 0.1 s and 0.3 s after the press, on the clip's event frame.
		l.gm.damageMultiplier = 1.5f;
		Engine.Frame();
		l.Press(l.attack);
		Engine.Run(0.1f);
		Assert.Equal("S_PigN_Melee", State(pig));
		Assert.Equal("melee_R", pig.aniSprite.CurrentClip.name);
		Assert.Equal(400f, bomb.health);
		Engine.Run(0.2f);
		Assert.Equal(400f - 150f, bomb.health);
		// The health bar's x scale is 64 times the health fraction: 64 * 250 / 400 = 40.
		Assert.Equal(64f * 250 / 400, bomb.HB.bar.scale.x, 3);
		l.Release(l.attack);
		Engine.Run(0.5f);
		Assert.Equal("S_PigN_Idle", State(pig));
	}

	[Fact]
	public void GuardingCutsAHitByDefenseModifierAndMovingWhileGuardingDodgesOncePerCooldown()
	{
		BB_Controller bomb = l.Spawn(l.boneBomb, new Vector3(300, 0, 0));
		Engine.Frame();
		l.Press(l.defend);
		Engine.Run(0.1f);
		Assert.Equal("S_PigN_Defend", State(pig));
		// While guarding, a 100 blow costs 25 of 1000 health; after the guard is released, the
		// same blow costs its full 100.
		pig.ReactAttack(Vector3.left, 0, 100, 0, 0, bomb.gameObject);
		Assert.Equal(1000f - 25f, pig.health);

		// Moving left while guarding dodges and tints the dodge icon. Holding the stick does not
		// dodge again; after release and 1 s the icon is white and a new dodge works.
		l.Steer(Vector3.left);
		Engine.Run(0.1f);
		Assert.Equal("S_PigN_Dodge", State(pig));
		Assert.True(pig.transform.position.x < -20f);
		Assert.NotEqual(Color.white, l.defend.dodgesprt.color);
		Engine.Run(0.6f);
		Assert.Equal("S_PigN_Defend", State(pig));
		float x = pig.transform.position.x;
		Engine.Run(0.5f);
		Assert.Equal("S_PigN_Defend", State(pig));
		Assert.Equal(x, pig.transform.position.x, 1);
		l.ReleaseStick();
		Engine.Run(1f);
		Assert.Equal(Color.white, l.defend.dodgesprt.color);
		l.Steer(Vector3.left);
		Engine.Run(0.1f);
		Assert.Equal("S_PigN_Dodge", State(pig));

		l.Release(l.defend);
		l.ReleaseStick();
		Engine.Run(1f);
		pig.ReactAttack(Vector3.left, 0, 100, 0, 0, bomb.gameObject);
		Assert.Equal(975f - 100f, pig.health);
	}

	[Fact]
	public void NormalSpecialCallsSucatasWhoStallsTheEnemiesWithTheButtonDarkUntilItsCooldownEnds()
	{
		BR_Controller ranger = l.Spawn(l.boneRanger, new Vector3(800, 0, 0));
		Engine.Frame();
		// Waits until the ranger has aggro, so the stall shows as it stops moving.
		Assert.True(RunUntil(() => ranger.aggroRange > 0));
		l.Tap(l.special);
		Engine.Frame();
		GameObject helper = GameObject.Find("Sucatas(Clone)");
		Assert.NotNull(helper);
		// Sucatas appears at the pig's position plus sucatasOffset, and the special button turns
		// black.
		Assert.Equal(pig.transform.position + l.gm.sucatasOffset, helper.transform.position);
		Assert.Equal(Color.black, l.special.thissprt.Sprite.color);
		Engine.Run(0.5f);
		float x = ranger.transform.position.x;
		// The ranger stays put in S_BR_Idle for 4.4 s more, Sucatas is gone about 0.1 s later, and
		// within a second the ranger moves again. A tap before the button is white again calls no
		// helper.
		Engine.Run(4.4f);
		Assert.Equal(x, ranger.transform.position.x, 0);
		Assert.Equal("S_BR_Idle", State(ranger));
		Engine.Run(0.1f);
		Assert.Null(GameObject.Find("Sucatas(Clone)"));
		Engine.Run(1f);
		Assert.True(ranger.transform.position.x < x - 50f);
		l.Tap(l.special);
		Assert.Null(GameObject.Find("Sucatas(Clone)"));
		Engine.Run(5f);
		Assert.Equal(Color.white, l.special.thissprt.Sprite.color);
		l.Tap(l.special);
		Assert.NotNull(GameObject.Find("Sucatas(Clone)"));
	}

	[Fact]
	public void TransformedShockwaveHurtsAndPushesEnemiesInRangeForItsWillpowerCost()
	{
		BB_Controller near = l.Spawn(l.boneBomb, new Vector3(150, 0, 0));
		BB_Controller far = l.Spawn(l.boneBomb, new Vector3(-400, 0, 0));
		// Criticals are off, so the shockwave deals a plain 150; 300 willpower covers the 75
		// transform cost and the 40 the shockwave costs.
		pig.criticalChanceP1Aoe = 0;
		pig.willpower = 300;
		Engine.Frame();
		l.Tap(l.transformButton);
		Assert.True(RunUntil(() => State(pig) == "S_PigS1_Idle"));
		l.Press(l.special);
		float before = 0;
		// before holds the willpower from the last frame the near bomb was untouched, so the
		// difference is measured across the frame on which the blow lands.
		Assert.True(RunUntil(() => { if (near.health == 400f) before = pig.willpower; return near.health < 400f; }, 1f));
		Assert.Equal("S_PigS1_Aoe", State(pig));
		Assert.Equal(40f, before - pig.willpower);
		Assert.Equal(400f - 150f, near.health);
		Assert.Equal(400f, far.health);
		Engine.Run(0.3f);
		Assert.True(near.transform.position.x > 160f);
		// The far bomb, 400 units away, is neither hurt nor moved.
		Assert.Equal(new Vector3(-400, 0, 0), far.transform.position);
	}

	[Fact]
	public void TransformingPays75ThenDrainsEachStepAndTurnsBackAtZero()
	{
		// With a limit of 100, transforming leaves 25 and 0.2 s later 15, a drain of 10 per 0.2 s,
		// so the pig turns back within 0.5 s.
		pig.willpowerLimit = 100;
		pig.willpower = 100;
		Engine.Frame();
		l.Tap(l.transformButton);
		Assert.Equal("S_PigN_Trans", State(pig));
		Assert.True(RunUntil(() => pig.transformed));
		Assert.Equal("S_PigS1_Idle", State(pig));
		Assert.Equal(25f, pig.willpower);
		// Transforming swaps the sprite's collection to specialPig, and turning back restores
		// basePig.
		Assert.Same(pig.specialPig, pig.GetComponent<tk2dSprite>().Collection);
		Engine.Run(0.2f);
		Assert.Equal(15f, pig.willpower);
		Assert.True(RunUntil(() => State(pig) == "S_PigN_Detrans", 0.5f));
		Assert.False(pig.transformed);
		Assert.Same(pig.basePig, pig.GetComponent<tk2dSprite>().Collection);
		Assert.True(RunUntil(() => State(pig) == "S_PigN_Idle", 1f));

		// The turn back's finished clip does not cut the second idle short.
		Assert.True(RunUntil(() => State(pig) == "S_PigN_Idle2", 10f));
		// RunUntil returning false over 4 s means the second idle held for that long.
		Assert.False(RunUntil(() => State(pig) != "S_PigN_Idle2", 4f));
	}

	[Fact]
	public void TransformingWithLessThan75WillpowerPlaysTheClipButStaysNormal()
	{
		// 20 willpower is below the 75 cost, so the pig plays the transform clip but stays normal,
		// and its willpower passes 60 meanwhile.
		pig.willpower = 20;
		Engine.Frame();
		l.Tap(l.transformButton);
		Assert.Equal("S_PigN_Trans", State(pig));
		Assert.True(RunUntil(() => State(pig) != "S_PigN_Trans"));
		Assert.Equal("S_PigN_Idle", State(pig));
		Assert.False(pig.transformed);
		Assert.True(pig.willpower > 60f);
	}

	[Fact]
	public void ATooWeakTransformIsNotFinishedLaterWhenTheSecondIdleClipEnds()
	{
		pig.willpower = 20;
		Engine.Frame();
		l.Tap(l.transformButton);
		// Allows up to 12 s for the second idle; 3 more seconds must neither transform the pig nor
		// change the music volume from 1.
		Assert.True(RunUntil(() => State(pig) == "S_PigN_Idle2", 12f));
		Engine.Run(3f);
		Assert.StartsWith("S_PigN_", State(pig));
		Assert.False(pig.transformed);
		Assert.Equal(1f, l.music.MscSRC.volume);
	}

	[Fact]
	public void IceBuildsToFrozenMeleeChipsItAndAtZeroThePigThaws()
	{
		// With ice on, the pig is not frozen at 1.9 s but is at 2.0 s. Frozen, it hides its
		// sprite, shows the ice sprite and loses 0.5 * 50 = 25 health in the next second.
		pig.S_iced = true;
		Engine.Run(1.9f);
		Assert.False(pig.frozen);
		Engine.Run(0.1f);
		Assert.True(pig.frozen);
		Assert.False(pig.renderer.enabled);
		Assert.True(pig.iceSprite.renderer.enabled);
		Engine.Run(1f);
		Assert.Equal(1000f - 0.5f * 50, pig.health, 1);

		l.Press(l.attack);
		Assert.True(RunUntil(() => State(pig) == "S_PigN_Melee", 0.1f));
		// One melee swing while frozen chips 2500 off the 10000 of frozenPercent.
		Assert.Equal(10000 - 2500, pig.frozenPercent);
		l.Release(l.attack);
		pig.S_iced = false;
		// Once thawed, frozenPercent is 0, the pig's sprite shows again and an ice shards copy
		// exists.
		Assert.True(RunUntil(() => !pig.frozen, 2f));
		Assert.Equal(0, pig.frozenPercent);
		Assert.True(pig.renderer.enabled);
		Assert.False(pig.iceSprite.renderer.enabled);
		Assert.NotNull(GameObject.Find("IceShards(Clone)"));
	}

	[Fact]
	public void AnEnemyWithTwoLivesLeavesACorpseAndComesBackAtItsStartWithOne()
	{
		// lifes is set on the prefab before spawning and prefab on the bomb after, so the comeback
		// copy is made from the two-life prefab and carries one life.
		l.boneBomb.lifes = 2;
		BB_Controller bomb = l.Spawn(l.boneBomb, new Vector3(90, 0, 0));
		bomb.prefab = l.boneBomb;
		pig.meleeDMG = 500;
		Engine.Frame();
		// The bomb is moved to 80 after spawning; the copy returns at 90, its spawn point, not
		// where it died.
		bomb.transform.position = new Vector3(80, 0, 0);
		l.Tap(l.attack);
		Engine.Run(0.3f);
		// Unity's overloaded == reports a destroyed component as null.
		Assert.True(bomb == null);
		Assert.Equal(1, l.gm.corpos.transform.childCount);
		BB_Controller again = GameObject.Find("BoneBomb(Clone)").GetComponent<BB_Controller>();
		Assert.Equal(1, again.lifes);
		Assert.Equal(400f, again.health);
		Assert.Equal(new Vector3(90, 0, 0), again.transform.position);
		Assert.Same(pig.pigcol, again.targetObj);
	}

	[Fact]
	public void StickSnapsEachPushToTheNearestOfEightDirectionsShowingItsKnobOnlyWhileTouched()
	{
		Engine.Frame();
		GameObject knob = l.joystick.transform.GetChild(0).gameObject;
		// Each angle snaps to the nearest multiple of 45 degrees: 10 to 0, 40 to 45, 200 to 180,
		// and 350 back to 0.
		float[] angles = { 10, 40, 80, 130, 175, 200, 235, 265, 310, 350 };
		Vector2[] snapped = { new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1), new Vector2(-1, 1), new Vector2(-1, 0),
			new Vector2(-1, 0), new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1), new Vector2(1, 0) };
		for (int i = 0; i < angles.Length; i++)
		{
			float a = angles[i] * Mathf.Deg2Rad;
			// Angles are measured from +x toward +z, which is up on the stick.
			l.Steer(new Vector3(MathF.Cos(a), 0, MathF.Sin(a)));
			Engine.Run(0.04f);
			Vector3 want = new Vector3(snapped[i].x, 0, snapped[i].y).normalized;
			Assert.True(Vector3.Distance(want, l.gm.playerMoveDirection) < 1e-3f, angles[i] + "° gave " + l.gm.playerMoveDirection);
			Assert.True(knob.activeSelf);
			// For a push with a sideways part, the sign of the sprite's x scale follows it, so the
			// pig faces the way it moves.
			if (snapped[i].x != 0)
				Assert.Equal(snapped[i].x, MathF.Sign(pig.aniSprite.Sprite.scale.x));
		}
		l.ReleaseStick();
		Engine.Frame();
		Assert.False(knob.activeSelf);
		Assert.False(l.gm.playerMove);
	}

	[Fact]
	public void HoldingAttackSwingsOnce()
	{
		Engine.Frame();
		// Attack is held for 2 s. swings counts each entry into the melee state, and only one
		// entry is expected before the pig is idle again.
		l.Press(l.attack);
		int swings = 0;
		string last = "";
		RunUntil(() =>
		{
			if (State(pig) == "S_PigN_Melee" && last != "S_PigN_Melee")
				swings++;
			last = State(pig);
			return false;
		}, 2f);
		Assert.Equal(1, swings);
		Assert.Equal("S_PigN_Idle", State(pig));
	}

	[Fact]
	public void HitsInsideTheHitCooldownAreIgnoredAndAFullStaggerThrowsThePigIntoItsReaction()
	{
		Engine.Frame();
		// A second blow 0.4 s after the first falls within the hit cooldown and is ignored,
		// leaving 950. One 0.6 s after the first lands, leaving 900, and with 100 as its fourth
		// argument it throws the pig into ReactHit and pushes it left.
		pig.ReactAttack(Vector3.left, 10, 50, 0, 0, pig.gameObject);
		Engine.Run(0.4f);
		pig.ReactAttack(Vector3.left, 10, 50, 100, 0, pig.gameObject);
		Assert.Equal(950f, pig.health);
		Engine.Run(0.2f);
		pig.ReactAttack(Vector3.left, 10, 50, 100, 0, pig.gameObject);
		Assert.Equal(900f, pig.health);
		Assert.Equal("S_PigN_ReactHit", State(pig));
		Engine.Run(0.1f);
		Assert.True(pig.transform.position.x < -5f);
		Engine.Run(0.4f);
		Assert.Equal("S_PigN_Idle", State(pig));

		// The reaction's finished clip does not cut the second idle short.
		Assert.True(RunUntil(() => State(pig) == "S_PigN_Idle2", 10f));
		Assert.False(RunUntil(() => State(pig) != "S_PigN_Idle2", 4f));
	}

	[Fact]
	public void TransformedPigKeepsGuardingAfterAHitReactionWhenItsGuardClipEnds()
	{
		// The transformed guard clip is made to play once, so the test can check that the guard
		// holds after that clip ends, following a hit reaction.
		Array.Find(pig.specialPigAnim.clips, c => c.name == "def_R").wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
		pig.willpower = 400;
		Engine.Frame();
		l.Tap(l.transformButton);
		Assert.True(RunUntil(() => pig.transformed));
		pig.ReactAttack(Vector3.left, 10, 50, 100, 0, pig.gameObject);
		Assert.Equal("S_PigS1_ReactHit", State(pig));
		Assert.True(RunUntil(() => State(pig) == "S_PigS1_Idle", 1f));
		l.Press(l.defend);
		Assert.True(RunUntil(() => State(pig) == "S_PigS1_Defend", 0.1f));
		Assert.False(RunUntil(() => State(pig) != "S_PigS1_Defend", 1f));
	}

	[Fact]
	public void AFrozenSwingAfterTheSecondIdlePlaysAtItsOwnSpeed()
	{
		Engine.Frame();
		Assert.True(RunUntil(() => State(pig) == "S_PigN_Idle2", 10f));
		// A key press and release returns the pig from the second idle to the first.
		Engine.Key(true);
		Engine.Frame();
		Engine.Key(false);
		Assert.Equal("S_PigN_Idle", State(pig));
		pig.S_iced = true;
		Assert.True(RunUntil(() => pig.frozen, 3f));
		Engine.Run(1f);
		l.Press(l.attack);
		Assert.True(RunUntil(() => State(pig) == "S_PigN_Melee", 0.1f));
		l.Release(l.attack);
		// Even after freezing, the swing must be over within 0.7 s.
		Assert.True(RunUntil(() => State(pig) == "S_PigN_Idle", 0.7f));
	}

	[Fact]
	public void TransformedPigNeverFreezesAndItsGuardStopsOnlyBlowsFromTheSideItFaces()
	{
		pig.willpower = 400;
		// Ice is on from the start, yet after 2.5 s transformed the pig is not frozen.
		pig.S_iced = true;
		Engine.Frame();
		l.Tap(l.transformButton);
		Assert.True(RunUntil(() => pig.transformed));
		Engine.Run(2.5f);
		Assert.False(pig.frozen);
		l.Press(l.defend);
		Engine.Run(0.1f);
		Assert.Equal("S_PigS1_Defend", State(pig));
		// A blow given Vector3.left is blocked; one given Vector3.right 0.6 s later, past the hit
		// cooldown, costs 50.
		pig.ReactAttack(Vector3.left, 0, 50, 0, 0, pig.gameObject);
		Assert.Equal(1000f, pig.health);
		Engine.Run(0.6f);
		pig.ReactAttack(Vector3.right, 0, 50, 0, 0, pig.gameObject);
		Assert.Equal(950f, pig.health);
	}

	[Fact]
	public void TransformedPigFlashesRedOnAHitWhileThePreviousFlashStillFades()
	{
		pig.willpower = 400;
		Engine.Frame();
		l.Tap(l.transformButton);
		Assert.True(RunUntil(() => pig.transformed));
		Hit(pig, 10);
		// Two blows 0.6 s apart both land, leaving 980, and 0.1 s after the second the green
		// channel is below 0.5.
		Engine.Run(0.6f);
		Hit(pig, 10);
		Engine.Run(0.1f);
		Assert.Equal(980f, pig.health);
		Assert.True(pig.aniSprite.Sprite.color.g < 0.5f, "" + pig.aniSprite.Sprite.color);
	}

	[Fact]
	public void OldTapButtonsCountOnlyQuickTapsAndTheOldSpecialOnlyOnceItsCooldownIsOver()
	{
		// Holding the old transform button for 0.6 s and releasing it does not transform the pig;
		// a quick tap does.
		l.AddOldButtons();
		l.oldSpecial.cooldown = 5;
		pig.willpower = 400;
		Engine.Frame();
		l.Press(l.oldTransform);
		Engine.Run(0.6f);
		l.Release(l.oldTransform);
		Engine.Run(0.1f);
		Assert.False(l.gm.playerTransform);
		Assert.Equal("S_PigN_Idle", State(pig));
		l.Tap(l.oldTransform);
		Engine.Frame();
		Assert.Equal("S_PigN_Trans", State(pig));
		Assert.True(RunUntil(() => pig.transformed));
		Engine.Run(0.2f);
		// While the pig is transformed, the old transform button plays "b_trans_over", and a tap
		// on it turns the pig back.
		Assert.Equal("b_trans_over", l.oldTransform.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		l.Tap(l.oldTransform);
		Assert.True(RunUntil(() => State(pig) == "S_PigN_Detrans", 0.1f));

		Engine.Run(0.5f);
		l.Tap(l.oldSpecial);
		Assert.False(l.gm.playerSpecialATK);
		// Runs until Time.time reaches 5.1, just past the cooldown of 5 set above; the earlier tap
		// called no helper.
		Engine.Run(5.1f - Time.time);
		l.Tap(l.oldSpecial);
		Engine.Frame();
		Assert.NotNull(GameObject.Find("Sucatas(Clone)"));
	}
}
