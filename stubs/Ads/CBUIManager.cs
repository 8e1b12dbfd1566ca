// Stand-in for the Chartboost plug-in's manager: asking for an interstitial shows nothing. Its count lasts for one
// world (until the engine's reset).
using UnityEngine;

public class CBUIManager
{
	static CBUIManager _instance;

	static CBUIManager()
	{
		Engine.resetting += () => _instance = null;
	}

	public static CBUIManager instance
	{
		get
		{
			if (_instance == null)
				_instance = new CBUIManager();
			return _instance;
		}
	}

	// Host side: how many interstitials were asked for.
	public int interstitialsAsked;

	public void ShowInterstitial()
	{
		interstitialsAsked++;
	}
}
