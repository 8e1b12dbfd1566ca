/*
 * Dodge state, entered after the caller has already applied the dodge impulse. enter plays
 * dodge_R, sets mass to 15, plays the dodge sound and calls PlayCool on GB_defend when that
 * instance exists. On completion it returns to Defend if defend is still held and the pig is not
 * frozen. Otherwise it clears defend and goes to Idle.
 */
using UnityEngine;

public class S_PigN_Dodge : I_State
{
	private Pig_Controller owner;
    private float savemass;
    
	public S_PigN_Dodge( Pig_Controller go )
	{
        owner = go;

	}

	public void enter()
	{
        int clip = owner.aniSprite.GetClipIdByName("dodge_R");
        owner.aniClip.fps = owner.aniSprite.Library.clips[clip].fps;
        owner.aniClip.frames = owner.aniSprite.Library.clips[clip].frames;
        owner.aniClip.loopStart = owner.aniSprite.Library.clips[clip].loopStart;
        owner.aniClip.name = owner.aniSprite.Library.clips[clip].name;
        owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clip].wrapMode;

        owner.sprtHandler.animPrefix = "dodge";
        owner.sprtHandler.rotateSprite = false;
         owner.sprtHandler.jumpDirection("dodge");

         // The callback is hooked before playback starts. exit unhooks it.
         owner.aniSprite.AnimationCompleted = onComplete;
         owner.aniSprite.PlayFromFrame(owner.aniClip, 0);

        // When coming from Defend, that state already put the normal mass back, so the value saved
        // here is the normal mass rather than 15.
        savemass = owner.rigidbody.mass;
        owner.rigidbody.mass = 15f;
        owner.audioSRC.PlayOneShot(owner.DodgeSFX);
        if (GB_defend.instance != null)
        {
            GB_defend.instance.PlayCool();
        }
	}

	public void execute()
	{
       
	}

	public void exit()
    {
        owner.rigidbody.mass = savemass;
        owner.sprtHandler.rotateSprite = false;
        owner.aniSprite.AnimationCompleted = null;
	}

    private void onComplete(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        if (GameManager.instance.playerDefend && !owner.frozen)
            owner.fsm.changeState(owner.DefendState);
        else
        {
            GameManager.instance.playerDefend = false;
            owner.fsm.changeState(owner.IdleState);
        }
    }
}
