/*
 * Idle state that checks GameManager's input flags each frame, in priority order: transform, move,
 * defend, melee and special attack. Only the first matching branch acts. When none applies and the
 * pig is not frozen, the alternate idle animation starts after a random wait.
 */
using System;
using UnityEngine;

public class S_PigN_Idle : I_State
{
	private Pig_Controller owner;
    private float timeToIdle2;

	public S_PigN_Idle( Pig_Controller go )
	{
        owner = go;
	}

	public void enter()
	{
        int clip = owner.aniSprite.GetClipIdByName("idle_R");
        owner.aniClip.fps = owner.aniSprite.Library.clips[clip].fps;
        owner.aniClip.frames = owner.aniSprite.Library.clips[clip].frames;
        owner.aniClip.loopStart = owner.aniSprite.Library.clips[clip].loopStart;
        owner.aniClip.name = owner.aniSprite.Library.clips[clip].name;
        owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clip].wrapMode;

        owner.sprtHandler.animPrefix = "idle";
        owner.sprtHandler.rotateSprite = false;
        owner.sprtHandler.jumpDirection("idle");
        owner.aniSprite.PlayFromFrame(owner.aniClip, 0);

        // The integer Random.Range excludes its maximum, so the wait is a whole 3 to 9 seconds.
        timeToIdle2 = Time.time + UnityEngine.Random.Range(3, 10);
	}

	public void execute()
	{
        // Transform needs the pig unfrozen and transform not blocked; failing either check falls
        // through to the move check.
        if (GameManager.instance.playerTransform && !owner.frozen && !GameManager.instance.blockTransform)
        {
            owner.fsm.changeState(owner.TransState);
        }
        else if (GameManager.instance.playerMove)
        {
            owner.fsm.changeState(owner.MoveState);
            return;
        }
        else if (GameManager.instance.playerDefend && !owner.frozen)
        {
            owner.fsm.changeState(owner.DefendState);
        }
        else if (GameManager.instance.playerAttack && owner.meleeCooldown < Time.time)
        {
            // The cooldown is stamped on use. At time 10 with meleeCooldownTime 0.5, the next
            // melee is allowed after 10.5.
            owner.meleeCooldown = Time.time + owner.meleeCooldownTime;
            owner.fsm.changeState(owner.MeleeState);
        }
        else if (GameManager.instance.playerSpecialATK && !owner.frozen && owner.SucatasCooldown < Time.time)
        {
            owner.SucatasCooldown = Time.time + owner.SucatasCooldownTime;
            GameManager.instance.playerSpecialATK = false;
            GB_specialattack.instance.suc = Time.time;
            GB_specialattack.instance.RunSuc();
            GameManager.instance.StartCoroutine(GameManager.instance.Sucatas());
        }
        else if (timeToIdle2 < Time.time && !owner.frozen)
        {
            owner.fsm.changeState(owner.IdleState2);
        }
         
	}

	public void exit()
	{
	}
}
