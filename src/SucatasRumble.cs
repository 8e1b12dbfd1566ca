/*
 * Flips a sprite between two frames at random intervals of up to one second. It plays the clip at
 * a random pitch whenever the drawn frame differs from the last sounded one, unless the game is
 * won.
 */
using UnityEngine;

public class SucatasRumble : MonoBehaviour {
	
	public tk2dSprite thisSprt;
	public float interval;
	public AudioClip SFX1;
	public AudioSource asrc;
	private int before;
	
	void Start()
	{
		asrc = GetComponent<AudioSource>();
	}
	// Update is called once per frame
	void Update () 
	{
		// interval doubles as the next switch time, so a nonzero inspector value delays the first
		// flip.
		if(Time.time > interval)
		{
			interval = Time.time + Random.Range(0f, 1f);
			int frame = Random.Range(0, 2);
			
			if(frame == 1)
			{
				if(frame != before && !GameManager.instance.win)
				{
					asrc.pitch = Random.Range(0.7f, 1.1f);
					asrc.PlayOneShot(SFX1);
					before = frame;
				}
				
				thisSprt.SetSprite("Sucatas_Anim_0000");
			}
			else
			{
				thisSprt.SetSprite("Sucatas_Anim_0001");
				
				if(frame != before && !GameManager.instance.win)
				{
					asrc.pitch = Random.Range(0.8f, 1.3f);
					asrc.PlayOneShot(SFX1);
					before = frame;
				}
				
			}
		}
	}
}
