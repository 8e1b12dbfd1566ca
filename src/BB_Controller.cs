/*
 * An enemy character whose behaviour runs through seven state objects, all built in extraStart and
 * switched through the fsm inherited from BaseChar. Idle watches the target and picks Move, Jump
 * or Idle2. Jump leaps at the target and hands over to MeleeAttack when its animation ends.
 * MeleeAttack then hands over to JumpBack or Idle. Damage in ReactAttack can push health below a
 * set fraction, which arms selfdestruct: CountDown beats for a while and then Explosion hits
 * nearby characters. Freeze disarms a running countdown by stopping coroutines.
 */
using UnityEngine;
using System.Collections;

public class BB_Controller : BaseChar 
{
	public float jumpStrength;
	/// <summary>
	/// Fraction of maxHealth below which a hit arms selfdestruct, e.g. 0.3 with maxHealth 1000 arms
	/// it once health drops under 300.
	/// </summary>
	public float percHealthExplo;
	public int explosionDMG;
	/// <summary>
	/// Number of half-second beats in CountDown, e.g. 4 gives about 0.01 + 4 × 0.5 = 2.01 seconds
	/// before Explosion.
	/// </summary>
	public int explosionTicks;
	public float explosionRange;
	public float kamikazeSpeed;
	/// <summary>
	/// When set before start, extraStart arms selfdestruct at once instead of waiting for damage.
	/// </summary>
	public bool KamikazeAwake;
	public AudioClip jumpSFX;
	/// <summary>
	/// x and y are the lower and upper bounds of the random delay added to meleeCooldown before the
	/// next Jump or ice hit.
	/// </summary>
	public Vector2 BBmeleeCooldownTime;
	public AudioClip eruptionSFX;
	public AudioClip explosionSFX;
	public bool selfdestruct;
	public ParticleSystem goExplosion;
	/// <summary>
	/// Recomputed on every ReactAttack from the global and per-character multipliers.
	/// </summary>
	float dmgMult;
	/// <summary>
	/// radius, power and explosionPos are set only inside Explosion.
	/// </summary>
	float radius; 
	float power; 
	Vector3 explosionPos;
	
	public S_BB_Idle IdleState;
	public S_BB_Idle2 IdleState2;
	public S_BB_MoveToCell MoveState;
	public S_BB_MeleeAttack MeleeState;
	public S_BB_ReactHit ReactState;
	public S_BB_Jump JumpState;
	public S_BB_JumpBack JumpBackState;

	/// <summary>
	/// BaseChar.Start calls this after creating fsm, so the states must be built here before the
	/// first changeState. A maxHealth or health of zero falls back to defaults, and health starts
	/// full.
	/// </summary>
	public override void extraStart() 
	{
		IdleState = new S_BB_Idle(this);
		IdleState2 = new S_BB_Idle2(this);
		MoveState = new S_BB_MoveToCell(this);
		MeleeState = new S_BB_MeleeAttack(this);
		ReactState = new S_BB_ReactHit(this);
		JumpState = new S_BB_Jump(this);
		JumpBackState = new S_BB_JumpBack(this);
		// Idle moves toward a target farther than this and jumps at one within it; armed
		// selfdestruct narrows it to 125.
		distToMove = 200;
		if (maxHealth == 0) {
			maxHealth = 1000;
		}
		if (health == 0) {
			health = maxHealth;
		}
		fsm.changeState(IdleState);
		// Arming sets the same values as the low-health path in ReactAttack: a closer approach
		// distance, kamikazeSpeed as move strength, and the running countdown.
		if (KamikazeAwake == true) {
			selfdestruct = true;
			distToMove = 125;
			moveStrength = kamikazeSpeed;
			StartCoroutine(CountDown());
		}
		if (VarEvilArena.instance != null) {
			freezeDmg = 10000;
		}
	}
	
	public override void Spawn()
	{
		StartCoroutine(Portal());
	}
	
	/// <summary>
	/// Hits that arrive before hitCooldown are ignored. Stagger builds up across hits and is
	/// checked against a roll of 1 to 99, so stagger 40 triggers about 40% of the time. A critical
	/// subtracts damage once more before the normal subtraction, so damage 50 at multiplier 1
	/// removes 100.
	/// </summary>
	public override void ReactAttack(Vector3 dir, int force, int damage, int staggerval, int criticalChance, GameObject attacker)
	{
		dmgMult = GameManager.instance.damageMultiplier * dmgMultiplier;
		if(hitCooldown < Time.time)
		{
			
			stagger += staggerval;
			// The staggerval check keeps explosion hits, which pass 0, from ever triggering the
			// knockback and ReactState.
			if (Random.Range(1, 100) <= stagger && staggerval > 0)
			{
				if (Random.Range(1, 100) <= criticalChance && criticalChance > 0)
				{
					health -= (damage * dmgMult);
					CommonScripts.CreateObjectFromResource("Graphics/CriticalHit", new Vector3(thisTransform.position.x, thisTransform.position.y + 100, thisTransform.position.z), thisTransform.rotation);
				}
				criticalChance = 0;
				stagger = 0;
				// The impulse is scaled by mass and drag, so heavier or more damped bodies receive
				// a proportionally larger push.
				rigidbody.AddForce(dir * force * thisRigidbody.mass * thisRigidbody.drag, ForceMode.Impulse);
				fsm.changeState(ReactState);
			}
						
			// With instakill set the cooldown is never renewed, so every incoming hit lands.
			if (instakill == false) {
				hitCooldown = Time.time + hitCooldownTime;
			}	
			direction = -dir;
			health -= damage * dmgMult;
			
			// The health setter clamps at 0, so a lethal hit reads exactly 0 here.
			if (health <= 0)
			{
				KillMe();
			}
			else
			{
				audioSRC.PlayOneShot(hitSFX);
				HB.showAndHide();
				// Frozen characters cannot arm, and an already armed one is not re-armed, so only
				// one CountDown runs from this path.
				if (health < (maxHealth * percHealthExplo) && selfdestruct == false && frozen == false) {
					selfdestruct = true;
					distToMove = 125;
					moveStrength = kamikazeSpeed;
					StartCoroutine(CountDown());
				}
			}
		}
	}
	
	/// <summary>
	/// Beats the eruption sound each tick and flashes red. It then zeroes health and explodes.
	/// Freeze stops it through StopAllCoroutines.
	/// </summary>
	public IEnumerator CountDown() 
	{
		yield return new WaitForSeconds(0.01f);
		for (int i = 0; i < explosionTicks; i++) {
			MusicManager.instance.PlayBeat(eruptionSFX);
			yield return new WaitForSeconds(0.5f);
			FlashChangeColor(Color.red,0.45f);
		}
		health = 0;
		Explosion();
	}
	
	/// <summary>
	/// The particle object is unparented so it keeps playing apart from this character, and is
	/// destroyed after 4 seconds.
	/// </summary>
	public void Explosion()
	{
		MusicManager.instance.PlayBeat(explosionSFX);
		goExplosion.gameObject.SetActive(true);
		goExplosion.transform.parent = null;
		goExplosion.Play(true);
		Destroy(goExplosion.gameObject, 4);
		
		radius = explosionRange;
		power = explosionDMG;
		explosionPos = thisTransform.position;
		Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
		
		// A target must have a rigidbody tagged Player, Enemy or Sucatas, and a collider not named
		// Trigger. Each qualifying collider is handled separately.
		foreach (Collider hit in colliders)
		{
			if (hit.attachedRigidbody)
			{
				if(hit.attachedRigidbody.tag == "Player" || hit.attachedRigidbody.tag == "Enemy" || hit.attachedRigidbody.tag == "Sucatas")
				{
					if(hit.name != "Trigger")
					{
						// Explosion force is scaled by the victim's drag and mass, matching how
						// ReactAttack scales knockback.
						hit.attachedRigidbody.AddExplosionForce((power * hit.attachedRigidbody.drag * hit.attachedRigidbody.mass), explosionPos, radius, 0.0f, ForceMode.Impulse);
						hit.attachedRigidbody.gameObject.GetComponent<BaseChar>().ReactAttack((hit.transform.position - explosionPos).normalized, 0, explosionDMG, 0, 0, this.gameObject);
						// Clearing the victim's cooldown after the hit means the explosion does
						// not shield it from the next attack.
						hit.attachedRigidbody.gameObject.GetComponent<BaseChar>().hitCooldown = 0;
					}
				}
			}
		}
	}
	

	/// <summary>
	/// Works like BaseChar.Freeze, and also disarms selfdestruct. It restores distance 200 and move
	/// strength 250, finishes the colour tween, and stops every coroutine on this component,
	/// including CountDown.
	/// </summary>
	public override void Freeze()
	{
		if(!frozen) {
			frozen = true;
			frozenPercent = 10000;
			meleeCooldown = Time.time + 1f;
			renderer.enabled = false;
			iceSprite.renderer.enabled = true;
			audioSRC.PlayOneShot(freezeSFX);
			if (selfdestruct == true) {
				selfdestruct = false;
				distToMove = 200;
				moveStrength = 250;
				if (ht != null) {
					ht.Complete();
				}
				StopAllCoroutines();
			}
		}
	}
}

/// <summary>
/// Default state: it plays the idle animation and decides, on each update, whether to attack, close
/// in, or drift into Idle2.
/// </summary>
public class S_BB_Idle : I_State
{
	public BB_Controller owner;
	/// <summary>
	/// Set from an integer roll of 3 to 6 seconds after entering.
	/// </summary>
	private float timeToIdle2;
	private Vector3 startPos;
	private Vector3 dirVec;
	public S_BB_Idle(BB_Controller go) 
	{
		owner = go;
	}
	
	public void enter()	
	{
		// Copies the library clip's settings into the shared aniClip rather than playing the
		// library clip directly; every state does the same.
		int clipId = owner.aniSprite.GetClipIdByName("idle_R");
		owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
		owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
		owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
		owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
		owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
		owner.sprtHandler.animPrefix = "idle";
		owner.sprtHandler.rotateSprite = false;
		owner.sprtHandler.jumpDirection("idle");
		owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
		timeToIdle2 = Time.time+Random.Range(3,7);
	}
	
	public void execute()
	{
		// While frozen and unarmed, the character periodically enters MeleeState, which in that
		// case chips at its own ice rather than attacking.
		if (owner.frozen == true && Time.time >owner.meleeCooldown && owner.selfdestruct == false) {
			owner.meleeCooldown = Time.time + Random.Range(owner.BBmeleeCooldownTime.x, owner.BBmeleeCooldownTime.y);
			owner.fsm.changeState(owner.MeleeState);			
		} else {
			if (owner.targetObj != null) {
				owner.target = owner.targetObj.transform.position;
				owner.targetDist = Vector3.Distance(owner.target, owner.transform.position);
				if (owner.targetDist <= owner.aggroRange) {
					// The capsule starts 50 units up and spans the full way to the target. Only a
					// first hit whose name matches the target counts as a clear line.
					startPos.Set(owner.transform.position.x, owner.transform.position.y + 50, owner.transform.position.z);
					dirVec = owner.targetObj.transform.position - owner.transform.position;
					RaycastHit hit;
					if (Physics.CapsuleCast(startPos, startPos + dirVec, 20f, dirVec.normalized, out hit, owner.aggroRange)) {
						if (hit.collider.name == owner.targetObj.name) {
							if (owner.targetDist > owner.distToMove) {
								owner.fsm.changeState(owner.MoveState);
							} else {
								// While selfdestruct is armed, a target within distToMove leaves
								// the state unchanged, so the character waits for the countdown.
								if (owner.targetDist <= owner.distToMove && Time.time > owner.meleeCooldown && owner.selfdestruct == false) {
									owner.meleeCooldown = Time.time + Random.Range(owner.BBmeleeCooldownTime.x, owner.BBmeleeCooldownTime.y);
									owner.fsm.changeState(owner.JumpState);
								}
							}
						} else {
							// Something else blocks the line, so the character moves instead.
							owner.fsm.changeState(owner.MoveState);
						}
					}
				} else if (Time.time > timeToIdle2) {
					owner.fsm.changeState(owner.IdleState2);
				}
			} else if (Time.time > timeToIdle2) {
				owner.fsm.changeState(owner.IdleState2);
			}
		}
	}
		
	public void exit()
	{
		owner.sprtHandler.rotateSprite = false;
	}
}

/// <summary>
/// An idle variation that plays once and returns to Idle through the completion callback.
/// </summary>
public class S_BB_Idle2 : I_State
{
	public BB_Controller owner;
	public S_BB_Idle2(BB_Controller go) 
	{
		owner = go;
	}
	
	public void enter()	
	{
		int clipId = owner.aniSprite.GetClipIdByName("idle2");
		owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
		owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
		owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
		owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
		owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
		owner.sprtHandler.animPrefix = "idle2";
		owner.sprtHandler.rotateSprite = false;
		owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
		owner.aniSprite.AnimationCompleted = onComplete;
		if (owner.somcarSFX != null) {
			owner.audioSRC.clip = owner.somcarSFX;
			// Starts the loop sound after a delay of 12000 samples.
			owner.audioSRC.Play(12000);
			owner.audioSRC.volume = 1;
		}
	}
	
	public void execute()
	{

	}
	
	public void exit()
	{

	}
	
	private void onComplete(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) 
	{
			owner.fsm.changeState(owner.IdleState);
	}
}

/// <summary>
/// Leaps toward the target and hands over to MeleeAttack when the animation finishes.
/// </summary>
public class S_BB_Jump : I_State
{
	public BB_Controller owner;
	float e_drag;
	public S_BB_Jump(BB_Controller go) 
	{
		owner = go;
	}
	
	public void enter()	
	{
		int clipId = owner.aniSprite.GetClipIdByName("jump_R");
		// Without a target object the last stored target position is reused.
		if (owner.targetObj != null) {
			owner.target = owner.targetObj.transform.position;
		}
		// Drag is saved and then zeroed after the push so the leap is not damped; exit restores
		// it. With drag 5 and jumpStrength 100, velocity changes by 500 along direction.
		e_drag = owner.thisRigidbody.drag;
		owner.direction = Vector3.Normalize(owner.target - owner.thisTransform.position);
		owner.thisRigidbody.AddForce(owner.direction * owner.jumpStrength * owner.thisRigidbody.drag, ForceMode.VelocityChange);
		owner.thisRigidbody.drag = 0;
		owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
		owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
		owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
		owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
		owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
		owner.sprtHandler.animPrefix = "jump";
		owner.sprtHandler.rotateSprite = false;
		owner.sprtHandler.jumpFrame("jump");
		owner.sprtHandler.jumpDirection("jump");
		owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
		owner.aniSprite.AnimationCompleted = onComplete;
		owner.audioSRC.PlayOneShot(owner.jumpSFX);
	}
	
	public void execute()
	{
		
	}
	
	public void exit()
	{
		// Clearing both callbacks stops this state's handlers from firing after a later state has
		// taken over.
		owner.aniSprite.AnimationCompleted = null;
		owner.aniSprite.AnimationEventTriggered = null;
		owner.thisRigidbody.drag = e_drag;
	}
	
	private void onComplete(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		owner.fsm.changeState(owner.MeleeState);
	}
}

/// <summary>
/// Mirror of Jump: the push is negated, so the character leaps away from the target, and it ends in
/// Idle.
/// </summary>
public class S_BB_JumpBack : I_State
{
	public BB_Controller owner;
	float e_drag;
	public S_BB_JumpBack(BB_Controller go) 
	{
		owner = go;
	}
	
	public void enter()	
	{
		int clipId = owner.aniSprite.GetClipIdByName("rjump_R");
		if (owner.targetObj != null) {
			owner.target = owner.targetObj.transform.position;
		}
		e_drag = owner.rigidbody.drag;
		owner.direction = Vector3.Normalize(owner.target - owner.transform.position);
		owner.rigidbody.AddForce(owner.direction * owner.jumpStrength * owner.rigidbody.drag * -1, ForceMode.VelocityChange);
		owner.rigidbody.drag = 0;
		owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
		owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
		owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
		owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
		owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
		owner.sprtHandler.animPrefix = "rjump";
		owner.sprtHandler.rotateSprite = false;
		owner.sprtHandler.jumpFrame("jump");
		owner.sprtHandler.jumpDirection("rjump");
		owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
		owner.aniSprite.AnimationCompleted = onComplete;
	}
	
	public void execute()
	{
	}
	
	public void exit()
	{
		owner.aniSprite.AnimationCompleted = null;
		owner.aniSprite.AnimationEventTriggered = null;
		owner.rigidbody.drag = e_drag;
	}
	
	private void onComplete(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
			owner.fsm.changeState(owner.IdleState);
	}
}

/// <summary>
/// Plays the attack swing and then leaps back. When entered while frozen, it instead knocks off a
/// share of the ice and returns to Idle.
/// </summary>
public class S_BB_MeleeAttack : I_State
{
	public BB_Controller owner;
	public bool dontgoback;
	public S_BB_MeleeAttack(BB_Controller go) 
	{
		owner = go;
	}
	
	public void enter()	
	{
		int clipId = owner.aniSprite.GetClipIdByName("mattack_R");
		owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
		owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
		owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
		owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
		owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
		owner.sprtHandler.animPrefix = "mattack";
		owner.sprtHandler.rotateSprite = false;
		owner.sprtHandler.jumpDirection("mattack");
		owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
		owner.aniSprite.AnimationCompleted = onComplete;
		if (owner.frozen == false) {
			dontgoback = false;
			owner.aniSprite.AnimationEventTriggered = onEvent;
			owner.audioSRC.PlayOneShot(owner.swing1SFX);
		} else {
			dontgoback = true;
			owner.audioSRC.PlayOneShot(owner.hiticeSFX);
			// The share is truncated to int, so freezeHits 3 removes 3333 per hit and three hits
			// leave 1, needing a fourth before Unfreeze.
			owner.frozenPercent -= (int)(10000/owner.freezeHits);
			owner.StartCoroutine(owner.IceShake());
		}
	}
	
	public void execute()
	{
	}
	
	public void exit()
	{
		owner.aniSprite.AnimationCompleted = null;
		owner.aniSprite.AnimationEventTriggered = null;
	}
	
	private void onComplete(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) 
	{
		if (dontgoback == false) {
			owner.fsm.changeState(owner.JumpBackState);
		} else {
			owner.fsm.changeState(owner.IdleState);
		}
	}
		
	/// <summary>
	/// Fired on the clip's event frame. It places atk_collider meleeRange along direction, facing
	/// it, and loads the EnemyDeal component with this character's damage, stagger and direction.
	/// </summary>
	private void onEvent(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip, int frameNum) 
	{
		owner.atk_collider.transform.rotation = Quaternion.LookRotation(owner.direction);
		owner.atk_collider.transform.localPosition = owner.direction * owner.meleeRange;
		owner.atk_collider.SetActive(true);
		EnemyDeal ed = owner.atk_collider.GetComponent<EnemyDeal>();
		ed.str_direction = owner.direction;
		ed.dmgDeal = owner.meleeDMG;
		ed.staggerAmount = owner.meleeStagger;			
		ed.bc = owner;
	}
}
