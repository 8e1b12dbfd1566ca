/*
 * Returns the pig from its transformed form. enter puts the base sprite and animation library
 * back, plays detrans_R and clears the transform flag. Unless the game is won, it also stops the
 * pig's audio and restores music volume to full. When the clip completes, onComplete calls
 * GB_specialattack.instance.RunSuc and switches to Idle.
 */
using UnityEngine;

public class S_PigN_Detrans : I_State
{
	private Pig_Controller owner;

	public S_PigN_Detrans( Pig_Controller go )
	{
        owner = go;

	}

	public void enter()
	{
        owner.aniSprite.SetSprite(owner.basePig, 1);
        // The library is swapped before GetClipIdByName, so the clip id is looked up in the base
        // pig library.
        owner.aniSprite.Library = owner.basePigAnim;

        owner.transformed = false;

        int clip = owner.aniSprite.GetClipIdByName("detrans_R");

        owner.aniClip.fps = owner.aniSprite.Library.clips[clip].fps;
        owner.aniClip.frames = owner.aniSprite.Library.clips[clip].frames;
        owner.aniClip.loopStart = owner.aniSprite.Library.clips[clip].loopStart;
        owner.aniClip.name = owner.aniSprite.Library.clips[clip].name;
        owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clip].wrapMode;

         owner.sprtHandler.animPrefix = "detrans";
         owner.sprtHandler.rotateSprite = false;
         owner.sprtHandler.jumpDirection("detrans");
         owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
         // execute is empty, so this callback is the only way this state leaves. exit clears it so
         // it cannot fire during a later state.
         owner.aniSprite.AnimationCompleted = onComplete;


         if (!GameManager.instance.win)
         {
             owner.audioSRC.Stop();
             MusicManager.instance.MscSRC.volume = 1.0f;
         }
         // Clearing the flag stops Idle from immediately re-entering the transform state.
         GameManager.instance.playerTransform = false;
	}

	public void execute()
	{
        
	}

	public void exit()
	{
        owner.sprtHandler.rotateSprite = false;
        owner.transformed = false;
        owner.aniSprite.AnimationCompleted = null;
	}

    private void onComplete(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {

        GB_specialattack.instance.RunSuc();
        owner.fsm.changeState(owner.IdleState);

    }
}
