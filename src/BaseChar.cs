/*
 * Shared base for game characters. Awake caches components, the spawn point and the starting drag.
 * Start builds the animation holder and state machine, sets lives and damage mode, then calls
 * extraStart and Spawn on the first run after enable. FixedUpdate builds up or decays freeze,
 * drains health while frozen, runs fsm, decays stagger and clamps to map bounds. KillMe leaves a
 * corpse and respawns a copy from prefab while lives remain. Colour and shake tweens share one
 * Tweener.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

[System.Serializable]
public class BaseChar : MonoBehaviour {
	
	/// <summary>
	/// A Time.time value; BB_Controller.ReactAttack ignores hits until the time passes it, while
	/// the base ReactAttack does not check it.
	/// </summary>
	public float hitCooldown // Receives _hitCooldown
	{
		get{return _hitCooldown;}
		set{_hitCooldown = value;}
	}
	public float _hitCooldown = 0;
	public float hitCooldownTime;
	public Color originalTint;
	public Color tints;
	public Color alphaTint = new Color(1f,1f,1f,0);
	public Color hitTint = new Color(1f,0.25f,0.25f,1f);
	public int distToMove;
	public int points;
	public int meleeDMG;
	public int meleeStagger;
	public float meleeRange;
	public float meleeCooldown;
	public float meleeCooldownTime;
	public GameObject corpse;
	public AudioClip corpseSFX;
	public Vector3 startPosition;
	public float dmgMultiplier;
	public float dragValue;

	/// <summary>
	/// iceTrig and snowTrig are held within 0 to 10.
	/// </summary>
	public int iceTrig
	{
		get{return _iceTrig;}
		set{_iceTrig = Mathf.Clamp(value, 0, 10);}
	}
	public int _iceTrig = 0;
	public int snowTrig
	{
		get{return _snowTrig;}
		set{_snowTrig = Mathf.Clamp(value, 0, 10);}
	}
	public int _snowTrig = 0;
	/// <summary>
	/// Held within 0 to 10000. Reaching 10000 while S_iced calls Freeze, and reaching 0 while
	/// frozen calls Unfreeze.
	/// </summary>
	public int frozenPercent
	{
		get{return _frozenPercent;}
		set{_frozenPercent = Mathf.Clamp(value, 0, 10000);}
	}
	public int _frozenPercent = 0;
	public int freezeValue;
	public float freezeDmg;
	public float freezeHits;
	public bool checkWalls;
	public float endCheck;
	
	public float maxHealth
	{
		get{return _maxHealth;}
		set{_maxHealth = value;}
	}
	public float _maxHealth = 0;
	/// <summary>
	/// Negative values clamp to 0, so callers test for 0 or below.
	/// </summary>
	public float health
	{
		get{return _health;}
		set{_health = value < 0? 0 : value;}
	}
	public float _health = 0;
	public int lifes
	{
		get{return _lifes;}
		set{_lifes = value < 0? 0 : value;}
	}
	public int _lifes = 0;
	public float moveStrength
	{
		get{return _moveStrength;}
		set{_moveStrength = value < 0? 0f : value;
		}
	}
	public float _moveStrength = 0;
	
	public Vector3 direction;
	public float willpowerLimit;
	public float willpower
	{
		get{return _willpower;}
		set{_willpower = Mathf.Clamp(value, 0, willpowerLimit);}
	}
	[SerializeField]private float _willpower = 0;
	[SerializeField]private Collider _targetObj;
	public Vector3 target;
	public float targetDist;
	public float aggroRange;
	public float timeToReact;
	/// <summary>
	/// Never below 0; FixedUpdate lowers it by 0.1 per physics step.
	/// </summary>
	public float stagger
	{
		get{return _stagger;}
		set{_stagger = value < 0? 0 : value;}
	}
	[SerializeField]private float _stagger = 0;
	public bool frozen;
	public bool S_slow;
	public bool S_haste;
	public bool S_snow;
	public bool S_iced;
	public bool S_weak;
	public bool S_invencible;
	public bool instakill;

	public AudioSource audioSRC{get{return _audioSRC;} set{_audioSRC = value;}}
	public AudioSource _audioSRC;
	public AudioClip neveSFX{get{return _neveSFX;} set{_neveSFX = value;}}
	public AudioClip _neveSFX;
	public AudioClip freezeSFX{get{return _freezeSFX;} set{_freezeSFX = value;}}
	public AudioClip _freezeSFX;
	public AudioClip icebreakSFX{get{return _icebreakSFX;} set{_icebreakSFX = value;}}
	public AudioClip _icebreakSFX;
	public AudioClip somcarSFX{get{return _somcarSFX;} set{_somcarSFX = value;}}
	public AudioClip _somcarSFX;
	public AudioClip runSFX{get{return _runSFX;} set{_runSFX = value;}}
	public AudioClip _runSFX;
	public AudioClip hitSFX{get{return _hitSFX;} set{_hitSFX = value;}}
	public AudioClip _hitSFX;
	public AudioClip hiticeSFX{get{return _hiticeSFX;} set{_hiticeSFX = value;}}
	public AudioClip _hiticeSFX;
	public AudioClip swing1SFX{get{return _swing1SFX;} set{_swing1SFX = value;}}
	public AudioClip _swing1SFX;
	public AudioClip swing2SFX{get{return _swing2SFX;} set{_swing2SFX = value;}}
	public AudioClip _swing2SFX;
	public AudioClip spawnSFX{get{return _spawnSFX;} set{_spawnSFX = value;}}
	public AudioClip _spawnSFX;

	public Rigidbody thisRigidbody;
	public Transform thisTransform;
	public BaseChar prefab;
	public tk2dSpriteAnimationClip aniClip;
	public tk2dSpriteAnimator aniSprite;
	public SpriteHandler sprtHandler;
	public Collider targetObj 
	{
		get{return _targetObj;}
		set{_targetObj = value;}
	}
	public tk2dSprite iceSprite;
	public HealthBar HB;
	public GameObject atk_collider;
	public GameObject iceshards;

	public StateMachine fsm;
	public bool firstRun;
	public bool killed;

	/// <summary>
	/// Caches run before any Start, so startPosition and dragValue record the state before a
	/// subclass changes anything.
	/// </summary>
	void Awake() 
	{
		thisTransform = transform;
		thisRigidbody = rigidbody;
		audioSRC = this.GetComponent<AudioSource>();
		startPosition = thisTransform.position;
		dragValue = thisRigidbody.drag;
	}

	void Start () 
	{
		direction = Vector3.right;
		aniClip = new tk2dSpriteAnimationClip();
		aniSprite = this.GetComponent<tk2dSpriteAnimator>();
		originalTint = aniSprite.Sprite.color;
		sprtHandler = this.GetComponent<SpriteHandler>();
		sprtHandler.gaob = this;
		// fsm must exist before extraStart, where subclasses make their first changeState.
		fsm = new StateMachine ();
		// Zero becomes one life, so a single KillMe brings lifes to 0 and no respawn happens.
		if (lifes == 0) {
			lifes = 1;
		}
		// In the arena mode, damage through dmgMultiplier is zeroed and instakill is turned on.
		if (VarEvilArena.instance != null) {
			dmgMultiplier = 0f;
			instakill = true;
		} else {
			dmgMultiplier = 1f;
		}
		extraStart();
		// firstRun is set by OnEnable, so Spawn runs once per enable.
		if (firstRun) {
			Spawn();
			firstRun = false;
		}
	}

	void Update () 
	{
		extraUpdate();
	}

	void OnEnable()
	{
		firstRun = true;
	}
	
	void FixedUpdate() 
	{
		// Each step while frozen removes maxHealth × freezeDmg × dmgMultiplier, e.g. 1000 × 0.001
		// × 1 = 1. Health floors at 1, so freezing alone never kills.
		if (frozen) {
			health -= (maxHealth * freezeDmg * dmgMultiplier);
			if (health == 0) {
				health = 1;
			}
			if (frozenPercent == 0) {
				Unfreeze();
			}
		} 
		// Freeze builds by freezeValue per step while iced and decays by the same amount
		// otherwise; freezeValue 500 freezes after 20 iced steps.
		if (S_iced) {
			frozenPercent += freezeValue;
			if (frozenPercent == 10000) {
				Freeze();
			}
		} else {
			frozenPercent -= freezeValue;
		}
		
		fsm.Update ();
		stagger = stagger - 0.1f;
		if(checkWalls == true){
			// Until endCheck passes, position is held within the map's Left–Right range on x and
			// Bottom–Top range on z.
			thisTransform.position = new Vector3(Mathf.Clamp(thisTransform.position.x, MapControl.instance.Left, MapControl.instance.Right),thisTransform.position.y,Mathf.Clamp(thisTransform.position.z, MapControl.instance.Bottom, MapControl.instance.Top));
			if(endCheck < Time.time){
				checkWalls = false;
			}
		}
		extraFixedUpdate();
	}

	public virtual void extraStart()
	{
	}

	public virtual void extraUpdate()
	{
	}

	public virtual void extraFixedUpdate()
	{
	}

	/// <summary>
	/// The default reaction applies full damage with no cooldown. It pushes the body when stagger
	/// meets a roll of 0 to 99, so stagger 100 always pushes.
	/// </summary>
	public virtual void ReactAttack(Vector3 dir, int force, int damage, int staggerval, int criticalChance, GameObject attacker)
	{
		direction = -dir;
		health = health - damage;
		stagger = stagger + staggerval;
		
		if (stagger >= Random.Range(0, 100)) {
			stagger = 0;
			rigidbody.AddForce(dir * force);
		}
	}
	
	public virtual void FallBack ()
	{
	}
	
	/// <summary>
	/// Tweens the ice sprite from a random offset back to its place. ht is replaced, so a later
	/// colour tween completes this one first.
	/// </summary>
	public IEnumerator IceShake()
	{
		yield return new WaitForSeconds(0.01f);
		ht = Holoville.HOTween.HOTween.From(iceSprite.transform,0.3f,new TweenParms().Prop("localPosition", new Vector3(Random.Range(-16,16), 0, Random.Range(-10,10))).Ease(EaseType.EaseInElastic));
	}

	public virtual void KillMe()
	{
		// The killed flag keeps repeated lethal hits from leaving more than one corpse or respawn.
		if(killed == false){
			killed = true;
			GameObject go;
			go = (GameObject)Instantiate(corpse, thisTransform.position, thisTransform.rotation);
			go.AddComponent<AudioSource>();
			go.GetComponent<AudioSource>().PlayOneShot(corpseSFX);
			go.transform.parent = GameManager.instance.corpos.transform;
			lifes = lifes - 1;
			
			// The copy respawns at the original spawn point and carries over lives, target,
			// parent, damage mode and, for BR_Controller, its melee setting.
			if (lifes > 0 && prefab != null) {
				BaseChar a_instance = (BaseChar)Instantiate (prefab, startPosition, thisTransform.rotation);
				a_instance.prefab = prefab;
				a_instance.lifes = lifes;
				a_instance.targetObj = targetObj;
				a_instance.transform.parent = thisTransform.parent;
				a_instance.dmgMultiplier = dmgMultiplier;
				a_instance.instakill = instakill;
				a_instance.killed = false;
				if(a_instance.GetType() == typeof(BR_Controller)){
					a_instance.GetComponent<BR_Controller>().BoneRangerMelee = this.GetComponent<BR_Controller>().BoneRangerMelee;
				}
			}
			if (VarSurvival.instance != null) {
				VarSurvival.instance.enemyUpdate (points, this);
			}
			Destroy (this.gameObject);
		}
	}
	
	/// <summary>
	/// tweenTime and tints are shared fields, so two calls in the same frame both tween with the
	/// later call's values.
	/// </summary>
	public void ChangeColor(Color dif, float time)
	{
		tweenTime = time;
		tints = dif;
		StartCoroutine(ChangeTween());
	}

	public float tweenTime;
	public Tweener ht;
	/// <summary>
	/// Waits a frame, finishes any running tween so only one drives ht, then fades the sprite to
	/// tints.
	/// </summary>
	public IEnumerator ChangeTween()
	{
		yield return null;
		if(ht != null){
			ht.Complete();
		}
		ht = HOTween.To(aniSprite.Sprite, tweenTime, new TweenParms().Prop("color", tints).Ease(EaseType.EaseOutExpo));
	}
	
	public void FlashChangeColor(Color dif, float time)
	{
		tweenTime = time;
		tints = dif;
		StartCoroutine(FlashTween());
	}

	/// <summary>
	/// From sets the sprite to tints and eases back to its current colour, giving a flash. Waiting
	/// two frames lets the completed tween settle before the start colour is read.
	/// </summary>
	public IEnumerator FlashTween()
	{
		yield return null;
		if(ht != null){
			ht.Complete();
		}
		yield return null;
		ht = HOTween.From(aniSprite.Sprite, tweenTime, new TweenParms().Prop("color", tints).Ease(EaseType.EaseOutExpo));
	}
		
	public virtual void Spawn(){	}
		
	/// <summary>
	/// The sprite starts fully transparent and aggroRange is 0, so distance checks fail while
	/// spawning. Both are restored, with the fade to white, after 1 second plus timeToReact.
	/// </summary>
	public IEnumerator Portal()
	{
		aniSprite.Sprite.color = alphaTint;
		float savedAggroRange = aggroRange;
		aggroRange = 0;
		CommonScripts.CreateObjectFromResource("AI/portal", thisTransform.position + new Vector3(0, 50, 0), Quaternion.Euler(15,290,0));
		yield return new WaitForSeconds(1);
		ChangeColor(Color.white,2);
		audioSRC.PlayOneShot(spawnSFX);
		yield return new WaitForSeconds(timeToReact);
		aggroRange = savedAggroRange;
	}
		
	public virtual void Unfreeze()
	{
		if(frozen) {
			frozen = false;
			frozenPercent = 0;
			renderer.enabled = true;
			iceSprite.renderer.enabled = false;
			audioSRC.PlayOneShot(icebreakSFX);
			Instantiate(iceshards, thisTransform.position, Quaternion.identity);
		}
	}
	
	public virtual void Freeze()
	{
		if(!frozen) {
			frozen = true;
			frozenPercent = 10000;
			// The one-second meleeCooldown delays the first ice hit that BB_Controller's Idle
			// triggers while frozen.
			meleeCooldown = Time.time + 1f;
			renderer.enabled = false;
			iceSprite.renderer.enabled = true;
			audioSRC.PlayOneShot(freezeSFX);		
		}
	}
}
