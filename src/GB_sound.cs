/*
 * Mutes or unmutes all audio on press, storing the choice in both PlayerPrefs and SaveManager.
 * GetInt returns 0 for a missing key, so Start mutes on a first run.
 */
using UnityEngine;

public class GB_sound : GameButton {

	public int ac;

	// Use this for initialization
	void Start () {
		thissprt = GetComponent<tk2dSpriteAnimator>();
		ac = PlayerPrefs.GetInt("jsdimensionaudiocontrol");

		if (ac == 0){
			AudioListener.volume = 0;
			thissprt.Play ("sound_off");
		}
	}
	
	public override void OnPress (RaycastHit hit)
	{
		base.OnPress (hit);
				
		if (AudioListener.volume > 0) {
			thissprt.Play ("sound_off");
			AudioListener.volume = 0;
			SaveManager.instance.AudioControl = 0;
			PlayerPrefs.SetInt("jsdimensionaudiocontrol", 0);
		} else {
			thissprt.Play ("sound_on");
			AudioListener.volume = 1;
			SaveManager.instance.AudioControl = 1;
			PlayerPrefs.SetInt("jsdimensionaudiocontrol", 1);
		}
	}
}
