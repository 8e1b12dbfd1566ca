/*
 * Drives a melee enemy that ignores hits until SetActive is called, idles until its target comes
 * within aggroRange, then chases it across a grid of 64-unit cells. MB_Controller creates one
 * instance of each state in extraStart and shares its fields (direction, target, targetDist,
 * aniClip) with them. S_MB_Idle and S_MB_MoveToCell switch to each other through owner.fsm. While
 * the enemy moves, the run clip's animation events place and arm the attack collider. Steering
 * points come from GameManager.instance.PigMap._linkmax, not from the target's position.
 */
using UnityEngine;

public class MB_Controller : BaseChar
{
	float dmgMult;
	/// <summary>
	/// Per-instance idle animation speed, 5 to 19 frames per second, because the integer
	/// Random.Range excludes its upper bound.
	/// </summary>
	public int randomIdleFPS;
	
	public S_MB_Idle IdleState;
	public S_MB_MoveToCell MoveState;
	
	/// <summary>
	/// While true, ReactAttack ignores every hit; only SetActive clears it.
	/// </summary>
	public bool solidState = true;
	
	public override void extraStart()
	{
		IdleState = new S_MB_Idle(this);
		MoveState = new S_MB_MoveToCell(this);
		
		randomIdleFPS = Random.Range(5, 20);
		direction = Vector3.left;
		
		fsm.changeState(IdleState);
	}
	
	public override void ReactAttack(Vector3 dir, int force, int damage, int staggerval, int criticalChance, GameObject attacker)
	{
		if(!solidState)
		{
			// Combines the global multiplier with this character's own; for example 1.5 × 2 turns
			// 10 damage into 30.
			dmgMult = GameManager.instance.damageMultiplier * dmgMultiplier;
			
			if(hitCooldown < Time.time) //Getting out of cooldown
			{
				// Stagger builds up across hits and acts as a percent chance against a roll of 1
				// to 99. A stagger of 30 succeeds on about 30 of 99 rolls, and a success resets it
				// to 0.
				stagger += staggerval;
				
				if(Random.Range(1, 100) <= stagger && staggerval > 0)
				{
					// A critical can only happen inside a successful stagger roll. It deducts a
					// full damage amount here on top of the one applied below, so a critical hit
					// costs twice the damage.
					if(Random.Range(1, 100) <= criticalChance && criticalChance > 0)
					{
						health -= (damage * dmgMult);
						CommonScripts.CreateObjectFromResource("Graphics/CriticalHit", new Vector3(thisTransform.position.x, thisTransform.position.y + 100f, thisTransform.position.z), thisTransform.rotation);
					}
					
					stagger = 0;
					rigidbody.AddForce(dir * force * thisRigidbody.mass * thisRigidbody.drag, ForceMode.Impulse);
				}
				
				// With instakill set, no cooldown starts, so the next hit is accepted at once.
				if(instakill==false)
					hitCooldown = Time.time + hitCooldownTime;
				
				// Turns the character back toward the direction the hit came from.
				direction = -dir;
				health -= (damage * dmgMult);
				audioSRC.PlayOneShot(hitSFX);
				
				// Returns before the health bar and tint, so a killed character skips both.
				if(health <= 0)
				{
					KillMe();
					return;
				}
				
				HB.showAndHide();
				FlashChangeColor(hitTint, 1f);
			}
		}
	}
	
	public override void FallBack()
	{
		audioSRC.PlayOneShot(swing1SFX);
	}
	
	public void SetActive()
	{
		// Locks vertical movement and rotation, so hit pushes and steering stay on the ground
		// plane, and then makes the character hittable.
		thisRigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		solidState = false;
	}
}

public class S_MB_Idle : I_State
{
	public MB_Controller owner;
	
	public S_MB_Idle(MB_Controller go)
	{
		owner = go;
	}
	
	/// <summary>
	/// Copies the idle_R clip fields into the shared aniClip but replaces its speed with
	/// randomIdleFPS, so instances animate at different rates. Playback starts at frame 0 or 1,
	/// since the integer Random.Range(0, 2) yields only those values.
	/// </summary>
	public void enter()
	{
		//pongo el frame de la animacion
		//animacion actual
		int clipId = owner.aniSprite.GetClipIdByName("idle_R");
		//aplico la animacion actual
		owner.aniClip.fps = owner.randomIdleFPS;
		owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
		owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
		owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
		owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
		
		owner.sprtHandler.animPrefix = "idle";
		owner.sprtHandler.rotateSprite = true;
		owner.sprtHandler.jumpDirection("idle");
		//la reproduzco
		owner.aniSprite.PlayFromFrame(owner.aniClip, Random.Range(0, 2));
	}
	public void execute()
	{
		// Polls on each execute and enters MoveState only once the target is within aggroRange;
		// with no targetObj the enemy stays idle.
		if(owner.targetObj != null)
		{
			owner.target = owner.targetObj.transform.position;
			owner.targetDist = Vector3.Distance(owner.target, owner.thisTransform.position);
			
			if(owner.targetDist <= owner.aggroRange)
			{
				owner.fsm.changeState(owner.MoveState);
			}
		}
	}
	public void exit()
	{
		owner.sprtHandler.rotateSprite = false;
	}
}

public class S_MB_MoveToCell : I_State
{
	/// <summary>
	/// Time after which a new cell target is fetched even if the current one has not been reached.
	/// </summary>
	float timeToCheck;
	/// <summary>
	/// Origin of the line-of-sight cast, 50 units above the character.
	/// </summary>
	Vector3 startPos;
	Vector3 dirVec;
	
	public MB_Controller owner;
	
	public S_MB_MoveToCell(MB_Controller go)
	{
		owner = go;
	}
	
	/// <summary>
	/// Besides starting the run animation, registers onEvent for the clip's animation events. It
	/// also picks a first cell target at once, because execute steers toward owner.target.
	/// </summary>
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
		//creo los eventos que hará en considerados frames
		owner.aniSprite.AnimationEventTriggered = onEvent;
		
		getNextCellTarget();
	}
	
	/// <summary>
	/// Runs on each animation event of the run clip. Places the attack collider meleeRange ahead
	/// along direction, turns it to face that way, enables it and loads its EnemyDeal with this
	/// owner's melee values.
	/// </summary>
	void onEvent (tk2dSpriteAnimator sprite,tk2dSpriteAnimationClip clip,int frameNum)
	{
		owner.atk_collider.transform.rotation = Quaternion.LookRotation(owner.direction);
		owner.atk_collider.transform.localPosition = owner.direction * owner.meleeRange;
		owner.atk_collider.SetActive(true);
		EnemyDeal ed = owner.atk_collider.GetComponent<EnemyDeal>();
		ed.str_direction = owner.direction;
		ed.dmgDeal = owner.meleeDMG;
		ed.staggerAmount = owner.meleeStagger;
		ed.bc = owner;
		ed.changeCooldown = 0.2f;
	}
	
	public void execute()
	{
		if(owner.targetObj == null)
		{
			owner.fsm.changeState(owner.IdleState);
			return;
		}
		
		startPos.Set(owner.thisTransform.position.x, owner.thisTransform.position.y + 50f, owner.thisTransform.position.z);
		dirVec = owner.targetObj.transform.position - owner.thisTransform.position;
		owner.targetDist = Vector3.Distance(owner.targetObj.transform.position, owner.thisTransform.position);
		
		// Runs when the target is closer than distToMove or beyond aggroRange. A radius-20 capsule
		// spanning from here to the target is swept up to aggroRange toward it, and if the first
		// thing hit has the target's name, the enemy stops and idles.
		if(owner.targetDist < owner.distToMove || owner.targetDist > owner.aggroRange)
		{
			RaycastHit hit;
			if(Physics.CapsuleCast(startPos, startPos + dirVec, 20f, dirVec.normalized, out hit, owner.aggroRange) && hit.collider.name == owner.targetObj.name)
			{
				owner.fsm.changeState(owner.IdleState);
				return;
			}
		}
		
		// From here on, targetDist and dirVec refer to the cell target, not the target object.
		owner.targetDist = Vector3.Distance(owner.target, owner.thisTransform.position);
		dirVec = owner.target - owner.thisTransform.position;
		
		// Picks a new cell once within 30 units of the current one, or every half second,
		// whichever comes first.
		if(owner.targetDist <= 30f || Time.time > timeToCheck)
		{
			timeToCheck = Time.time + 0.5f;
			getNextCellTarget();
		}
		
		owner.direction = dirVec.normalized;
		// Unity's linear drag slows a body in proportion to its velocity, so multiplying the force
		// by drag keeps the top speed near moveStrength whatever the drag value.
		owner.rigidbody.AddForce(owner.direction * owner.moveStrength * owner.thisRigidbody.drag, ForceMode.Acceleration);
	}
	
	/// <summary>
	/// Maps the world position to a cell index offset by 1024, so x = 100 gives (int)1124 / 64 =
	/// 17. The map entry for that cell is scaled by 64 and shifted by 992, so an entry of (17, 0,
	/// 20) becomes (96, 0, 288), the centre of cell 17 in x and cell 20 in z.
	/// </summary>
	void getNextCellTarget()
	{
		int cellX = (int)(owner.transform.position.x + 1024f) / 64;
		int cellZ = (int)(owner.transform.position.z + 1024f) / 64;
		owner.target = GameManager.instance.PigMap._linkmax[cellX, cellZ] * 64f - new Vector3(992f, 0f, 992f);
	}
	
	public void exit()
	{
		owner.sprtHandler.rotateSprite = false;
	}
}
