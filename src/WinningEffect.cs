/*
 * DropFX plays a drop-in animation: the sprite jumps to a set position and, after 0.3 s, shrinks
 * from a huge mirrored scale while fading to white. At 0.8 s it resets to unit scale, which fires
 * the particles, and gets a small random elastic jolt; the background fades in from colour c.
 */
using UnityEngine;
using Holoville.HOTween;

public class WinningEffect : MonoBehaviour {
	
	public tk2dSprite thisprt;
	public Color c;
	public Vector3 s;
	public Sequence sht;
	public ParticleSystem ps;
	public tk2dSprite bg;
	
	// Use this for initialization
	public void OnEnable () 
	{
		thisprt = GetComponent<tk2dSprite>();
		ps = GetComponent<ParticleSystem>();
	}
	
	public void PlayPS()
	{
		ps.Play();
	}
	
	public void DropFX ()
	{
		sht = new Sequence();
		sht.AppendInterval(0.3f);
		sht.Append(HOTween.From(thisprt, 0.5f, new TweenParms().Prop("scale", new Vector3(-1500, 1500, 1500)).Ease(EaseType.EaseInExpo)));
		sht.Insert(0, 
			HOTween.To(thisprt.transform, 0, new TweenParms()
			.Prop("localPosition", new Vector3(0,150,-30))
			.Ease(EaseType.Linear)));
		
		sht.Insert(0.8f, 
			HOTween.To(thisprt.transform, 0, new TweenParms()
			.Prop("localScale", Vector3.one)
			.OnComplete(PlayPS)
			.Ease(EaseType.Linear)));
		
		// The true flag makes the random offset relative, so the sprite settles back at its set
		// position.
		sht.Insert(0.79f, 
			HOTween.From(thisprt.transform, 0.3f, new TweenParms()
			.Prop("localPosition", new Vector3(Random.Range(-25,25),Random.Range(-25,25),0), true)
			.Ease(EaseType.EaseOutElastic)));
		
		sht.Insert(0.3f, 
			HOTween.To(thisprt, 0.3f, new TweenParms()
			.Prop("color", Color.white)
			.Ease(EaseType.Linear)));
		
		sht.Insert(0.6f, 
			HOTween.From(bg, 2f, new TweenParms()
			.Prop("color", c)
			.Ease(EaseType.Linear)));
		
		sht.Play();
	}
	
	
}
