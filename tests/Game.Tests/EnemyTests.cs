/*
 * Exercises the enemies of a fight level: bone bomb, bone ranger, statue, scientist and a hitbox
 * with no owner. Each test spawns them near the pig, runs game time and checks the states their
 * machines pass through, the health left on both sides and the sprites or clips shown.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EnemyTests : FightTest
{
	// States entered, in order, while the frames run until done holds.
	List<string> Watch(BaseChar c, System.Func<bool> done, float seconds)
	{
		List<string> seen = new List<string>();
		RunUntil(() =>
		{
			// The Unity bool test on c skips frames after the character is destroyed. A state is
			// added only when it differs from the last, so a state held for many frames is listed
			// once.
			if (c && c.fsm != null && (seen.Count == 0 || seen[seen.Count - 1] != State(c)))
				seen.Add(State(c));
			return done();
		}, seconds);
		return seen;
	}

	[Fact]
	public void BoneBombWalksTheCellsToThePigJumpsInStrikesAndHopsBack()
	{
		BB_Controller bomb = l.Spawn(l.boneBomb, new Vector3(600, 0, 0));
		List<string> seen = Watch(bomb, () => pig.health < 1000f, 10f);
		// Only the first five and last two states are fixed; the walk between them may take any
		// number of idle and move steps. One strike costs the pig 60.
		Assert.Equal(new[] { "S_BB_Idle", "S_BB_MoveToCell", "S_BB_Idle", "S_BB_Jump", "S_BB_MeleeAttack" }, seen.GetRange(0, 5));
		Assert.Equal(new[] { "S_BB_Jump", "S_BB_MeleeAttack" }, seen.GetRange(seen.Count - 2, 2));
		Assert.Equal(1000f - 60f, pig.health);
		float near = Vector3.Distance(bomb.transform.position, pig.transform.position);
		Assert.True(near < 100f);
		// A second watch from the strike checks that the hop back ends in idle at least 50 units
		// farther from the pig.
		Assert.Equal(new[] { "S_BB_MeleeAttack", "S_BB_JumpBack", "S_BB_Idle" }, Watch(bomb, () => State(bomb) == "S_BB_Idle", 2f));
		Assert.True(Vector3.Distance(bomb.transform.position, pig.transform.position) > near + 50f);
	}

	[Fact]
	public void BoneBombUnderItsThresholdCountsDownThenItsBlastHurtsAllInRange()
	{
		BB_Controller bomb = l.Spawn(l.boneBomb, new Vector3(90, 0, 0));
		BB_Controller other = l.Spawn(l.boneBomb, new Vector3(-100, 0, 0));
		// The other bomb is left without a target so the blast can be seen to reach it.
		other.targetObj = null;
		pig.meleeDMG = 320;
		pig.criticalChanceMelee = 0;
		Engine.Frame();
		l.Tap(l.attack);
		Engine.Run(0.3f);
		// 400 - 320 leaves 80, which arms selfdestruct. The countdown harms no one by 2.1 s, then
		// by 2.4 s a 150 blast has hit the pig and the other bomb and the bomber is gone.
		Assert.Equal(80f, bomb.health);
		Assert.True(bomb.selfdestruct);
		Engine.Run(1.8f);
		Assert.Equal(1000f, pig.health);
		Assert.Equal(400f, other.health);
		Engine.Run(0.3f);
		Assert.Equal(1000f - 150f, pig.health);
		Assert.Equal(400f - 150f, other.health);
		Assert.True(bomb == null);
	}

	[Fact]
	public void BoneBombLeftWithoutATargetPlaysItsIdleFlourishWithItsSoundSoonAfter()
	{
		BB_Controller bomb = l.Spawn(l.boneBomb, new Vector3(600, 0, 0));
		bomb.targetObj = null;
		bomb.somcarSFX = ArenaLevel.Sound("somcar", 2f);
		Assert.True(RunUntil(() => bomb.fsm != null && State(bomb) == "S_BB_Idle2", 8f));
		Engine.Run(0.5f);
		Assert.Same(bomb.somcarSFX, bomb.audioSRC.clip);
		// A clip time past 0.1 s, half a second after Idle2, shows the sound started soon after
		// the state did.
		Assert.True(bomb.audioSRC.time > 0.1f);
	}

	[Fact]
	public void BoneRangerInThrowingRangeHitsThePigWithABoneAndTheHitClearsItsMisses()
	{
		BR_Controller ranger = l.Spawn(l.boneRanger, new Vector3(400, 0, 0));
		// Presetting 3 misses lets the test show that one hit resets them to 0.
		ranger.throwmisses = 3;
		List<string> seen = Watch(ranger, () => pig.health < 1000f, 5f);
		Assert.Equal(new[] { "S_BR_Idle", "S_BR_Throw" }, seen.GetRange(0, 2));
		Assert.Equal(1000f - 40f, pig.health);
		Assert.Equal(0, ranger.throwmisses);
	}

	[Fact]
	public void BoneRangerTurnsToMeleeAfterFourMissedBones()
	{
		BR_Controller ranger = l.Spawn(l.boneRanger, new Vector3(400, 0, 0));
		GameObject post = new GameObject("Post");
		// The post stands between the ranger at x = 400 and the pig, so the bones miss.
		post.transform.position = new Vector3(200, 50, -14);
		post.AddComponent<BoxCollider>().size = new Vector3(10, 100, 10);
		Assert.True(RunUntil(() => ranger.throwmisses == 3, 15f));
		Assert.False(ranger.melee);
		Assert.True(RunUntil(() => ranger.melee, 5f));
		// The fourth miss turns melee on. The count stays at 4 through the approach and only
		// returns to 0 with the melee hit.
		Assert.Equal(4, ranger.throwmisses);
		Assert.Equal(1000f, pig.health);
		Assert.True(RunUntil(() => State(ranger) == "S_BR_Melee", 5f));
		Assert.True(Vector3.Distance(ranger.transform.position, pig.transform.position) < 130f);
		Assert.Equal(4, ranger.throwmisses);
		Assert.True(RunUntil(() => pig.health < 1000f, 5f));
		Assert.False(ranger.melee);
		Assert.Equal(0, ranger.throwmisses);
	}

	[Fact]
	public void BoneRangerUnderItsFleeShareHidesAndRunsAway()
	{
		BR_Controller ranger = l.Spawn(l.boneRanger, new Vector3(200, 0, 0));
		Engine.Run(3.2f);
		// A 250 hit after 3.2 s sends the ranger under its flee share. From the next frame it
		// hides, flees past x = 200 away from the pig and fades below half alpha.
		Hit(ranger, 250);
		Engine.Frame();
		Assert.True(ranger.hide);
		Assert.Equal("S_BR_FleeToCell", State(ranger));
		Engine.Run(2f);
		Assert.Equal("S_BR_FleeToCell", State(ranger));
		Assert.True(ranger.transform.position.x > 200f);
		Assert.True(ranger.aniSprite.Sprite.color.a < 0.5f);
	}

	[Fact]
	public void StatueShowsBrokenOnceUnderHalfThenShatteredAtZero()
	{
		Statue_Controller statue = l.AddStatue(new Vector3(150, 0, 0), 350);
		pig.criticalChanceMelee = 0;
		Engine.Frame();
		List<string> clips = new List<string>();
		for (int i = 0; i < 4; i++)
		{
			l.Tap(l.attack);
			Engine.Run(0.6f);
			clips.Add(statue.health + " " + (statue.aniSprite.CurrentClip == null ? "" : statue.aniSprite.CurrentClip.name));
		}
		// Each attack takes 100 off 350. At 250 the statue is still above half (175), so no clip;
		// 150 and 50 show broken, and 0 shows shattered.
		Assert.Equal(new[] { "250 ", "150 Statue - broken", "50 Statue - broken", "0 Estatua Sucatas - Shattered" }, clips);
	}

	[Fact]
	public void ScientistKicksThePigOutAndHurtsItOncePerHazardCooldown()
	{
		CientistaKick kick = l.AddScientist(new Vector3(100, 0, 0), 100);
		Engine.Run(0.5f);
		// The first kick lands within 0.5 s. There is no second damage at 0.9 s but there is by
		// 1.1 s, then none for 2 s, by which time the sprite has left the kick pose.
		Assert.Equal(1000f - 50f, pig.health);
		Assert.True(pig.transform.position.x < -10f);
		Assert.Equal("Cientista Kick", kick.thisSprt.Collection.spriteNames[kick.thisSprt.spriteId]);
		Engine.Run(0.4f);
		Assert.Equal(1000f - 50f, pig.health);
		Engine.Run(0.2f);
		Assert.Equal(1000f - 100f, pig.health);
		Engine.Run(2f);
		Assert.Equal(1000f - 100f, pig.health);
		Assert.NotEqual("Cientista Kick", kick.thisSprt.Collection.spriteNames[kick.thisSprt.spriteId]);
	}

	[Fact]
	public void AHitboxWithoutAnOwnerHurtsThePigOnceAndGoesOut()
	{
		Engine.Frame();
		GameObject hitbox = new GameObject("Hazard");
		hitbox.transform.position = pig.transform.position;
		SphereCollider reach = hitbox.AddComponent<SphereCollider>();
		reach.isTrigger = true;
		reach.radius = 40f;
		hitbox.AddComponent<EnemyDeal>().dmgDeal = 30;
		// One frame is enough for the 30 damage to land and for the hitbox to switch itself off.
		Engine.Frame();
		Assert.Equal(1000f - 30f, pig.health);
		Assert.False(hitbox.activeSelf);
	}

	[Fact]
	public void AStaggeringCriticalBlowDoublesItsDamageAndABlowInsideTheHitCooldownIsIgnored()
	{
		BB_Controller bomb = l.Spawn(l.boneBomb, new Vector3(90, 0, 0));
		pig.meleeStagger = 100;
		pig.criticalChanceMelee = 100;
		Engine.Frame();
		l.Tap(l.attack);
		Engine.Run(0.2f);
		// A 100 percent critical chance doubles the blow to 200. A 50 hit at once is ignored,
		// while one 0.35 s later lands.
		Assert.Equal(400f - 200f, bomb.health);
		Assert.Equal("S_BB_ReactHit", State(bomb));
		Assert.NotNull(GameObject.Find("CriticalHit(Clone)"));
		Hit(bomb, 50);
		Assert.Equal(200f, bomb.health);
		Engine.Run(0.35f);
		Hit(bomb, 50);
		Assert.Equal(150f, bomb.health);
	}

	[Fact]
	public void FreezingABombDefusesItsCountdownAndTheIceHoldsItAtOneHealth()
	{
		BB_Controller bomb = l.Spawn(l.boneBomb, new Vector3(300, 0, 0));
		bomb.freezeValue = 1000;
		bomb.freezeDmg = 0.05f;
		Engine.Frame();
		// 320 leaves 80 and arms selfdestruct. S_iced freezes the bomb within 0.3 s and clears the
		// countdown, and 3 s of ice leave it alive at 1 health.
		Hit(bomb, 320);
		Assert.True(bomb.selfdestruct);
		bomb.S_iced = true;
		Engine.Run(0.3f);
		Assert.True(bomb.frozen);
		Assert.False(bomb.selfdestruct);
		Engine.Run(3f);
		Assert.Equal(1f, bomb.health);
		Assert.True(bomb);
	}
}
