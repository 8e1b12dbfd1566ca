/*
 * Endlessly moves the sprite 15 × direction units along local x from its start and back, 0.75 s
 * each way.
 */
using UnityEngine;
using Holoville.HOTween;

public class Yoyo : MonoBehaviour {
	
	public int direction;
	
	void Start () 
	{
		tk2dSprite thisSprt = GetComponent<tk2dSprite>();
		HOTween.To(thisSprt.transform, .75f, new TweenParms().Prop("localPosition", new Vector3(15f*direction,0,0),true).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad));
	}
}
