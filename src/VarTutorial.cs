/*
 * Runs a tutorial level that releases waves of child enemies from waveList one at a time, moving
 * on when the current wave's summed health reaches 0 and declaring victory after the last. At set
 * waves, Explain freezes time, shows an instruction box that pulses through a HOTween tween, and
 * unpauses when the tween ends or when a skip input arrives after skipDelay. Start disables the
 * transform buttons and blocks transforming, and LateUpdate keeps the player's willpower at 0.
 * checkForWin, repeated every 0.2 s, drives all wave changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class VarTutorial : MonoBehaviour 
{
	public List<GameObject> waveList;
	public float waveTotalHealth;
	public float waveMaxHealth;
	public int curWave;
	public int numEnemies;
	public bool allCleared;
	public bool win;

	public CientistaKick science;
	
	List<tk2dSlicedSprite> boxes;
	public List<tk2dSlicedSprite> tutorialNormal;
	public List<tk2dSlicedSprite> tutorialOuya;
	
	public float skipDelay;
	private float currSkipDelay;
	Tweener tut;
	
	// Use this for initialization
	void Start () 
	{
		// Marks both the normal and the Ouya transform button as empty.
		InGameGUI.instance.transform.FindChild("Anchor (LowerRight)/Normal/Button - transform").GetComponent<GB_transform>().empty = true;
		InGameGUI.instance.transform.FindChild("Anchor (LowerRight)/Ouya/Button - transform").GetComponent<GB_transform>().empty = true;
		
		if(GameObject.Find("OuyaGameObject") != null)
			boxes = tutorialOuya;
		else
			boxes = tutorialNormal;

		GameManager.instance.blockTransform = true;
		
		StartCoroutine(LateStart (2f));
		
		InvokeRepeating("checkForWin", 0f, 0.2f);
	}
	
	void LateUpdate ()
	{
		(GameManager.instance.player as Pig_Controller).willpower = 0f;
	}
	
	public IEnumerator LateStart(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		releaseWave();
	}
	
	public void checkForWin()
	{
		// Health is refreshed before the death check so the wave checks below use current values.
		waveTotalHealth = getCurWaveHP();
		
		if (GameManager.instance.player.health == 0)
		{
			StartCoroutine(GameManager.instance.Defeat());
			CancelInvoke("checkForWin");
			return;
		}
		
		// After the last wave, releaseWave leaves curWave unchanged, so this reads the last wave's
		// health; once that is 0 and allCleared is set, victory follows on the next check.
		if(allCleared == true && waveTotalHealth == 0)
		{
			StartCoroutine(GameManager.instance.Victory());
			CancelInvoke("checkForWin");
			return;
		}
		
		//avanca a hor
		if (waveTotalHealth == 0f)
		{
			releaseWave(curWave + 1);
		}
	}
	
	public float getCurWaveHP()
	{
		float curHealth = 0f;
		
		// Every child of the wave must carry an MB_Controller.
		for(int i=0; i<waveList[curWave].transform.childCount; i++)
		{
			MB_Controller ch = waveList[curWave].transform.GetChild(i).gameObject.GetComponent<MB_Controller>();
			curHealth += ch.health;
		}
		
		return curHealth;
	}
	
	/// <summary>
	/// LateStart calls this with the default index 0; an index past the end marks the tutorial
	/// cleared and enrages science.
	/// </summary>
	public void releaseWave(int index = 0)
	{
		if(index < waveList.Count)
		{
			curWave = index;
			for(int i=0; i<waveList[index].transform.childCount; i++)
			{
				MB_Controller ch = waveList[index].transform.GetChild(i).gameObject.GetComponent<MB_Controller>();
				ch.targetObj = (GameManager.instance.player as Pig_Controller).pigcol;
				ch.SetActive();
			}
			
			science.thisSprt.SetSprite(87);
			// The delay grows 0.3 s per wave; wave 2 sets it to now plus 2.1 s.
			science.interval = Time.time + 1.5f + (curWave * 0.3f);
		}
		else
		{
			allCleared = true;
			science.rage = true;
			science.interval = 0f;
		}
		
		// Past the last wave curWave is unchanged, so the last wave's case runs again.
		switch(curWave)
		{
		case 0:
			MusicManager.instance.MscSRC.PlayOneShot(science.laughSFX);
		
			// Box 1 waits 3 s of scaled time, so while box 0 holds timeScale at 0 it waits until
			// after the unpause.
			StartCoroutine(Explain(1f, 0));
			StartCoroutine(Explain(3f, 1));
			
			
			break;
		case 1:
			StartCoroutine(Explain(1f, 2));
			break;
		case 2:
			StartCoroutine(Explain(1f, 3));
			break;
		case 3:
			StartCoroutine(Explain(1f, 4));
			break;
		case 4:
			MusicManager.instance.MscSRC.PlayOneShot(science.moanSFX);
			break;
		}
	}
	
	/// <summary>
	/// Hides every box, not just the one shown, and restores normal time.
	/// </summary>
	public void Unpause()
	{
		for(int i = 0; i < boxes.Count; i++)
			boxes [i].gameObject.SetActive (false);
		
		Time.timeScale = 1f;
		
		InGameGUI.instance.shadedback.transform.localPosition = new Vector3 (0, 800f, 50f);
		
		GameManager.instance.paused = false;
		
		if(InGameGUI.instance.pausebutton)
			InGameGUI.instance.pausebutton.GetComponent<GB_pause>().disableTog = false;
	}
	
	public void SkipInstruction()
	{
		// Real time is used because timeScale is 0 while a box is shown; input is ignored until
		// skipDelay seconds have passed.
		if(Time.realtimeSinceStartup >= currSkipDelay)
		{
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					tut.Kill();
					Unpause();
				}
			}
			
			if(OuyaSDK.OuyaInput.GetButtonDown(0, OuyaSDK.OuyaController.BUTTON_O) ||
			   OuyaSDK.OuyaInput.GetButtonDown(0, OuyaSDK.OuyaController.BUTTON_U) ||
			   OuyaSDK.OuyaInput.GetButtonDown(0, OuyaSDK.OuyaController.BUTTON_Y) ||
			   OuyaSDK.OuyaInput.GetButtonDown(0, OuyaSDK.OuyaController.BUTTON_A))
			{
				tut.Kill();
				Unpause();
			}
		}
	}
	
	public IEnumerator Explain(float delay, int index)
	{
		yield return new WaitForSeconds(delay);
		
		Time.timeScale = 0f;
		GameManager.instance.paused = true;
		
		if(InGameGUI.instance.pausebutton)
			InGameGUI.instance.pausebutton.GetComponent<GB_pause>().disableTog = true;
		
		InGameGUI.instance.shadedback.transform.localPosition = new Vector3 (0, 0, 50f);
		boxes[index].gameObject.SetActive(true);
		
		currSkipDelay = Time.realtimeSinceStartup + skipDelay;
		// Grows the box from 0.1 scale through 5 one-second yoyo loops regardless of timeScale,
		// polling skip input on each update and unpausing when done.
		tut = HOTween.From(boxes[index].transform, 1f, new TweenParms().Prop("localScale", new Vector3(0.1f, 0.1f, 0.1f), true).OnUpdate(SkipInstruction).OnComplete(Unpause).Ease(EaseType.EaseInOutQuad).Loops(5, LoopType.Yoyo).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}
}
