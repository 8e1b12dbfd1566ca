// What a survival level's scene holds, built part by part as the editor would, and a finger on its on-screen buttons.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class ArenaLevel
{
	public GameManager gm;
	public MusicManager music;
	public MapControl map;
	public SaveManager save;
	public Camera cam;
	public CameraFollow follow;
	public InGameGUI gui;
	public Camera guiCam;
	public GB_joystick joystick;
	public GB_attack attack;
	public GB_defend defend;
	public GB_specialattack special;
	public GB_transform transformButton;
	public GB_pause pause;
	public ButtonSpecialAttack oldSpecial;
	public ButtonTransform oldTransform;
	public Pig_Controller pig;
	// Templates (prefabs, not live): VarSurvival and Spawn make the live copies.
	public BB_Controller boneBomb;
	public BR_Controller boneRanger;
	public VarSurvival survival;
	public MB_Controller minion;
	public VarTutorial tutorial;
	public WaveManager waves;

	readonly Dictionary<GameObject, int> fingers = new Dictionary<GameObject, int>();
	bool stickDown;
	Vector2 stickAt;

	// The whole survival level, in scene order; frames are the caller's to run.
	public static ArenaLevel Survival()
	{
		ArenaLevel l = Fight();
		l.AddSurvival(100, new Vector3(-768f, 0f, 768f), new Vector3(768f, 0f, 768f), new Vector3(-768f, 0f, -768f), new Vector3(768f, 0f, -768f));
		return l;
	}

	// The level without its mode: managers, map, pig, cameras, buttons and the enemy templates, none live yet.
	public static ArenaLevel Fight()
	{
		ArenaLevel l = new ArenaLevel();
		l.RegisterResources();
		l.AddSaveManager();
		l.AddGameManager(1, 1, 10);
		l.AddMusic();
		l.AddMap();
		l.AddPig(Vector3.zero);
		l.AddCamera();
		l.AddGUI();
		l.MakeBoneBomb();
		l.MakeBoneRanger();
		return l;
	}

	// ---- managers ----

	public GameManager AddGameManager(int level, int dimension, int variable)
	{
		gm = new GameObject("GameManager").AddComponent<GameManager>();
		gm.level = level;
		gm.dimension = dimension;
		gm.variable = variable;
		gm.TransformedSFX = Sound("transformed", 4f);
		gm.player = pig;
		return gm;
	}

	public MusicManager AddMusic()
	{
		GameObject go = new GameObject("MusicManager");
		AudioSource src = go.AddComponent<AudioSource>();
		src.clip = Sound("music", 90f);
		src.loop = true;
		music = go.AddComponent<MusicManager>();
		src.Play();
		return music;
	}

	// The walkable bounds, and walls around the arena that stop thrown bones.
	public MapControl AddMap()
	{
		GameObject go = new GameObject("MapControl");
		map = go.AddComponent<MapControl>();
		map.Left = map.Bottom = -992f;
		map.Right = map.Top = 992f;
		for (int i = 0; i < 4; i++)
		{
			Vector3 at = i < 2 ? new Vector3(i == 0 ? -1056f : 1056f, 0f, 0f) : new Vector3(0f, 0f, i == 2 ? -1056f : 1056f);
			BoxCollider wall = Child(go, "Wall", at).AddComponent<BoxCollider>();
			wall.size = i < 2 ? new Vector3(64f, 400f, 2176f) : new Vector3(2176f, 400f, 64f);
		}
		return map;
	}

	// From the "GameSaving" prefab, unless one lives on from an earlier scene.
	public SaveManager AddSaveManager()
	{
		GameObject prefab = Engine.Prefab("GameSaving");
		prefab.AddComponent<SaveManager>();
		Engine.Register("GameSaving", prefab);
		if (SaveManager.instance == null)
			CommonScripts.CreateObjectFromResource("GameSaving", Vector3.zero, Quaternion.identity);
		save = SaveManager.instance;
		return save;
	}

	// The prefabs the level loads by path: art placeholders, the score text, the Sucatas helper and the bone.
	public void RegisterResources()
	{
		Engine.Register("AI/portal", Placeholder("portal"));
		Engine.Register("AI/shockwave", Placeholder("shockwave"));
		Engine.Register("Graphics/CriticalHit", Placeholder("CriticalHit"));
		GameObject score = Engine.Prefab("ScoreText");
		score.AddComponent<tk2dTextMesh>();
		Engine.Register("AI/ScoreText", score);

		GameObject sucatas = Engine.Prefab("Sucatas");
		SucatasRumble rumble = sucatas.AddComponent<SucatasRumble>();
		rumble.thisSprt = sucatas.AddComponent<tk2dSprite>();
		rumble.thisSprt.Collection = new tk2dSpriteCollectionData("Sucatas_Anim_0000", "Sucatas_Anim_0001");
		rumble.SFX1 = Sound("rumble", 0.3f);
		sucatas.AddComponent<AudioSource>();
		Engine.Register("AI/Sucatas", sucatas);

		GameObject bone = Engine.Prefab("Throw_Bone");
		Rigidbody rb = bone.AddComponent<Rigidbody>();
		rb.mass = 0.1f;
		rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		bone.AddComponent<SphereCollider>().radius = 12f;
		bone.AddComponent<AudioSource>().clip = Sound("bone", 0.5f);
		bone.AddComponent<tk2dSprite>();
		bone.AddComponent<Bone_Controller>();
		Engine.Register("AI/Throw_Bone", bone);
	}

	// ---- cameras and buttons ----

	// Looks down from height 700 (screen up is world +z) and follows the pig.
	public CameraFollow AddCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.SetActive(false);
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0f, 700f, 0f);
		go.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		cam = go.AddComponent<Camera>();
		go.AddComponent<tk2dCamera>();
		follow = go.AddComponent<CameraFollow>();
		follow.left = -1024;
		follow.right = 1024;
		follow.bottom = -664;
		follow.top = 664;
		go.SetActive(true);
		return follow;
	}

	// The GUI camera, far above the arena and looking along +z, with the on-screen buttons, the shaded backdrop and
	// the end panels. Its buttons read GameManager.instance.player as they start.
	public InGameGUI AddGUI()
	{
		GameObject root = new GameObject("GUI Camera");
		root.SetActive(false);
		root.transform.position = new Vector3(0f, 10000f, 0f);
		guiCam = root.AddComponent<Camera>();
		root.AddComponent<tk2dCamera>();
		gui = root.AddComponent<InGameGUI>();

		GameObject stick = Button(root, "Joystick", new Vector3(-480f, -200f, 100f), 240f);
		GameObject knob = Child(stick, "Knob", Vector3.zero);
		knob.AddComponent<tk2dSprite>();
		knob.SetActive(false);
		joystick = stick.AddComponent<GB_joystick>();
		attack = Button(root, "Attack", new Vector3(520f, -240f, 100f), 120f, "b_attack_normal", "b_attack_over").AddComponent<GB_attack>();
		GameObject guard = Button(root, "Defend", new Vector3(380f, -280f, 100f), 120f, "b_defend_normal", "b_defend_over");
		tk2dSprite dodge = Child(guard, "Dodge", Vector3.zero).AddComponent<tk2dSprite>();
		dodge.scale = new Vector3(480f, 480f, 480f);
		defend = guard.AddComponent<GB_defend>();
		defend.dodgesprt = dodge;
		special = Button(root, "Special", new Vector3(520f, -90f, 100f), 120f, "b_special_normal", "b_special_over", "b_transspecial_normal", "b_transspecial_over").AddComponent<GB_specialattack>();
		// The transform button sits where the tutorial looks it up, beside its twin in the hidden OUYA layout.
		GameObject corner = Child(root, "Anchor (LowerRight)", Vector3.zero);
		transformButton = Button(Child(corner, "Normal", Vector3.zero), "Button - transform", new Vector3(380f, -130f, 100f), 120f, "b_trans_empty", "b_trans_normal", "b_trans_over").AddComponent<GB_transform>();
		GameObject ouya = Child(corner, "Ouya", Vector3.zero);
		ouya.SetActive(false);
		Button(ouya, "Button - transform", new Vector3(380f, -130f, 100f), 120f).AddComponent<GB_transform>();
		pause = Button(root, "Pause", new Vector3(580f, 300f, 100f), 80f).AddComponent<GB_pause>();
		gui.pausebutton = pause.gameObject;
		gui.shadedback = Child(root, "ShadedBack", new Vector3(0f, 800f, 50f));
		gui.shadedback.AddComponent<tk2dSprite>();
		if (gm != null)
		{
			gm.pausePanel = Panel(root, "PausePanel");
			gm.victoryPanel = Panel(root, "VictoryPanel");
			gm.defeatPanel = Panel(root, "DefeatPanel");
		}
		root.SetActive(true);
		return gui;
	}

	// The older tap buttons (special attack and transform on tk2dAnimatedSprites), beside the others; not in Survival().
	public void AddOldButtons()
	{
		GameObject root = gui.gameObject;
		root.SetActive(false);
		tk2dSpriteAnimation lib = Library(Loop("b_special_normal"), Loop("b_special_over"), Loop("b_trans_normal"), Loop("b_trans_over"));
		GameObject s = Child(root, "OldSpecial", new Vector3(520f, 60f, 100f));
		s.AddComponent<tk2dAnimatedSprite>().Library = lib;
		s.AddComponent<BoxCollider>().size = new Vector3(120f, 120f, 1f);
		oldSpecial = s.AddComponent<ButtonSpecialAttack>();
		GameObject t = Child(root, "OldTransform", new Vector3(380f, 20f, 100f));
		t.AddComponent<tk2dAnimatedSprite>().Library = lib;
		t.AddComponent<BoxCollider>().size = new Vector3(120f, 120f, 1f);
		oldTransform = t.AddComponent<ButtonTransform>();
		root.SetActive(true);
	}

	// The victory panel's drop-in effect: its sprite and particles, and the panel's backdrop it fades in.
	public WinningEffect AddWinningEffect()
	{
		GameObject go = Child(gm.victoryPanel, "WinningEffect", Vector3.zero);
		go.AddComponent<tk2dSprite>().scale = new Vector3(512f, 512f, 1f);
		go.AddComponent<ParticleSystem>();
		WinningEffect fx = go.AddComponent<WinningEffect>();
		fx.bg = gm.victoryPanel.AddComponent<tk2dSprite>();
		fx.c = new Color(0f, 0f, 0f, 0f);
		return fx;
	}

	// ---- characters ----

	// The pig, GameManager's player: body collider (pigcol), hitbox, ice, both forms' sprites and clips.
	public Pig_Controller AddPig(Vector3 position)
	{
		GameObject go = new GameObject("Pig");
		go.SetActive(false);
		go.tag = "Player";
		go.transform.position = position;
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.drag = 10f;
		rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		tk2dSpriteAnimator anim = go.AddComponent<tk2dSpriteAnimator>();
		go.AddComponent<SpriteHandler>();
		go.AddComponent<AudioSource>();
		SetField(go.AddComponent<FastPropagator>(), "_value", 10f);
		pig = go.AddComponent<Pig_Controller>();

		pig.basePig = sprite.Collection = new tk2dSpriteCollectionData("pig_0", "pig_1");
		pig.specialPig = new tk2dSpriteCollectionData("sucataw_0", "sucataw_1");
		pig.basePigAnim = anim.Library = Library(Loop("idle_R"), Loop("run_R"), Loop("def_R"), Once("idle2", 8, 1), Once("dodge_R", 4),
			Once("melee_R", 5, 2), Once("trans_R", 8), Once("detrans_R", 6), Once("react_R", 4), Once("death", 10));
		pig.specialPigAnim = Library(Loop("idle_R"), Loop("run_R"), Loop("def_R"), Once("atk_R", 5, 2), Once("aoe_R", 6, 3), Once("react_R", 4));

		GameObject body = Child(go, "PigCollider", Vector3.zero);
		body.tag = "Player";
		pig.pigcol = body.AddComponent<CapsuleCollider>();
		pig.pigcol.center = new Vector3(0f, 50f, 0f);
		pig.pigcol.radius = 32f;
		pig.pigcol.height = 100f;

		GameObject hitbox = Child(go, "Hitbox", Vector3.zero);
		hitbox.SetActive(false);
		SphereCollider reach = hitbox.AddComponent<SphereCollider>();
		reach.isTrigger = true;
		reach.center = new Vector3(0f, 50f, 0f);
		reach.radius = 45f;
		hitbox.AddComponent<DealDamage>().pushDistance = 50;
		pig.atk_collider = hitbox;
		pig.iceSprite = Ice(go);
		pig.iceshards = Placeholder("IceShards");
		pig.corpse = Placeholder("PigCorpse");

		pig.maxHealth = 1000f;
		pig.health = 1000f;
		pig.lifes = 1;
		pig.willpowerLimit = 500f;
		pig.moveStrength = 300f;
		pig.meleeDMG = 100;
		pig.meleeStagger = 30;
		pig.meleeRange = 60f;
		pig.meleeCooldownTime = 0.35f;
		pig.hitCooldownTime = 0.5f;
		pig.criticalChanceMelee = 10;
		pig.defenseModifier = 0.25f;
		pig.dodgeCooldownTime = 2f;
		pig.dodgeStrength = 60f;
		pig.fpsmultiplier = 1f;
		pig.freezeValue = 100;
		pig.freezeDmg = 0.0005f;
		pig.freezeHits = 4f;
		pig.SucatasCooldownTime = 10f;
		pig.PS1moveStrength = 350f;
		pig.PS1meleeDmg = 180;
		pig.PS1meleeStagger = 50;
		pig.PS1meleeRange = 70f;
		pig.PS1meleeCooldownTime = 0.3f;
		pig.PS1meleeWpCost = 10;
		pig.PS1dmgAOE = 150;
		pig.PS1AOEStagger = 60;
		pig.PS1rangeAOE = pig.PS1rangemaxAOE = 250f;
		pig.PS1rangeminAOE = 50f;
		pig.PS1forceminAOE = 60f;
		pig.PS1forcemaxAOE = 20f;
		pig.PS1cooldownAOETime = 2f;
		pig.PS1wpCostAOE = 40;
		pig.criticalChanceP1Aoe = 10;
		pig.criticalChanceP1Melee = 20;

		if (gm != null)
			gm.player = pig;
		go.SetActive(true);
		return pig;
	}

	public BB_Controller MakeBoneBomb()
	{
		boneBomb = Enemy<BB_Controller>("BoneBomb", Library(Loop("idle_R"), Loop("run_R"), Once("idle2", 10), Once("jump_R", 5),
			Once("rjump_R", 4), Once("mattack_R", 5, 2), Once("react_R", 4)));
		boneBomb.maxHealth = boneBomb.health = 400f;
		boneBomb.moveStrength = 200f;
		boneBomb.meleeDMG = 60;
		boneBomb.meleeStagger = 20;
		boneBomb.points = 10;
		boneBomb.jumpStrength = 25f;
		boneBomb.BBmeleeCooldownTime = new Vector2(1.5f, 3f);
		boneBomb.percHealthExplo = 0.25f;
		boneBomb.explosionDMG = 150;
		boneBomb.explosionTicks = 4;
		boneBomb.explosionRange = 200f;
		boneBomb.kamikazeSpeed = 300f;
		GameObject blast = Child(boneBomb.gameObject, "Explosion", Vector3.zero);
		blast.SetActive(false);
		boneBomb.goExplosion = blast.AddComponent<ParticleSystem>();
		return boneBomb;
	}

	public BR_Controller MakeBoneRanger()
	{
		boneRanger = Enemy<BR_Controller>("BoneRanger", Library(Loop("idle_R"), Loop("run_R"), Once("idle2", 10), Once("melee_R", 5, 2),
			Once("throw_R", 6, 3), Once("react_R", 4)));
		boneRanger.maxHealth = boneRanger.health = 300f;
		boneRanger.moveStrength = 180f;
		boneRanger.meleeDMG = 50;
		boneRanger.meleeStagger = 20;
		boneRanger.points = 15;
		boneRanger.distThrow = 450f;
		boneRanger.distMelee = 125f;
		boneRanger.rangedRange = 60f;
		boneRanger.rangedDMG = 40;
		boneRanger.attacksCooldownTime = new Vector2(1.5f, 3f);
		boneRanger.fleeStrength = 300f;
		boneRanger.fleePercHealth = 0.3f;
		boneRanger.hidetime = 2f;
		return boneRanger;
	}

	// A live copy of a template at a point, named as the template and aimed at the pig.
	public T Spawn<T>(T template, Vector3 position) where T : BaseChar
	{
		T e = (T)Object.Instantiate(template, position, Quaternion.identity);
		e.name = template.name;
		if (pig != null)
			e.targetObj = pig.pigcol;
		return e;
	}

	// The breakable statue: an enemy's body and health bar that never moves, with its two break clips.
	public Statue_Controller AddStatue(Vector3 position, float health)
	{
		Statue_Controller s = Enemy<Statue_Controller>("Statue", Library(Once("Statue - broken", 1), Once("Estatua Sucatas - Shattered", 6)));
		s.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		s.maxHealth = s.health = health;
		return Spawn(s, position);
	}

	// The kicking scientist: a trigger of the given reach round him, and his sheet of sprites, the kick among them.
	public CientistaKick AddScientist(Vector3 position, float reach)
	{
		GameObject go = new GameObject("Cientista");
		go.SetActive(false);
		go.transform.position = position;
		SphereCollider zone = go.AddComponent<SphereCollider>();
		zone.isTrigger = true;
		zone.center = new Vector3(0f, 50f, 0f);
		zone.radius = reach;
		string[] sheet = new string[90];
		for (int i = 0; i < sheet.Length; i++)
			sheet[i] = "Cientista_" + i;
		sheet[89] = "Cientista Kick";
		CientistaKick kick = go.AddComponent<CientistaKick>();
		kick.thisSprt = go.AddComponent<tk2dSprite>();
		kick.thisSprt.Collection = new tk2dSpriteCollectionData(sheet);
		kick.pushDistance = 30f;
		kick.dmgDeal = 50;
		kick.hazardCooldown = 1f;
		kick.kickSFX = Sound("kick", 0.5f);
		kick.laughSFX = Sound("laugh", 2f);
		kick.moanSFX = Sound("moan", 2f);
		go.SetActive(true);
		return kick;
	}

	public VarSurvival AddSurvival(int maxPoints, params Vector3[] spawnAt)
	{
		GameObject go = new GameObject("VarSurvival");
		survival = go.AddComponent<VarSurvival>();
		survival.enemyTypes = new List<BaseChar> { boneBomb, boneRanger };
		survival.spawnPoints = new List<GameObject>();
		foreach (Vector3 p in spawnAt)
			survival.spawnPoints.Add(Child(go, "SpawnPoint", p));
		survival.maxPoints = maxPoints;
		survival.spawnCooldown = 3f;
		survival.enemyLimit = 4;
		return survival;
	}

	// The tutorial minion (a template): solid until released, it swings on its run clip's event frame.
	public MB_Controller MakeMinion()
	{
		minion = Enemy<MB_Controller>("Minion", Library(Loop("idle_R"), Clip("run_R", 4, tk2dSpriteAnimationClip.WrapMode.Loop, 2)));
		minion.maxHealth = minion.health = 100f;
		minion.moveStrength = 100f;
		minion.meleeDMG = 10;
		return minion;
	}

	// The tutorial: its waves of minions standing solid and unaimed until released (one array of points a wave), the
	// scientist far up the arena, and five explanation boxes on the GUI, hidden.
	public VarTutorial AddTutorial(params Vector3[][] waveAt)
	{
		if (minion == null)
			MakeMinion();
		GameObject go = new GameObject("VarTutorial");
		go.SetActive(false);
		tutorial = go.AddComponent<VarTutorial>();
		tutorial.waveList = new List<GameObject>();
		foreach (Vector3[] wave in waveAt)
		{
			GameObject group = Child(go, "Wave", Vector3.zero);
			tutorial.waveList.Add(group);
			foreach (Vector3 p in wave)
			{
				MB_Controller m = Spawn(minion, p);
				m.targetObj = null;
				m.transform.parent = group.transform;
			}
		}
		tutorial.science = AddScientist(new Vector3(0f, 0f, 900f), 100f);
		tutorial.tutorialNormal = new List<tk2dSlicedSprite>();
		tutorial.tutorialOuya = new List<tk2dSlicedSprite>();
		for (int i = 0; i < 5; i++)
		{
			GameObject box = Child(gui.gameObject, "Tutorial " + i, new Vector3(0f, 0f, 30f));
			tutorial.tutorialNormal.Add(box.AddComponent<tk2dSlicedSprite>());
			box.SetActive(false);
		}
		tutorial.skipDelay = 1f;
		go.SetActive(true);
		return tutorial;
	}

	// Wave mode: a wave under the WaveManager (made on the first call), hidden until released, with live enemies.
	public List<T> AddWave<T>(T template, params Vector3[] at) where T : BaseChar
	{
		if (waves == null)
		{
			waves = new GameObject("WaveManager").AddComponent<WaveManager>();
			waves.waveList = new List<GameObject>();
		}
		GameObject group = Child(waves.gameObject, "Wave", Vector3.zero);
		group.SetActive(false);
		waves.waveList.Add(group);
		List<T> list = new List<T>();
		foreach (Vector3 p in at)
		{
			T e = Spawn(template, p);
			e.transform.parent = group.transform;
			list.Add(e);
		}
		return list;
	}

	// Clash Time: the time limit beside the waves, and the prefab of its counter.
	public VarTimeLimit AddTimeLimit(float seconds)
	{
		GameObject counter = Engine.Prefab("timecounter");
		counter.AddComponent<tk2dTextMesh>();
		Engine.Register("AI/timecounter", counter);
		VarTimeLimit limit = waves.gameObject.AddComponent<VarTimeLimit>();
		limit.timeLimit = seconds;
		return limit;
	}

	// ---- fingers on the buttons (each button its own finger, from 1 up; a frame must pass between press and release) ----

	public Vector2 ScreenPoint(Component button)
	{
		return guiCam.WorldToScreenPoint(button.transform.position);
	}

	public void Press(Component button)
	{
		Engine.Touch(Finger(button), ScreenPoint(button), TouchPhase.Began);
	}

	public void Release(Component button)
	{
		Engine.Touch(Finger(button), ScreenPoint(button), TouchPhase.Ended);
	}

	// Press, one frame, release, one frame.
	public void Tap(Component button)
	{
		Press(button);
		Engine.Frame();
		Release(button);
		Engine.Frame();
	}

	// The stick pushed towards a direction on the ground (x, z): down on the first call, sliding after.
	public void Steer(Vector3 direction)
	{
		Vector3 d = new Vector3(direction.x, direction.z, 0f).normalized * 60f;
		stickAt = ScreenPoint(joystick) + (Vector2)d;
		Engine.Touch(Finger(joystick), stickAt, stickDown ? TouchPhase.Moved : TouchPhase.Began);
		stickDown = true;
	}

	public void ReleaseStick()
	{
		Engine.Touch(Finger(joystick), stickAt, TouchPhase.Ended);
		stickDown = false;
	}

	int Finger(Component button)
	{
		int id;
		if (!fingers.TryGetValue(button.gameObject, out id))
			fingers[button.gameObject] = id = fingers.Count + 1;
		return id;
	}

	// ---- placeholders ----

	T Enemy<T>(string name, tk2dSpriteAnimation lib) where T : BaseChar
	{
		GameObject go = Engine.Prefab(name);
		go.tag = "Enemy";
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.drag = 10f;
		rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		go.AddComponent<tk2dSprite>().Collection = new tk2dSpriteCollectionData(name + "_0");
		go.AddComponent<tk2dSpriteAnimator>().Library = lib;
		go.AddComponent<SpriteHandler>();
		go.AddComponent<AudioSource>();
		go.AddComponent<FastPropagator>().block = true;
		T e = go.AddComponent<T>();

		GameObject body = Child(go, "Body", Vector3.zero);
		body.tag = "Enemy";
		CapsuleCollider capsule = body.AddComponent<CapsuleCollider>();
		capsule.center = new Vector3(0f, 50f, 0f);
		capsule.radius = 30f;
		capsule.height = 100f;
		GameObject trigger = Child(go, "Trigger", Vector3.zero);
		trigger.tag = "Enemy";
		SphereCollider hurt = trigger.AddComponent<SphereCollider>();
		hurt.isTrigger = true;
		hurt.center = new Vector3(0f, 50f, 0f);
		hurt.radius = 40f;

		GameObject hitbox = Child(go, "Hitbox", Vector3.zero);
		hitbox.SetActive(false);
		SphereCollider reach = hitbox.AddComponent<SphereCollider>();
		reach.isTrigger = true;
		reach.center = new Vector3(0f, 50f, 0f);
		reach.radius = 40f;
		EnemyDeal deal = hitbox.AddComponent<EnemyDeal>();
		deal.pushDistance = 40;
		deal.bc = e;
		e.atk_collider = hitbox;

		GameObject bar = Child(go, "HealthBar", new Vector3(0f, 120f, 60f));
		bar.AddComponent<tk2dSprite>().scale = new Vector3(64f, 6f, 1f);
		e.HB = bar.AddComponent<HealthBar>();
		e.iceSprite = Ice(go);
		e.iceshards = Placeholder("IceShards");
		e.corpse = Placeholder(name + "Corpse");

		e.lifes = 1;
		e.meleeRange = 50f;
		e.aggroRange = 3000f;
		e.timeToReact = 0.5f;
		e.hitCooldownTime = 0.3f;
		e.freezeValue = 100;
		e.freezeDmg = 0.0005f;
		e.freezeHits = 4f;
		return e;
	}

	static tk2dSprite Ice(GameObject owner)
	{
		GameObject ice = Child(owner, "Ice", Vector3.zero);
		ice.AddComponent<Renderer>().enabled = false;
		return ice.AddComponent<tk2dSprite>();
	}

	static GameObject Button(GameObject gui, string name, Vector3 at, float size, params string[] clips)
	{
		GameObject b = Child(gui, name, at);
		b.AddComponent<tk2dSprite>();
		tk2dSpriteAnimationClip[] lib = new tk2dSpriteAnimationClip[clips.Length];
		for (int i = 0; i < clips.Length; i++)
			lib[i] = Loop(clips[i]);
		b.AddComponent<tk2dSpriteAnimator>().Library = Library(lib);
		b.AddComponent<BoxCollider>().size = new Vector3(size, size, 1f);
		return b;
	}

	static GameObject Panel(GameObject gui, string name)
	{
		GameObject p = Child(gui, name, new Vector3(0f, 0f, 40f));
		p.SetActive(false);
		return p;
	}

	// A blank prefab holding only a sprite.
	public static GameObject Placeholder(string name)
	{
		GameObject p = Engine.Prefab(name);
		p.AddComponent<tk2dSprite>();
		return p;
	}

	// Made under parent at once, so it takes the parent's state (asset, inactive) before its components come.
	public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject c = new GameObject(name);
		c.transform.parent = parent.transform;
		c.transform.localPosition = localPosition;
		return c;
	}

	public static AudioClip Sound(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	public static tk2dSpriteAnimation Library(params tk2dSpriteAnimationClip[] clips)
	{
		return new tk2dSpriteAnimation(clips);
	}

	// Four frames at 10 fps, looping.
	public static tk2dSpriteAnimationClip Loop(string name)
	{
		return Clip(name, 4, tk2dSpriteAnimationClip.WrapMode.Loop, -1);
	}

	// Played once at 10 fps (frames / 10 seconds); eventFrame, when given, triggers the clip's event.
	public static tk2dSpriteAnimationClip Once(string name, int frames, int eventFrame = -1)
	{
		return Clip(name, frames, tk2dSpriteAnimationClip.WrapMode.Once, eventFrame);
	}

	static tk2dSpriteAnimationClip Clip(string name, int frames, tk2dSpriteAnimationClip.WrapMode wrap, int eventFrame)
	{
		tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip { name = name, fps = 10f, wrapMode = wrap };
		clip.frames = new tk2dSpriteAnimationFrame[frames];
		for (int i = 0; i < frames; i++)
			clip.frames[i] = new tk2dSpriteAnimationFrame { spriteId = 0, triggerEvent = i == eventFrame };
		return clip;
	}

	// An inspector value the script keeps private ([SerializeField]).
	public static void SetField(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}
