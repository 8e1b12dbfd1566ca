using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One per level: the level's settings, the button requests the pig's states read, the influence
/// map, pause, and the end of the level (Victory or Defeat, once). In a level with a WaveManager
/// it also runs the waves.
/// </summary>
public class GameManager : MonoBehaviour
{
	public BaseChar player;
	public int level;
	public int dimension;
	public int variable;
	public float damageMultiplier = 1f;
	public float willpowerMultiplier = 1f;
	public GameObject corpos;
	public AudioClip TransformedSFX;
	public bool blockTransform;
	public bool blockDetransform;

	// Requests set by the buttons and read (and cleared) by the pig's states.
	public bool playerMove;
	public Vector3 playerMoveDirection;
	public bool playerAttack;
	public bool playerDefend;
	public bool playerSpecialATK;
	public bool playerTransform;

	// The map's cells are gridSize wide, counted from bottomLeft on x and z.
	public InfluenceMap PigMap;
	public int gridSize = 64;
	public int bottomLeft = -1024;

	public bool win;
	public bool lost;
	public bool paused;

	// Panels the scene holds, hidden until needed: the level-complete one holds GB_nextvar.
	public GameObject pausePanel;
	public GameObject victoryPanel;
	public GameObject defeatPanel;
	public float panelDelay = 1f;

	// The Sucatas helper stays this long beside the pig.
	public float sucatasTime = 5f;
	public Vector3 sucatasOffset = new Vector3(-96f, 0f, 0f);

	private static GameManager _instance;
	public static GameManager instance
	{
		get { return _instance; }
		set { _instance = value; }
	}

	void Awake()
	{
		_instance = this;
		Time.timeScale = 1f;
		PigMap = new InfluenceMap(32, 32);
		if (corpos == null)
			corpos = new GameObject("corpos");
	}

	void Start()
	{
		// Judged a little after each release, once the released enemies have started.
		InvokeRepeating("CheckWaves", 0.2f, 0.2f);
	}

	void FixedUpdate()
	{
		PigMap.Propagate();
	}

	// Only a level with a WaveManager; VarSurvival and VarTutorial judge their own levels.
	void CheckWaves()
	{
		WaveManager waves = WaveManager.instance;
		if (waves == null)
			return;
		if (win || lost)
		{
			CancelInvoke("CheckWaves");
			return;
		}

		if (player.health == 0)
		{
			StartCoroutine(Defeat());
			return;
		}

		waves.updateHealth();
		if (waves.waveTotalHealth == 0f)
		{
			// Releasing past the last wave sets allCleared.
			if (!waves.allCleared)
				waves.spawnWave(waves.curWave + 1);
			if (waves.allCleared)
			{
				waves.win = true;
				StartCoroutine(Victory());
			}
		}
	}

	/// <summary>
	/// Wins the level unless it has already ended: records the result and saves it, then shows the
	/// level-complete panel.
	/// </summary>
	public IEnumerator Victory()
	{
		if (win || lost)
			yield break;
		win = true;

		SaveManager s = SaveManager.instance;
		if (s != null)
		{
			if (dimension == 1)
			{
				int index = (level - 1) * 10 + (variable - 1);
				s.newwin = s.D1value[index] == 0;
				if (s.newwin)
				{
					s.D1value[index] = 1;
					s.numberwins++;
					// The same mode of the next level opens.
					if (index + 10 < s.D1LockedLevels.Length)
						s.D1LockedLevels[index + 10] = 1;
				}
			}
			else
			{
				s.newwin = s.D0levels[variable - 1] == 0;
				s.D0levels[variable - 1] = 1;
			}
			s.SaveGame();
		}

		yield return new WaitForSeconds(panelDelay);
		ShowEnd(victoryPanel);
		if (victoryPanel)
		{
			WinningEffect fx = victoryPanel.GetComponentInChildren<WinningEffect>();
			if (fx != null)
				fx.DropFX();
		}
	}

	/// <summary>
	/// Loses the level unless it has already ended, then shows the defeat panel (retry, menu).
	/// </summary>
	public IEnumerator Defeat()
	{
		if (win || lost)
			yield break;
		lost = true;

		yield return new WaitForSeconds(panelDelay);
		ShowEnd(defeatPanel);
	}

	// The panels and the GUI's backdrop are shown where the scene has them.
	void ShowEnd(GameObject panel)
	{
		if (paused)
			Unpause();
		ShowBackdrop(true);
		if (panel)
			panel.SetActive(true);
	}

	public void TryPause()
	{
		if (paused || win || lost)
			return;

		Time.timeScale = 0f;
		paused = true;
		ShowBackdrop(true);
		if (pausePanel)
			pausePanel.SetActive(true);
	}

	public void Unpause()
	{
		Time.timeScale = 1f;
		paused = false;
		ShowBackdrop(false);
		if (pausePanel)
			pausePanel.SetActive(false);
	}

	// Shown at local (0, 0, 50), hidden 800 up, as VarTutorial moves it.
	void ShowBackdrop(bool show)
	{
		if (InGameGUI.instance != null && InGameGUI.instance.shadedback)
			InGameGUI.instance.shadedback.transform.localPosition = new Vector3(0, show ? 0f : 800f, 50f);
	}

	/// <summary>
	/// The normal pig's special attack: calls in the Sucatas helper beside the pig for sucatasTime
	/// seconds. While he stands the live enemies ignore the pig, as one coming out of its portal does.
	/// </summary>
	public IEnumerator Sucatas()
	{
		GameObject helper = CommonScripts.CreateObjectFromResource("AI/Sucatas", player.transform.position + sucatasOffset, player.transform.rotation);
		Dictionary<BaseChar, float> stalled = new Dictionary<BaseChar, float>();
		foreach (BaseChar c in FindObjectsOfType(typeof(BaseChar)))
		{
			if (c != player && c.aggroRange > 0)
			{
				stalled[c] = c.aggroRange;
				c.aggroRange = 0;
			}
		}
		yield return new WaitForSeconds(sucatasTime);
		if (helper != null)
			Destroy(helper);
		foreach (KeyValuePair<BaseChar, float> e in stalled)
			if (e.Key != null)
				e.Key.aggroRange = e.Value;
	}
}
