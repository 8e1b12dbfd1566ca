/*
 * Melee state. enter plays melee_R and consumes playerAttack. When unfrozen, the pig lunges and
 * hooks an animation event that positions and arms the attack collider. When frozen, it plays the
 * ice-hit sound, lowers frozenPercent and shakes, and hooks no event, so no hit is armed. In both
 * cases clip completion returns to Idle.
 */
using System;
using UnityEngine;
using Random=System.Random;

public class S_PigN_Melee : I_State
{
	private Pig_Controller owner;

	public S_PigN_Melee( Pig_Controller go )
	{
        owner = go;

	}

	public void enter()
	{
        int clip = owner.aniSprite.GetClipIdByName("melee_R");
        owner.aniClip.fps = owner.aniSprite.Library.clips[clip].fps;
        owner.aniClip.frames = owner.aniSprite.Library.clips[clip].frames;
        owner.aniClip.loopStart = owner.aniSprite.Library.clips[clip].loopStart;
        owner.aniClip.name = owner.aniSprite.Library.clips[clip].name;
        owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clip].wrapMode;

        owner.sprtHandler.animPrefix = "melee";
        owner.sprtHandler.rotateSprite = true;
        owner.sprtHandler.jumpDirection("melee");
        owner.aniSprite.AnimationCompleted = onComplete;
        owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
        if (!owner.frozen)
        {
            owner.aniSprite.AnimationEventTriggered = onEvent;
            // The lunge is a velocity change of direction × 40 × drag; with drag 2 that adds 80
            // units per second.
            owner.rigidbody.AddForce(GameManager.instance.playerMoveDirection.normalized * 40f * owner.rigidbody.drag, ForceMode.VelocityChange);
            owner.audioSRC.PlayOneShot(owner.swing1SFX);
        }

        else
        {
            owner.audioSRC.PlayOneShot(owner.hiticeSFX);
            // Each frozen swing removes 10000/freezeHits after truncation to int. With freezeHits
            // 3 that is 3333 per swing, so three swings remove 9999.
            owner.frozenPercent -= (int)(10000f / owner.freezeHits);
            owner.StartCoroutine(owner.IceShake());
        }
        // Clearing the attack flag here stops Idle from chaining another melee off the same press.
        GameManager.instance.playerAttack = false;
	}

	public void execute()
	{
       
	}

	public void exit()
	{
        owner.aniSprite.AnimationCompleted = null;
        owner.aniSprite.AnimationEventTriggered = null;
        owner.sprtHandler.rotateSprite = false;
	}

    private void onComplete(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {

        owner.fsm.changeState(owner.IdleState);
    }

    private void onEvent(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip, int frameNum)
    {
        // The collider faces the pig's direction and sits meleeRange along it. For example,
        // direction (1,0,0) with range 3 places it at local (3,0,0).
        owner.atk_collider.transform.rotation = Quaternion.LookRotation(owner.direction);
        owner.atk_collider.transform.localPosition = owner.direction * owner.meleeRange;
        owner.atk_collider.SetActive(true);
        // The DealDamage fields are copied from the pig's melee stats each time the event fires.
        DealDamage dd = owner.atk_collider.GetComponent<DealDamage>();
        dd.str_direction = owner.direction;
        dd.dmgDeal = owner.meleeDMG;
        dd.staggerAmount = owner.meleeStagger;
        dd.criticalChance = owner.criticalChanceMelee;
    }

    

}
