/*
 * Adds a countdown to a wave level. Start builds a timer text anchored at the top centre of the
 * GUI, sets the player's dmgMultiplier to 0 and starts TimesUP. TimesUP lowers timeLimit once per
 * second, redraws the text, and calls Defeat when the count runs out unless the game was already
 * won or lost.
 */
using UnityEngine;
using System.Collections;

public class VarTimeLimit : MonoBehaviour 
{
	public WaveManager wv;
	public float timeLimit;
	
	public GameObject countObj;
	public tk2dTextMesh counter;

	// Use this for initialization
	void Start () 
	{
		wv = GetComponent<WaveManager>();
		// Started before counter is assigned, but its first use of counter comes after a
		// one-second wait.
		StartCoroutine(TimesUP(timeLimit));
		
		GameObject Anchor = new GameObject("Anchor");
		Anchor.transform.parent = InGameGUI.instance.transform;
		tk2dCameraAnchor Anch = Anchor.AddComponent<tk2dCameraAnchor>();
		Anch.AnchorCamera = InGameGUI.instance.GetComponent<Camera>();
		Anch.AnchorPoint = tk2dBaseSprite.Anchor.UpperCenter;
		
		countObj = CommonScripts.CreateObjectFromResource("AI/timecounter", Vector3.zero, Quaternion.identity);
		countObj.transform.parent = Anchor.transform;
		if(GameObject.Find("OuyaGameObject") != null)
			countObj.transform.localPosition = new Vector3 (0f, -68f, 0f);
		else
			countObj.transform.localPosition = new Vector3 (0f, -48f, 0f);
		Anchor.transform.localRotation = Quaternion.identity;
		countObj.name = "timecounter";
		
		counter = countObj.GetComponentInChildren<tk2dTextMesh>();
		counter.text = formatTime(timeLimit);
		counter.Commit();
		
		GameManager.instance.player.dmgMultiplier = 0f;
	}
	
	string formatTime(float tm)
	{
		// e.g. 125 seconds gives 2 minutes and 5 seconds, shown as "2:05".
		int minutes = (int)(tm / 60);
		int seconds = (int)(tm - (minutes * 60));
		 
		return minutes.ToString() + ":" + (seconds < 10 ? "0" + seconds.ToString() : seconds.ToString());
	}
	
	IEnumerator TimesUP(float delay)
	{
	    // With timeLimit 90 this ticks 90 times down to 0:00, then waits one more second before
	    // Defeat; win or loss is checked only before each wait.
	    for(int i = 0; i < delay; i++)
		{
			if(GameManager.instance.lost || GameManager.instance.win)
				yield break;
			
			yield return new WaitForSeconds(1f);
			timeLimit--;
			counter.text = formatTime(timeLimit);
			counter.Commit();
		}
		
		yield return new WaitForSeconds(1f);
		StartCoroutine(GameManager.instance.Defeat());
	}
}
