// Stand-in for the menus' ad button script: there are no ads, so a click shows nothing.
using UnityEngine;

public class DisplayAd : MonoBehaviour
{
	// Host side: how many times the button was clicked.
	public int clicks;

	public void Clicked()
	{
		clicks++;
	}
}
