using UnityEngine;

/// <summary>
/// The level's walkable bounds on X and Z; BaseChar clamps knocked-back characters to them.
/// </summary>
public class MapControl : MonoBehaviour {
	// Defaults keep to the influence map's outer cell centres.
	public float Left = -992;
	public float Right = 992;
	public float Bottom = -992;
	public float Top = 992;

	private static MapControl _instance;
	public static MapControl instance
	{
		get { return _instance; }
		set { _instance = value; }
	}

	void Awake()
	{
		_instance = this;
	}
}
