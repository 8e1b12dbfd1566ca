using UnityEngine;

/// <summary>
/// Saved progress, kept in PlayerPrefs: dimension 0 wins, dimension 1 medals, opened modes and best
/// survival scores, ten levels by ten modes at index (level - 1) * 10 + variable - 1. It is made
/// from the "GameSaving" prefab and outlives the scene it was made in.
/// </summary>
public class SaveManager : MonoBehaviour
{
	public int[] D0levels;
	public int[] D1value;
	public int[] D1LockedLevels;
	public int[] D1points;
	// Game data rather than progress, set on the prefab: the survival target and the medals each
	// level asks.
	public int[] survivalPoints = new int[] { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
	public int[] medalsUnlocked = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
	public int numberwins;
	public bool newwin;
	public int AudioControl;
	public string sceneToLoad = string.Empty;
	public string leveltoload = string.Empty;

	// 1 only once the store has the game bought; otherwise play is allowed where these hold 1.
	public int gameBought;
	public int[] levelsNotBought;
	public int[] modsNotBought;

	const int levelCount = 10;
	const int modeCount = 10;
	const string buyGameItem = "buy_game2";

	private static SaveManager _instance;
	public static SaveManager instance
	{
		get { return _instance; }
		set { _instance = value; }
	}

	void Awake()
	{
		// A second one, made by a scene while the first lives on, leaves.
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
		LoadGame();
	}

	/// <summary>
	/// Reads the saved progress back; a new save has level 1's ten modes open and nothing won.
	/// </summary>
	public void LoadGame()
	{
		int[] opened = new int[levelCount * modeCount];
		for (int i = 0; i < modeCount; i++)
			opened[i] = 1;

		D0levels = LoadArray("0levels", new int[modeCount]);
		D1value = LoadArray("1value", new int[levelCount * modeCount]);
		D1LockedLevels = LoadArray("1locked", opened);
		D1points = LoadArray("1points", new int[levelCount]);
		numberwins = PlayerPrefs.GetInt("numberwins", 0);
		AudioControl = PlayerPrefs.GetInt("jsdimensionaudiocontrol");

		// Unbought, only level 1 and its modes may be played; these are never read from the save.
		levelsNotBought = new int[levelCount];
		levelsNotBought[0] = 1;
		modsNotBought = new int[levelCount * modeCount];
		for (int i = 0; i < modeCount; i++)
			modsNotBought[i] = 1;

		gameBought = GlobalStore.instance.isOwned(buyGameItem) ? 1 : 0;
	}

	public void SaveGame()
	{
		SaveArray("0levels", D0levels);
		SaveArray("1value", D1value);
		SaveArray("1locked", D1LockedLevels);
		SaveArray("1points", D1points);
		PlayerPrefs.SetInt("numberwins", numberwins);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Stores one array under key as comma-separated values, e.g. {3, 0, 12} as "3,0,12".
	/// </summary>
	public void SaveArray(string key, int[] array)
	{
		PlayerPrefs.SetString(key, string.Join(",", array));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Erases the saved progress; settings and purchases stay. LoadGame reads the new save.
	/// </summary>
	public void ResetGame()
	{
		PlayerPrefs.DeleteKey("0levels");
		PlayerPrefs.DeleteKey("1value");
		PlayerPrefs.DeleteKey("1locked");
		PlayerPrefs.DeleteKey("1points");
		PlayerPrefs.DeleteKey("numberwins");
		PlayerPrefs.Save();
	}

	// A missing or malformed entry gives the defaults.
	int[] LoadArray(string key, int[] defaults)
	{
		string stored = PlayerPrefs.GetString(key, string.Empty);
		if (stored.Length == 0)
			return defaults;

		string[] parts = stored.Split(',');
		if (parts.Length != defaults.Length)
			return defaults;

		int[] values = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			if (!int.TryParse(parts[i], out values[i]))
				return defaults;
		}
		return values;
	}
}
