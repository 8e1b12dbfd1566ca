using UnityEngine;

/// <summary>
/// Evil Arena mode, beside WaveManager: while it exists, characters started in the level take no
/// damage from hits or freezing and have no hit cooldown (BaseChar, BB_Controller, BR_Controller).
/// </summary>
public class VarEvilArena : MonoBehaviour
{
	private static VarEvilArena _instance;
	public static VarEvilArena instance
	{
		get { return _instance; }
		set { _instance = value; }
	}

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}
}
