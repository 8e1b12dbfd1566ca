/*
 * Alternate idle animation. enter plays idle2 with its sound once and hooks an animation event
 * that drops playback to 3 fps. Any held key returns to Idle.
 */
using UnityEngine;

public class S_PigN_Idle2 : I_State
{
	private Pig_Controller owner;

	public S_PigN_Idle2( Pig_Controller go )
	{
        owner = go;
	}

	public void enter()
	{
        int clip = owner.aniSprite.GetClipIdByName("idle2");
        owner.aniClip.fps = owner.aniSprite.Library.clips[clip].fps;
        owner.aniClip.frames = owner.aniSprite.Library.clips[clip].frames;
        owner.aniClip.loopStart = owner.aniSprite.Library.clips[clip].loopStart;
        owner.aniClip.name = owner.aniSprite.Library.clips[clip].name;
        owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clip].wrapMode;

        owner.sprtHandler.animPrefix = "idle2";
        owner.sprtHandler.rotateSprite = false;
        owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
        // exit unhooks this handler so later clips do not trigger it.
        owner.aniSprite.AnimationEventTriggered = onEvent;
        owner.audioSRC.PlayOneShot(owner.idle2SFX);

	}

	public void execute()
	{
        // Input.anyKey is true while any key is held, not only on the frame it is pressed. Within
        // this state, leaving happens only through this check.
        if (Input.anyKey)
            owner.fsm.changeState(owner.IdleState);
	}

	public void exit()
	{
        owner.sprtHandler.rotateSprite = false;
        owner.aniSprite.AnimationEventTriggered = null;
	}

    private void onEvent(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip, int frameNum)
    {
        owner.aniSprite.ClipFps = 3.0f;
    }



}
