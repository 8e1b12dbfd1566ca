/*
 * Hit-reaction state. It plays react_R with sprite rotation on, ignores input because execute is
 * empty, and returns to Idle when the clip completes. exit only clears the completion callback.
 */
using UnityEngine;

public class S_PigN_ReactHit : I_State
{
	private Pig_Controller owner;
    
	public S_PigN_ReactHit( Pig_Controller go )
	{
        owner = go;

	}

	public void enter()
	{
        int clip = owner.aniSprite.GetClipIdByName("react_R");
        owner.aniClip.fps = owner.aniSprite.Library.clips[clip].fps;
        owner.aniClip.frames = owner.aniSprite.Library.clips[clip].frames;
        owner.aniClip.loopStart = owner.aniSprite.Library.clips[clip].loopStart;
        owner.aniClip.name = owner.aniSprite.Library.clips[clip].name;
        owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clip].wrapMode;


        owner.sprtHandler.animPrefix = "react";
        // exit leaves rotateSprite as set here; Idle's enter turns it off.
        owner.sprtHandler.rotateSprite = true;
       owner.sprtHandler.jumpDirection("react");
             owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
             owner.aniSprite.AnimationCompleted = onComplete;
	}

	public void execute()
	{
        
         
	}

	public void exit()
	{
        owner.aniSprite.AnimationCompleted = null;
	}

    private void onComplete(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        
        owner.fsm.changeState(owner.IdleState);

    }

   
     
}
