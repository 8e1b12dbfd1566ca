// Stand-in for the game's store front: billing answers unpaid, so nothing is ever bought or restored. Its state lasts
// for one world (until the engine's reset).
using System.Collections.Generic;
using UnityEngine;

public class GlobalStore
{
	static GlobalStore _instance;

	static GlobalStore()
	{
		Engine.resetting += () => _instance = null;
	}

	public static GlobalStore instance
	{
		get
		{
			if (_instance == null)
				_instance = new GlobalStore();
			return _instance;
		}
	}

	// Host side: the item ids asked for and the restores asked, in order ("restore" for a restore).
	public readonly List<string> requests = new List<string>();

	// Test only: what a test says is owned. The store itself never adds to it.
	public readonly HashSet<string> testOwned = new HashSet<string>();

	public void buyItem(string itemId)
	{
		requests.Add(itemId);
	}

	public static void restorePurchases()
	{
		instance.requests.Add("restore");
	}

	public bool isOwned(string itemId)
	{
		return testOwned.Contains(itemId);
	}
}
