// Stand-in for the Chartboost plug-in's manager: asking for an interstitial shows nothing. Its count lasts for one
// world (until the engine's reset).
public class CBUIManager
{
	static CBUIManager _instance;
	static int world;

	public static CBUIManager instance
	{
		get
		{
			if (_instance == null || world != StandInWorld.Generation)
			{
				_instance = new CBUIManager();
				world = StandInWorld.Generation;
			}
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
