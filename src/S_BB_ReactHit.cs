/*
 * Plays the BB_Controller's react_R clip once and returns it to IdleState when the clip completes.
 * Exit clears both animator callbacks so onComplete does not stay attached.
 */
using UnityEngine;

public class S_BB_ReactHit : I_State {
	public BB_Controller owner ;
	public S_BB_ReactHit (BB_Controller go) {
		owner = go;
	}
	public void enter()
	{		
		//Animation	
		int clipId = owner.aniSprite.GetClipIdByName("react_R");
		owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
		owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
		owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
		owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
		owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
		owner.sprtHandler.animPrefix = "react";
		owner.sprtHandler.rotateSprite = false;
        owner.sprtHandler.jumpDirection("react");
		owner.aniSprite.PlayFromFrame(owner.aniClip, 0);

       
		
		//Events and Collisions
		owner.aniSprite.AnimationCompleted = onComplete;

	}
	/// <summary>
	/// Empty: only the completion callback ends this state.
	/// </summary>
	public void execute()
	{

	}
	public void exit()
	{
		owner.aniSprite.AnimationCompleted = null;
		owner.aniSprite.AnimationEventTriggered = null;
	}
	void onComplete (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
        owner.fsm.changeState(owner.IdleState);
	}
}
