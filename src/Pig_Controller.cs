/*
 * Controls the player pig in two forms, normal and transformed, each with its own states created
 * up front in extraStart and run by fsm. ReactAttack handles damage, blocking and stagger
 * differently for each form and for the current state's name. It tints the sprite red and then
 * tweens it back through GetHit. extraFixedUpdate drains willpower while transformed and forces a
 * detransform at zero; in normal form it refills willpower by one point per step. States read
 * player input through GameManager flags.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

[System.Serializable]
public class Pig_Controller : BaseChar
{
	#region Basic Stats
	public float defenseModifier;

	public float dodgeCooldown;
	public float dodgeCooldownTime;
	public float dodgeStrength;
	public AudioClip DodgeSFX;

	public AudioClip SomcarS1SFX;
	public AudioClip HitS1SFX;
	public AudioClip HitVoiceS1SFX;
	public int criticalChanceMelee;
	public int criticalChanceP1Aoe;
	public int criticalChanceP1Melee;
	#endregion	
	
	#region Skills
	//Sucata1
	public float SucatasCooldown;
	public float SucatasCooldownTime;
	
	public float PS1moveStrength;
	public int PS1meleeDmg;
	public int PS1meleeStagger;
	public float PS1meleeRange;
	public float PS1meleeCooldown;
	public float PS1meleeCooldownTime;
	public int PS1meleeWpCost;
	

	
	
	//Shockwave
	public int PS1dmgAOE;
	public int PS1AOEStagger;
	public float PS1rangeAOE;
	public float PS1rangeminAOE, PS1rangemaxAOE;
	public float PS1forceminAOE, PS1forcemaxAOE;
	public float PS1cooldownAOE;
	public float PS1cooldownAOETime;
	public int PS1wpCostAOE;
	#endregion
	
	#region Sounds
	public AudioClip hitVoiceSFX;
	public AudioClip shockwaveSFX;
	#endregion
	
	public bool transformed;
	public AudioClip idle2SFX;
	public tk2dSpriteCollectionData basePig;
	public tk2dSpriteAnimation basePigAnim;
	public tk2dSpriteCollectionData specialPig;
	public tk2dSpriteAnimation specialPigAnim;
	public CapsuleCollider pigcol;
	public float fpsmultiplier;
	public bool confused;
		
	#region Pig Normal States
	public S_PigN_Idle IdleState;
	public S_PigN_Idle2 IdleState2;
	public S_PigN_Move MoveState;
	public S_PigN_Defend DefendState;
	public S_PigN_Dodge DodgeState;
	public S_PigN_Melee MeleeState;
	public S_PigN_Trans TransState;
	public S_PigN_Detrans DetransState;
	public S_PigN_ReactHit ReactState;
	#endregion
	
	#region Pig Transformed States
	public S_PigS1_Aoe BugaAOEState;
	public S_PigS1_Atk BugaAtkState;
	public S_PigS1_Defend BugaDefendState;
	public S_PigS1_Idle BugaIdleState;
	public S_PigS1_Move BugaMoveState;
	public S_PigS1_ReactHit BugaReactHitState;
	#endregion
	
	public override void extraStart()
	{
		IdleState = new S_PigN_Idle(this);
		IdleState2 = new S_PigN_Idle2(this);
		
		MoveState = new S_PigN_Move(this);
		DefendState = new S_PigN_Defend(this);
		
		DodgeState = new S_PigN_Dodge(this);
		
		MeleeState = new S_PigN_Melee(this);
		
		TransState = new S_PigN_Trans(this);
		DetransState = new S_PigN_Detrans(this);
		
		ReactState = new S_PigN_ReactHit(this);
		
		BugaAOEState = new S_PigS1_Aoe(this);
		BugaAtkState = new S_PigS1_Atk(this);
		BugaDefendState = new S_PigS1_Defend(this);
		BugaIdleState = new S_PigS1_Idle(this);
		BugaMoveState = new S_PigS1_Move(this);
		BugaReactHitState = new S_PigS1_ReactHit(this);
		
		fsm.changeState(IdleState);
		// Publishes the starting facing, so states that read playerMoveDirection have a value
		// before any input arrives.
		GameManager.instance.playerMoveDirection = direction;
		
		//If health is 0 (because it didn't load from player), set its health to default
		if(health == 0)
			health = 1000;		
	}
	
	public override void Freeze()
	{
		// Has no effect while transformed or already frozen. Otherwise hides the pig sprite, shows
		// the ice sprite and pushes the melee cooldown one second ahead.
		if(!frozen && !transformed)
		{
			frozen = true;
			frozenPercent = 10000;
			
			meleeCooldown = Time.time + 1;
			
			this.renderer.enabled = false;
			iceSprite.renderer.enabled = true;
			
			audioSRC.PlayOneShot(freezeSFX);
		}				
	}
	
	public override void ReactAttack(Vector3 dir, int force, int damage, int staggerval, int criticalChance, GameObject attacker)
	{
		// Plays on every call, including hits the cooldown below ignores.
		audioSRC.PlayOneShot(hitSFX);
		
		float dmgMult = GameManager.instance.damageMultiplier * dmgMultiplier;
		
		if(transformed)
		{
			if(hitCooldown < Time.time) //Getting out of cooldown
			{
				if(instakill==false)
					hitCooldown = Time.time + hitCooldownTime;
			
				// Finishes any running colour tween first, so it cannot overwrite the red tint set
				// below.
				if(ht != null)
					ht.Complete();
				
				// Branches on the current state's class name, so renaming S_PigS1_Defend changes
				// this behaviour.
				if(fsm.currStateStr() == "S_PigS1_Defend")
				{
					//si ataco desde dónde no me estoy defendiendo, pierdo vida
					if((Vector3.Dot(direction, dir) > 0))
					{
						// A positive dot product means the hit pushes the same way the pig faces,
						// so it comes from behind. Facing +x, a push toward +x deals damage, while
						// a push toward -x is blocked with no damage or stagger.
						health -= (damage * dmgMult);
						stagger += staggerval;
						aniSprite.Sprite.color = new Color(1f, 0.25f, 0.25f, 1f);
						audioSRC.PlayOneShot(HitVoiceS1SFX);
					}
					else
						audioSRC.PlayOneShot(HitS1SFX);
				}
				else
				{
					health -= (damage * dmgMult);
					stagger += staggerval;
					aniSprite.Sprite.color = new Color(1f, 0.25f, 0.25f, 1f);
					audioSRC.PlayOneShot(HitVoiceS1SFX);
				}
				
				if(health == 0)
				{	
					KillMe();
					return;
				}
				
				StartCoroutine(GetHit());
				
				// Uses the same stagger roll as the normal form, but a success enters the
				// transformed react state.
				if(Random.Range(1, 100) <= stagger && staggerval > 0)
				{
					direction = -dir;
					stagger = 0;	
					thisRigidbody.AddForce(dir * force * thisRigidbody.mass * thisRigidbody.drag, ForceMode.Impulse);
					fsm.changeState(BugaReactHitState);
				}
			}
		}
		else
		{		
			if(hitCooldown < Time.time) //Getting out of cooldown
			{
				// Both bounds are 0.5, so the normal form always gets half a second of hit
				// immunity and ignores hitCooldownTime and instakill.
				hitCooldown = Time.time + Random.Range(0.5f, 0.5f);
				
				if(fsm.currStateStr() == "S_PigN_Defend")
				{
					// Defending scales damage by defenseModifier and adds no stagger. BoneRanger
					// attackers in melee are pushed back at 0.8 of the force and BoneBomb
					// attackers at 0.3, matched by GameObject name.
					health -= (damage * dmgMult * defenseModifier);
					
					if(attacker.name=="BoneRanger")
					{
						BR_Controller pb_controller = attacker.GetComponent<BR_Controller>();
						if(pb_controller.melee){
							pb_controller.thisRigidbody.AddForce(-dir * force*0.8f * pb_controller.thisRigidbody.mass * pb_controller.thisRigidbody.drag, ForceMode.Impulse);
						}
					}
					else if(attacker.name=="BoneBomb")
					{
						BB_Controller pb_controller = attacker.GetComponent<BB_Controller>();
						pb_controller.thisRigidbody.AddForce(-dir * force*0.3f * pb_controller.thisRigidbody.mass * pb_controller.thisRigidbody.drag, ForceMode.Impulse);
					}
				}
				else
				{
					health -= (damage * dmgMult);
					stagger += staggerval;
				}
	
				if(health == 0)
				{	
					KillMe();
					return;
				}
				
				audioSRC.PlayOneShot(hitVoiceSFX);
				
				if(ht != null)
					ht.Complete();
				
				aniSprite.Sprite.color = new Color(1f, 0.25f, 0.25f, 1f);
				StartCoroutine(GetHit());
				
				// Stagger acts as a percent chance against a roll of 1 to 99. On success the pig
				// is knocked along dir, turns to face the attacker and enters ReactState.
				if(Random.Range(1, 100) <= stagger && staggerval > 0)
				{
					direction = -dir;
					stagger = 0;	
					thisRigidbody.AddForce(dir * force * thisRigidbody.mass * thisRigidbody.drag, ForceMode.Impulse);
					fsm.changeState(ReactState);
				}
			}
		}
	}
	
	/// <summary>
	/// Waits 0.01 s and then starts a one-second ease back to originalTint. The tween is kept in ht
	/// so the next hit can complete it.
	/// </summary>
	IEnumerator GetHit()
	{
		yield return new WaitForSeconds(0.01f);
		ht = HOTween.To(aniSprite.Sprite, 1f, new TweenParms().Prop("color", originalTint).Ease(EaseType.EaseOutCubic));		
	}
	
	public override void KillMe()
	{
		// Counts this death in survival mode when that mode's instance exists.
		if(VarSurvival.instance != null)
		{
			VarSurvival.instance.enemyCount ++;
		}
			
		base.KillMe();
	}
	
	public override void extraUpdate(){}
	public override void extraFixedUpdate()
	{			
		// Runs once per fixed step. While transformed, willpower drops by willpowerMultiplier, so
		// 100 willpower at multiplier 2 lasts 50 steps, and frozenPercent falls by twice
		// freezeValue. At zero the transform flag is cleared and DetransState entered, unless
		// blockDetransform is set; in that case the drain goes on below zero.
		if(transformed && willpower <= 0 && GameManager.instance.blockDetransform == false)
		{
			GameManager.instance.playerTransform = false;
			fsm.changeState(DetransState);
		}
		else if(transformed)
		{
			willpower -= 1 * GameManager.instance.willpowerMultiplier;
			frozenPercent -= freezeValue*2;
		}
		else if(!transformed)
		{
			// The normal form regains one point per fixed step, with no cap applied here.
			willpower += 1;
		}
	}
}
