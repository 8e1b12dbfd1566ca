/*
 * Runs a survival mode in which FixedUpdate spawns enemies on a cooldown up to enemyLimit,
 * choosing each type by a weighted random draw. Each spawn adds to its type's weight in used, and
 * enemyUpdate removes from it while adding points and lowering enemyCount. Setting points runs
 * CheckPoints, which saves a new best score and redraws the score text built in Start. Every 0.2 s
 * checkForWin ends the game when the player's health reaches 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class VarSurvival : MonoBehaviour 
{	
	public int _points;
	/// <summary>
	/// Assigning through this property triggers CheckPoints; writing _points directly does not.
	/// </summary>
	public int points
	{
		get { return _points; }
		set
		{
			_points = value;
			CheckPoints ();
		}
	}
	
	public List<BaseChar> enemyTypes;
	public List<GameObject> spawnPoints;
	/// <summary>
	/// Per-type weights parallel to enemyTypes, starting at 1, raised by one per spawn and lowered
	/// by one per enemyUpdate, never below 0.
	/// </summary>
	public int[] used;
	
	public GameObject enemyHolder;
	
	public int maxPoints;
	public int bestScore;
	
	private float privatecooldown;
	public float spawnCooldown;
	public int enemyCount;
	public int enemyLimit;
	
	public GameObject ScoreObj;
	public tk2dTextMesh ScoreScreen;
	public Color wincolor;
	
	Quaternion EnemyRot;
	
	
	private static VarSurvival _instance;
	public static VarSurvival instance
	{
		get { return _instance; }
		set { _instance = value; }
	}
	void Awake()
	{
		_instance = this;
	}
	void Start () 
	{
		wincolor = new Color (0.25f, 1f, 0.33f, 1f);
		
		used = new int[enemyTypes.Count];
		
		for (int i = 0; i < used.Length; i++)
		{
			used[i] = 1;
		}
		
		EnemyRot = GameManager.instance.player.transform.rotation;
		
		enemyHolder = new GameObject();
		
		GameObject Anchor = new GameObject("Anchor");
		Anchor.transform.parent = InGameGUI.instance.transform;
		tk2dCameraAnchor Anch = Anchor.AddComponent<tk2dCameraAnchor>();
		Anch.AnchorCamera = InGameGUI.instance.GetComponent<Camera>();
		Anch.AnchorPoint = tk2dBaseSprite.Anchor.UpperCenter;
		
		ScoreObj = CommonScripts.CreateObjectFromResource("AI/ScoreText", Vector3.zero, Quaternion.identity);
		ScoreObj.transform.parent = Anchor.transform;
		if(GameObject.Find("OuyaGameObject") != null)
			ScoreObj.transform.localPosition = new Vector3 (0f, -68f, 0f);
		else
			ScoreObj.transform.localPosition = new Vector3 (0f, -48f, 0f);
		Anchor.transform.localRotation = Quaternion.identity;
		ScoreObj.name = "ScoreText";
		
		ScoreScreen = ScoreObj.GetComponentInChildren<tk2dTextMesh>();
		
		
		privatecooldown = Time.time + spawnCooldown;
		bestScore = SaveManager.instance.D1points [GameManager.instance.level -1];
		// A self-assignment whose only effect is running the setter, so the score text is drawn at
		// start.
		points = points;
		
		InvokeRepeating("checkForWin", 0.001f, 0.2f);
	}
	
	void FixedUpdate () 
	{
		// Spawning pauses at enemyLimit and stops once the game is won or lost; the next spawn is
		// due spawnCooldown seconds later.
		if(Time.time >= privatecooldown && enemyCount < enemyLimit && !GameManager.instance.lost && !GameManager.instance.win)
		{
			privatecooldown = Time.time + spawnCooldown;
			SpawnCreep();
			
		}
	}
	
	public void enemyUpdate(int p, object o) 
	{
		for (int i=0; i<enemyTypes.Count; i++)
		{
			// Matches on exact runtime type, comparing against the types of the prefabs in
			// enemyTypes.
			if (o.GetType() == enemyTypes[i].GetType())
			{
				used[i] = Mathf.Max(0, used[i] - 1);
			}	
		}
		points += p;
		enemyCount--;
	}
	
	public void checkForWin()
	{
		// The game ends only on death, and it counts as victory if points had reached maxPoints.
		if (GameManager.instance.player.health == 0)
		{
			if(points >= maxPoints)
			{
				StartCoroutine(GameManager.instance.Victory());
				CancelInvoke();
			}
			else
			{
				StartCoroutine(GameManager.instance.Defeat());
				CancelInvoke();
			}
		}
	}
	
	public void CheckPoints()
	{
		// Saves whenever points are at or above both the target and the best score, so each
		// further point saves again.
		if (points >= maxPoints && points >= bestScore) 
		{
			bestScore = points;
			GameManager g = GameManager.instance;
			SaveManager s = SaveManager.instance;
	        s.D1points [g.level - 1] = points;
	        s.SaveArray ("1points", s.D1points);
			ScoreScreen.color = wincolor;
		}
		ScoreScreen.text = string.Empty;
		// Pads to three digits; 7 points with maxPoints 50 and bestScore 30 shows "007 / 50".
		if (points < 100) 
		{
			ScoreScreen.text += "0";
		}
		if (points < 10) 
		{
			ScoreScreen.text += "0";
		}
		ScoreScreen.text += points + " / " + Mathf.Max (maxPoints, bestScore);
		ScoreScreen.Commit ();
	}
	
	public void SpawnCreep () 
	{
		int total = 0;
		for (int i = 0; i < used.Length; i++) 
		{
			total += used [i];
		}
		
		float val = UnityEngine.Random.Range (0f, 1f);
		
		float min = 0f;
		float max = 0f;
		int res = 0;

		for (int i = 0; i < used.Length; i++) 
		{
			// Each type gets a slice of 0 to 1 sized by its weight; weights [1,3] give [0,0.25]
			// and [0.25,1], so a draw of 0.6 picks type 1, and res stays 0 if no slice matches.
			max = (float)used [i] / total + min;
			
			if (min <= val && val <= max) 
			{
				res = i;
				break;
			}
			min = max;
		}
		int num = UnityEngine.Random.Range (0, enemyTypes.Count);
		num = res;
		
		used [num]++;

		int snum = UnityEngine.Random.Range (0, spawnPoints.Count);
		
		// Spawns at a random spawn point, using the player's rotation captured in Start, and is
		// parented under enemyHolder.
		BaseChar enemy = (BaseChar) Instantiate (enemyTypes [num], spawnPoints [snum].transform.position, EnemyRot);
		if(GameManager.instance.player != null)
			enemy.targetObj = GameManager.instance.player.GetComponent<Pig_Controller>().pigcol;
		
		enemy.transform.parent = enemyHolder.transform;
		
		if (!enemy.gameObject.activeInHierarchy)
		{
			enemy.gameObject.SetActive (true);
		}
		
		enemyCount++;
	}
}
