/*
 * Runs one melee swing for a BR_Controller. On the clip's event frame it places and arms
 * atk_collider with the swing's direction and damage, and on completion it returns to IdleState. A
 * frozen boss plays the swing without the event handler. Its swing then deals no damage and
 * instead lowers frozenPercent.
 */
using UnityEngine;

public class S_BR_Melee : I_State
{
    public BR_Controller owner;
    public S_BR_Melee(BR_Controller go)
    {
        owner = go;
    }
    public void enter()
    {
        int clipId = owner.aniSprite.GetClipIdByName("melee_R");
        owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
        owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
        owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
        owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
        owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
        owner.sprtHandler.animPrefix = "melee";
        owner.sprtHandler.rotateSprite = true;
        owner.sprtHandler.jumpFrame("melee");
        owner.sprtHandler.jumpDirection("melee");

        owner.aniSprite.PlayFromFrame(owner.aniClip, 0);

        owner.aniSprite.AnimationCompleted = onComplete;
        if (!owner.frozen)
        {
            owner.aniSprite.AnimationEventTriggered = onEvent;
            owner.audioSRC.PlayOneShot(owner.swing2SFX);
        }
        else
        {
            owner.audioSRC.PlayOneShot(owner.hiticeSFX);
            // Each frozen swing removes 10000 / freezeHits, truncated; freezeHits 3 takes 3333 per
            // swing.
            owner.frozenPercent -= (int)(10000.0f / owner.freezeHits);
            owner.StartCoroutine(owner.IceShake());
        }
        // Attacking ends any hide fade at once.
        if (owner.hide)
        {
            owner.Unhide();
        }



    }
    public void execute()
    {

    }
    public void exit()
    {
        owner.aniSprite.AnimationCompleted = null;
        owner.aniSprite.AnimationEventTriggered = null;
    }
    void onComplete(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        owner.fsm.changeState(owner.IdleState);
    }

    void onEvent(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip, int frameNum)
    {

        // The collider is placed meleeRange units out along direction and turned to face it;
        // EnemyDeal receives the values used when it hits.
        owner.atk_collider.transform.rotation = Quaternion.LookRotation(owner.direction);
        owner.atk_collider.transform.localPosition = owner.direction * owner.meleeRange;
        owner.atk_collider.SetActive(true);
        EnemyDeal ed = owner.atk_collider.GetComponent<EnemyDeal>();
      
        ed.str_direction = owner.direction;

        ed.dmgDeal = owner.meleeDMG;
        ed.staggerAmount = owner.meleeStagger;
        ed.bc = owner;
    }
}
