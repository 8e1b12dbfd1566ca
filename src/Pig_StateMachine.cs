/*
 * Defines the pig's states for both forms, each with enter, execute and exit for owner.fsm. Every
 * enter copies a named clip's fps, frames, loop start, name and wrap mode from the current sprite
 * library into the shared owner.aniClip and plays it, so the active library decides which art
 * appears. States that react to animation events or clip completion hook aniSprite callbacks in
 * enter and clear them in exit. Execute methods poll GameManager input flags and choose the next
 * state in a fixed priority order. Willpower, cooldowns and the transformed flag live on
 * Pig_Controller and are shared by several states.
 */
using UnityEngine;

#region ESPECIAL STATES (1)
	#region **SUCATA-W (S1)**
	#region Special Attack (Aoe)
	public class S_PigS1_Aoe: I_State
	{
		Pig_Controller owner;
		
		Vector3 explosionPos;
		Collider[] colliders;
		BaseChar bc;
		
		public S_PigS1_Aoe(Pig_Controller go)
		{
			owner=go;
		}

		/// <summary>
		/// Plays the shockwave clip without sprite rotation and hooks both callbacks: damage
		/// happens on the clip's animation event, and completion returns to the transformed idle.
		/// </summary>
		public void enter()
		{	
			//pongo el frame de la animacion
			//animacion actual
			int clipId = owner.aniSprite.GetClipIdByName("aoe_R");			
			//aplico la animacion actual
			owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
			owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
			owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
			owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
			owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
			
			owner.sprtHandler.animPrefix = "aoe";
			owner.sprtHandler.rotateSprite = false;
			owner.sprtHandler.jumpDirection("aoe");
			//la reproduzco
			owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
			//creo los eventos que hará en considerados frames
			owner.aniSprite.AnimationCompleted = onComplete;
			owner.aniSprite.AnimationEventTriggered = onEvent;
			
			owner.audioSRC.PlayOneShot(owner.shockwaveSFX);
		}
		public void execute()
		{
			// Adds one willpower on each execute call while the attack plays.
			owner.willpower += 1;
		}
		public void exit()
		{
			owner.aniSprite.AnimationCompleted = null;
			owner.aniSprite.AnimationEventTriggered = null;
			owner.sprtHandler.rotateSprite = false;
			// Because the input flag is cleared here, a new press is needed before idle or move
			// can start another shockwave.
			GameManager.instance.playerSpecialATK = false;
		}
		
		void onComplete(tk2dSpriteAnimator sprite,tk2dSpriteAnimationClip clip)
		{			
			owner.fsm.changeState(owner.BugaIdleState);
		}
		
		void onEvent (tk2dSpriteAnimator sprite,tk2dSpriteAnimationClip clip,int frameNum)
		{
			// Notifies GB_specialattack on every event, whether or not the willpower check below
			// passes.
			GB_specialattack.instance.aoe=Time.time;
			GB_specialattack.instance.RunAoe();
			
			// Idle and Move only require willpower >= cost, and so does the shockwave.
			if(owner.willpower - owner.PS1wpCostAOE >= 0)
			{
				// The check compares the unscaled cost, but the deduction multiplies it by
				// willpowerMultiplier, so with a multiplier above 1 willpower can end below zero.
				owner.willpower -= owner.PS1wpCostAOE * GameManager.instance.willpowerMultiplier;
								
				explosionPos = owner.thisTransform.position;
				// Collects every collider within the outer range; only colliders on a rigidbody
				// tagged Enemy and not named Trigger are affected.
				colliders = Physics.OverlapSphere (explosionPos, owner.PS1rangemaxAOE);
				
				foreach (Collider hit in colliders)
				{	
					if (hit.attachedRigidbody && hit.attachedRigidbody.tag == "Enemy" && hit.name != "Trigger")
					{
						// The impulse is (InverseLerp(max, min, d) × forcemin + forcemax) × drag ×
						// mass. InverseLerp is 0 at the outer range and 1 at or inside the inner
						// range, so with max 300, min 100, forcemin 50 and forcemax 20, an enemy
						// 200 away gets 0.5 × 50 + 20 = 45 before drag and mass.
						bc = hit.attachedRigidbody.gameObject.GetComponent<BaseChar>();
						
//change force math calculation so the expluison call be lineal
						hit.attachedRigidbody.AddExplosionForce(((Mathf.InverseLerp(owner.PS1rangemaxAOE, owner.PS1rangeminAOE, Vector3.Distance(hit.transform.position, explosionPos))*owner.PS1forceminAOE)+owner.PS1forcemaxAOE) * hit.attachedRigidbody.drag * hit.attachedRigidbody.mass, explosionPos, owner.PS1rangemaxAOE, 0.0f, ForceMode.Impulse);
						// Passes a force of 0, so knockback comes only from the explosion impulse.
						bc.ReactAttack((hit.transform.position - explosionPos).normalized, 0,  owner.PS1dmgAOE, 	owner.PS1AOEStagger,owner.criticalChanceP1Aoe, owner.gameObject); 
						// Resets the cooldown that ReactAttack just set. An enemy whose rigidbody
						// carries several matching colliders is therefore hit once per collider,
						// and its next hit lands at once. endCheck and checkWalls are set for one
						// second after the blast.
						bc.hitCooldown=0;
						bc.endCheck = Time.time + 1f;
						bc.checkWalls = true;
					}
				}			
				
				//fx de explosion
				GameObject go = Resources.Load("AI/shockwave", typeof(GameObject)) as GameObject;
				// Spawned only when the willpower check passed; the prefab is loaded from
				// Resources each time.
				Object.Instantiate(go, owner.transform.position, Quaternion.identity);
			}
		}
	}
	#endregion
	#region Attack Normal
	public class S_PigS1_Atk: I_State
	{
		Pig_Controller owner;
		
		public S_PigS1_Atk(Pig_Controller go)
		{
			owner=go;
		}
		
		/// <summary>
		/// Charges the melee willpower cost, scaled by willpowerMultiplier, on entry. It also
		/// lunges along the last move direction with an instant velocity change of 40 × drag.
		/// onEvent places the hit, and completion returns to the transformed idle.
		/// </summary>
		public void enter()
		{	
			//pongo el frame de la animacion
			//animacion actual
			int clipId = owner.aniSprite.GetClipIdByName("atk_R");			
			//aplico la animacion actual
			owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
			owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
			owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
			owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
			owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
			
			owner.sprtHandler.animPrefix = "atk";
			owner.sprtHandler.rotateSprite = true;
			owner.sprtHandler.jumpDirection("atk");
			//la reproduzco
			owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
			//creo los eventos que hará en considerados frames
			owner.aniSprite.AnimationCompleted = onComplete;
			owner.aniSprite.AnimationEventTriggered = onEvent;
			
			owner.audioSRC.PlayOneShot(owner.swing2SFX);
			owner.willpower -= owner.PS1meleeWpCost * GameManager.instance.willpowerMultiplier;
			owner.rigidbody.AddForce((GameManager.instance.playerMoveDirection.normalized) * 40f * owner.rigidbody.drag , ForceMode.VelocityChange);
		}
		public void execute(){}
		public void exit()
		{
			owner.aniSprite.AnimationCompleted = null;
			owner.aniSprite.AnimationEventTriggered = null;
			owner.sprtHandler.rotateSprite = false;
			// Clears the attack input, so idle or move needs a new press.
			GameManager.instance.playerAttack = false;
		}
		
		void onComplete(tk2dSpriteAnimator sprite,tk2dSpriteAnimationClip clip)
		{			
			owner.fsm.changeState(owner.BugaIdleState);
		}
		
		/// <summary>
		/// Places the attack collider PS1meleeRange ahead of the pig along direction and loads its
		/// DealDamage with the transformed melee values.
		/// </summary>
		void onEvent (tk2dSpriteAnimator sprite,tk2dSpriteAnimationClip clip,int frameNum)
		{
			owner.atk_collider.transform.rotation = Quaternion.LookRotation(owner.direction);
			owner.atk_collider.transform.localPosition = owner.direction * owner.PS1meleeRange;
			owner.atk_collider.SetActive(true);
			DealDamage dd = owner.atk_collider.GetComponent<DealDamage>();
			dd.str_direction = owner.direction;
			// Doubles whatever value the component already holds, so repeated events compound it:
			// 10 becomes 20, then 40.
			dd.pushDistance *= 2;
			dd.dmgDeal = owner.PS1meleeDmg;
			dd.staggerAmount = owner.PS1meleeStagger;
			dd.criticalChance = owner.criticalChanceP1Melee;
		}
	}
	#endregion
	#region Defend
	public class S_PigS1_Defend:I_State
	{
		Pig_Controller owner;
		float savemass;
		
		public S_PigS1_Defend(Pig_Controller go)
		{	
			owner=go;
		}
		
		public void enter()
		{	
			//pongo el frame de la animacion
			//animacion actual
			int clipId = owner.aniSprite.GetClipIdByName("def_R");			
			//aplico la animacion actual
			owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
			owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
			owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
			owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
			owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
			
			owner.sprtHandler.animPrefix = "def";
			owner.sprtHandler.rotateSprite = true;
			owner.sprtHandler.jumpDirection("def");
			//la reproduzco
			owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
			// Mass is raised to 15 while defending and restored in exit; the two steps must stay
			// paired, or the pig keeps the heavy mass.
			savemass = owner.rigidbody.mass;
			owner.rigidbody.mass = 15;		
}
		
		public void execute()
		{			
			// Holding move and defend turns the pig without moving it, and that facing decides
			// which hits ReactAttack blocks. An attack press leaves the guard without checking the
			// melee cooldown that idle and move check.
			if(GameManager.instance.playerMove && GameManager.instance.playerDefend)
			{
				owner.direction = GameManager.instance.playerMoveDirection;
			}
			else if(GameManager.instance.playerAttack)
			{
				owner.fsm.changeState(owner.BugaAtkState);
			}
			else if(!GameManager.instance.playerDefend)
			{
				owner.fsm.changeState(owner.BugaIdleState);
			}
		}
		public void exit()
		{
			// Clears the defend flag, so re-entering the guard needs a new press.
			GameManager.instance.playerDefend = false;
			owner.rigidbody.mass = savemass;
			owner.sprtHandler.rotateSprite = false;
		}
	}
#endregion
	#region Idle
	public class S_PigS1_Idle : I_State
	{
		Pig_Controller owner;
		
		public S_PigS1_Idle(Pig_Controller go)
		{
			owner=go;
		}
		
		/// <summary>
		/// Completes the transformation when arriving from S_PigN_Trans by swapping in the special
		/// sprite collection and animation library and setting transformed. This must run before
		/// the clip lookup below, so that idle_R is read from the new library.
		/// </summary>
		public void enter()
		{
			if(owner.fsm.prevStateStr()=="S_PigN_Trans")
			{
				owner.aniSprite.SetSprite(owner.specialPig,1);
				owner.aniSprite.Library = owner.specialPigAnim;
				owner.audioSRC.PlayOneShot(owner.SomcarS1SFX);	
				owner.transformed = true;
			}
			
			//pongo el frame de la animacion
			//animacion actual
			int clipId = owner.aniSprite.GetClipIdByName("idle_R");			
			//aplico la animacion actual
			owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
			owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
			owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
			owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
			owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
			
			owner.sprtHandler.animPrefix = "idle";
			owner.sprtHandler.rotateSprite = false;
			owner.sprtHandler.jumpDirection("idle");
			//la reproduzco
			owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
			
		}
		public void execute()
		{
			// Priority order: detransform request, defend, attack once the melee cooldown has
			// passed, shockwave once its cooldown has passed and willpower covers the cost, then
			// move. In this form, playerTransform acts as a request to detransform.
			if(GameManager.instance.playerTransform && GameManager.instance.blockDetransform==false)
			{
			    owner.fsm.changeState(owner.DetransState);
			}
			else if(GameManager.instance.playerDefend)
			{
				owner.fsm.changeState(owner.BugaDefendState);
			}
			else if(GameManager.instance.playerAttack && owner.PS1meleeCooldown < Time.time)
			{
				owner.PS1meleeCooldown = Time.time + owner.PS1meleeCooldownTime;
				owner.fsm.changeState(owner.BugaAtkState);
			}
			else if(GameManager.instance.playerSpecialATK && owner.PS1cooldownAOE < Time.time && owner.willpower >= owner.PS1wpCostAOE)
			{
				owner.PS1cooldownAOE = Time.time + owner.PS1cooldownAOETime;
				owner.fsm.changeState(owner.BugaAOEState);
			}
			else if(GameManager.instance.playerMove)
			{
				owner.fsm.changeState(owner.BugaMoveState);
			}
		}
		public void exit()
		{
			owner.sprtHandler.rotateSprite = false;
		}
	}
	#endregion
	#region Move
	public class S_PigS1_Move:I_State
	{
		Pig_Controller owner;
		
		public S_PigS1_Move(Pig_Controller go)
		{	
			owner=go;
		}
		
		public void enter()
		{	
			//pongo el frame de la animacion
			//animacion actual
			int clipId = owner.aniSprite.GetClipIdByName("run_R");			
			//aplico la animacion actual
			owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
			owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
			owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
			owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
			owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
			
			owner.sprtHandler.animPrefix = "run";
			owner.sprtHandler.rotateSprite = true;
			owner.sprtHandler.jumpDirection("run");
			//la reproduzco
			owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
}
		
		/// <summary>
		/// Confusion reverses the input direction.
		/// </summary>
		public void execute()
		{			
			if(owner.confused)
			{
				owner.direction = GameManager.instance.playerMoveDirection*-1;
			}
			else
			{
				owner.direction = GameManager.instance.playerMoveDirection;
			}
			
			// Like the enemy's movement, the force is multiplied by drag, which keeps the top
			// speed near PS1moveStrength.
			owner.rigidbody.AddForce(owner.direction * owner.PS1moveStrength * owner.rigidbody.drag, ForceMode.Acceleration);
			
			// Below dragValue the animation runs at a fixed 15 × fpsmultiplier. Otherwise it
			// follows speed: 150 units/s at multiplier 1 gives 15 fps, and near-zero speed gives 0
			// fps.
			if (owner.rigidbody.drag < owner.dragValue)
				owner.aniSprite.ClipFps = 15 * owner.fpsmultiplier;
			else				
				owner.aniSprite.ClipFps = (int) (owner.rigidbody.velocity.magnitude * 0.1f * owner.fpsmultiplier);
			
			// Offers the same actions as idle, but defend is checked first and detransform comes
			// after the attacks; releasing move returns to idle.
			if(GameManager.instance.playerDefend)
			{
				owner.fsm.changeState(owner.BugaDefendState);
			}
			else if(GameManager.instance.playerAttack && owner.PS1meleeCooldown < Time.time)
			{
				owner.PS1meleeCooldown = Time.time + owner.PS1meleeCooldownTime;
				owner.fsm.changeState(owner.BugaAtkState);
			}
			else if(GameManager.instance.playerSpecialATK && owner.PS1cooldownAOE < Time.time && owner.willpower >= owner.PS1wpCostAOE)
			{
				owner.PS1cooldownAOE = Time.time + owner.PS1cooldownAOETime;
				owner.fsm.changeState(owner.BugaAOEState);
			}
			else if(GameManager.instance.playerTransform && GameManager.instance.blockDetransform==false)
			{
			    owner.fsm.changeState(owner.DetransState);
			}
			else if(!GameManager.instance.playerMove)
			{
				owner.fsm.changeState(owner.BugaIdleState);
			}
		}
		public void exit()
		{
			owner.sprtHandler.rotateSprite = false;
		}
	}
#endregion
	#region ReactHit
	public class S_PigS1_ReactHit : I_State
	{
		Pig_Controller owner;
		
		public S_PigS1_ReactHit(Pig_Controller go)
		{
			owner=go;
		}
		
		/// <summary>
		/// Plays react_R once and returns to the transformed idle when the clip completes; execute
		/// does nothing, so input is ignored until then.
		/// </summary>
		public void enter()
		{	
			//pongo el frame de la animacion
			//animacion actual
			int clipId = owner.aniSprite.GetClipIdByName("react_R");			
			//aplico la animacion actual
			owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
			owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
			owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
			owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
			owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
			
			owner.sprtHandler.animPrefix = "react";
			owner.sprtHandler.rotateSprite = true;
			owner.sprtHandler.jumpDirection("react");
			//la reproduzco
			owner.aniSprite.PlayFromFrame(owner.aniClip, 0);	
			//creo los eventos que hará en considerados frames
			owner.aniSprite.AnimationCompleted = onComplete;
		}
		public void execute(){}
		public void exit()
		{
			owner.aniSprite.AnimationCompleted = null;
		}
		
		void onComplete(tk2dSpriteAnimator sprite,tk2dSpriteAnimationClip clip)
		{			
			owner.fsm.changeState(owner.BugaIdleState);
		}
	}
	#endregion
	#endregion
#endregion

#region NORMAL STATES ------------------------------------------------------------
	#region Death
	public class S_PigN_Death: I_State
	{
		Pig_Controller owner;
		
		public S_PigN_Death(Pig_Controller go)
		{
			owner=go;
		}
		
		/// <summary>
		/// Plays the death clip from frame 0 without calling jumpDirection and hooks no callbacks,
		/// so the state never leaves by itself.
		/// </summary>
		public void enter()
		{
			int clipId = owner.aniSprite.GetClipIdByName("death");
			
			owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
			owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
			owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
			owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
			owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
			
			owner.sprtHandler.animPrefix = "death";
			owner.sprtHandler.rotateSprite = false; 			
			
			owner.aniSprite.PlayFromFrame(owner.aniClip, 0);		
		}
		
		public void execute(){}		
		public void exit()
		{
			owner.sprtHandler.rotateSprite = false; 			
		}
}
#endregion
#endregion
