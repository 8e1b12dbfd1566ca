/*
 * Transformation attempt. enter plays trans_R and clears the transform flag. On completion, if
 * willpower is at least 75 and the pig is not frozen, it spends 75, calls RunAoe and enters
 * BugaIdleState. Unless the game is won, that success path also mutes the music and loops the
 * transformed sound on the pig's audio source. Otherwise the pig returns to Idle with nothing
 * spent.
 */
using UnityEngine;

public class S_PigN_Trans : I_State
{
	private Pig_Controller owner;

	public S_PigN_Trans( Pig_Controller go )
	{
        owner = go;

	}

	public void enter()
	{
        int clip = owner.aniSprite.GetClipIdByName("trans_R");
        owner.aniClip.fps = owner.aniSprite.Library.clips[clip].fps;
        owner.aniClip.frames = owner.aniSprite.Library.clips[clip].frames;
        owner.aniClip.loopStart = owner.aniSprite.Library.clips[clip].loopStart;
        owner.aniClip.name = owner.aniSprite.Library.clips[clip].name;
        owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clip].wrapMode;

        owner.sprtHandler.animPrefix = "trans";
        owner.sprtHandler.rotateSprite = false;
         owner.sprtHandler.jumpDirection("trans");
         owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
         owner.aniSprite.AnimationCompleted = onComplete;
         // The flag is cleared now, so returning to Idle after a failed attempt does not retry at
         // once.
         GameManager.instance.playerTransform = false;
	}

	public void execute()
	{  
	}

	public void exit()
	{
        owner.sprtHandler.rotateSprite = false;
        owner.aniSprite.AnimationCompleted = null;
	}

    private void onComplete(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {

        // Willpower 120 leaves 45 after transforming; at 70 the pig goes back to Idle with
        // willpower unchanged.
        if (owner.willpower >= 75f && !owner.frozen)
        {

            if (!GameManager.instance.win)
            {
               
                // Music goes to 0 here; Detrans sets it back to 1 when the game is not won.
                MusicManager.instance.MscSRC.volume = 0f;
                owner.audioSRC.clip = GameManager.instance.TransformedSFX;
                owner.audioSRC.loop = true;
                owner.audioSRC.Play();
            }
            owner.willpower -= 75f;
            GB_specialattack.instance.RunAoe();
            owner.fsm.changeState(owner.BugaIdleState);
        }
        else
        {
            owner.fsm.changeState(owner.IdleState);
        }
    }
}
