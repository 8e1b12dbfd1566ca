/*
 * Plays the one-shot idle2 clip, optionally starts somcarSFX on the audio source, and returns to
 * IdleState when the clip completes.
 */
using UnityEngine;

public class S_BR_Idle2 : I_State {
	public BR_Controller owner;
    public S_BR_Idle2(BR_Controller go)
    {
        owner = go;
    }
    public void enter()
    {
        //animation
        int clipId = owner.aniSprite.GetClipIdByName("idle2");
        owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
        owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
        owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
        owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
        owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
        owner.sprtHandler.animPrefix = "idle2";
        owner.sprtHandler.rotateSprite = false;
        owner.aniSprite.PlayFromFrame(owner.aniClip, 0);

        owner.aniSprite.AnimationCompleted = onComplete;

        if (owner.somcarSFX != null)
        {
            owner.audioSRC.clip = owner.somcarSFX;
            // Play(ulong) takes its delay in samples, so the sound starts 12000 samples later;
            // assigning the clip replaces whatever the source held before.
            owner.audioSRC.Play(12000);
            owner.audioSRC.volume = 0.5f;
        }
    }
    public void execute()
    {

    }
    public void exit()
    {

    }
    void onComplete(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        owner.fsm.changeState(owner.IdleState);
    }

}
