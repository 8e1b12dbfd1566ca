/*
 * Sets GameManager.instance.playerDefend and enlarges the dodge sprite while pressed, and undoes
 * both on release, slide-off or cancel. It stores itself as a static instance so other code can
 * call PlayCool, which colour-tweens the dodge sprite over the player's dodge cooldown and resumes
 * part way through if the cooldown began earlier.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class GB_defend : GameButton {

	public tk2dSprite dodgesprt;
	
	private static GB_defend _instance;
	public static GB_defend instance
	{
		get{return _instance;}
		set{_instance = value;}
	}
	
	private Color fadeColor2 = new Color(0,0,0,0.2f);
	
	private Sequence sht2;
	// Use this for initialization
	void Start () {
		_instance = this;
		thissprt = GetComponent<tk2dSpriteAnimator>();
	}
	
	/// <summary>
	/// The sequence fades to a faint colour over 0.3 s, darkens to black over delay-0.35 s, then
	/// snaps to white; any earlier sequence is completed first so two never fight over the colour.
	/// </summary>
	public override IEnumerator ApplyCooldown(float delay, float seek)
	{
		dodgesprt.color = Color.black;
		if(sht2!= null)
			sht2.Complete();
		
		sht2 = new Sequence();
		
		sht2.Append(HOTween.To(dodgesprt, 0.3f, new TweenParms().Prop("color", fadeColor2).Ease(EaseType.Linear)));
		sht2.Append(HOTween.To(dodgesprt, delay-0.35f, new TweenParms().Prop("color", Color.black).Ease(EaseType.Linear)));
		sht2.Append(HOTween.To(dodgesprt, 0f, new TweenParms().Prop("color", Color.white).Ease(EaseType.Linear)));
		
			
		// seek is the cooldown start, with -1 meaning start fresh: with delay 2, seek 9 and
		// Time.time 10, playback starts 1 s in, and a start over 2 s ago jumps to the end.
		float elapsed = 0;
		if(seek == -1f)
			elapsed = 0;
		else if (seek+delay < Time.time)
			elapsed = delay;
		else if (seek < Time.time && Time.time < seek+delay )
			elapsed = Time.time - seek;
			
		sht2.Play();
		sht2.GoToAndPlay(elapsed);
		yield return new WaitForSeconds(0f);
	}
	
	public override void OnPress ( RaycastHit hit )
	{
	
		base.OnPress( hit );
		GameManager.instance.playerDefend = true;
		thissprt.Play("b_defend_over");
		dodgesprt.scale = new Vector3(640,640,640);
	}
	
	public void PlayCool()
	{
		StartCoroutine(ApplyCooldown( (GameManager.instance.player as Pig_Controller).dodgeCooldownTime, (GameManager.instance.player as Pig_Controller).dodgeCooldown ));
	}

	public override void OnMoved ( RaycastHit hit )
	{
		base.OnMoved( hit );
	}
	
	public override void OnRelease ( RaycastHit hit )
	{
		base.OnRelease( hit );
		OnCancel();
	}
	
	public override void OnMoveOut ( RaycastHit hit )
	{
		base.OnMoveOut( hit );
		OnCancel();
	}	

	public override void OnCancel ()
	{
		base.OnCancel();
		GameManager.instance.playerDefend = false;
		thissprt.Play("b_defend_normal");
		dodgesprt.scale = new Vector3(480,480,480);
		
	}	
}
