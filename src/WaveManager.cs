/*
 * Holds wave groups in waveList and activates the first at Start. spawnWave activates the group at
 * an index, or sets allCleared past the end. getCurWaveHP sums remaining health including extra
 * lives, refreshes waveMaxHealth and numEnemies, and runs from updateHealth. Awake stores the
 * instance in a static.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveManager : MonoBehaviour
{
	public List<GameObject> waveList;
	public float waveTotalHealth;
	public float waveMaxHealth;
	public int curWave;
	public int numEnemies;
	public bool allCleared;
	public bool win;
	
	private static WaveManager _instance;
	public static WaveManager instance
	{
		get { return _instance; }
		set { _instance = value; }
	}
	void Awake()
	{
		_instance = this;
	}
	
	void Start()
	{
		spawnWave(0);
		waveTotalHealth = getCurWaveHP();
	}
	
	void Update()
	{
	}
	
	public void updateHealth()
	{
		waveTotalHealth = getCurWaveHP();
	}
	
	public float getCurWaveHP()
	{
		float curHealth = 0;
		numEnemies = 0;
		waveMaxHealth = 0;
		
		for(int i=0; i<transform.childCount; i++)
		{
			GameObject group = waveList[i].gameObject;
			
			for(int j=0; j<group.transform.childCount; j++)
			{
				BaseChar ch = group.transform.GetChild(j).gameObject.GetComponent<BaseChar>();
				if(ch.gameObject.activeInHierarchy)
				{
					// Remaining lives count at full health; health 3, maxHealth 5 and 2 lives give
					// 8 of 10.
					curHealth += ch.health + (ch.maxHealth * (ch.lifes - 1));
					waveMaxHealth += ch.maxHealth * ch.lifes;
				}
				// Lives are counted whether or not the enemy is active.
				numEnemies += ch.lifes;
			}
		}
		
		
		return curHealth;
	}
	
	public void spawnWave(int index)
	{
		if(index < waveList.Count)
		{
			curWave = index;
			waveList[index].SetActive(true);
		}
		else
		{
			allCleared = true;
		}
	}
}
