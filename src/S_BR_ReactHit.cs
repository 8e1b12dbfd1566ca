/*
 * Plays the react_R clip once after a stagger and returns the BR_Controller to IdleState when it
 * completes.
 */
using UnityEngine;

public class S_BR_ReactHit : I_State {
	public BR_Controller owner ;
    public S_BR_ReactHit(BR_Controller go)
    {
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
		owner.sprtHandler.jumpFrame("react");
		owner.aniSprite.PlayFromFrame(owner.aniClip, 0);


        // Execute is empty, so this completion callback alone ends the state.
        owner.aniSprite.AnimationCompleted = onComplete;

	}
	public void execute()
    {

	}
	public void exit()
    {

	}
    void onComplete(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        // Both branches go to IdleState, so the wave manager and VarEvilArena check does not
        // change where the state goes.
        if (WaveManager.instance != null && WaveManager.instance.GetComponent<VarEvilArena>() == null)
        {
            owner.fsm.changeState(owner.IdleState);
            return;
        }
      owner.fsm.changeState(owner.IdleState);
	}
}
