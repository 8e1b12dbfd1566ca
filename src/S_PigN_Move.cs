/*
 * Move state. Each frame it pushes the rigidbody along the input direction, reversed when the pig
 * is confused, and scales the run animation speed. It then checks, in order, for transform, defend
 * or dodge, melee and special attack. Finally it returns to Idle when movement input stops. exit
 * clears playerMove.
 */
using UnityEngine;

public class S_PigN_Move : I_State
{
	private Pig_Controller owner;

	public S_PigN_Move( Pig_Controller go )
	{
        owner = go;

	}

	public void enter()
	{

        int clip = owner.aniSprite.GetClipIdByName("run_R");
        owner.aniClip.fps = owner.aniSprite.Library.clips[clip].fps;
        owner.aniClip.frames = owner.aniSprite.Library.clips[clip].frames;
        owner.aniClip.loopStart = owner.aniSprite.Library.clips[clip].loopStart;
        owner.aniClip.name = owner.aniSprite.Library.clips[clip].name;
        owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clip].wrapMode;

        owner.sprtHandler.animPrefix = "run";
        owner.sprtHandler.rotateSprite = true;
        owner.sprtHandler.jumpDirection("run");

        owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
	}

    

	public void execute()
	{
        if (owner.confused)                                         // INVERTIDO
            owner.direction = GameManager.instance.playerMoveDirection * -1;
        else
            owner.direction = GameManager.instance.playerMoveDirection;
        // Acceleration force is direction × moveStrength × drag; with strength 10 and drag 4 that
        // is 40 along the direction.
        owner.thisRigidbody.AddForce(owner.direction * owner.moveStrength * owner.thisRigidbody.drag, ForceMode.Acceleration);
        // Below dragValue the clip runs at a fixed 15 × fpsmultiplier fps. Otherwise fps is speed
        // × 0.07 × fpsmultiplier, truncated, so speed 100 with multiplier 1 gives 7 fps, and
        // speeds under about 14.3 give 0.
        if (owner.thisRigidbody.drag < owner.dragValue)
        {
            owner.aniSprite.ClipFps = 15 * owner.fpsmultiplier;
        }
        else
        {
            owner.aniSprite.ClipFps = (int)(owner.thisRigidbody.velocity.magnitude * 0.07f * owner.fpsmultiplier);
        }

        if (GameManager.instance.playerTransform && !owner.frozen && !GameManager.instance.blockTransform)
        {
            owner.fsm.changeState(owner.TransState);
            return;
        }
        else if (GameManager.instance.playerDefend && !owner.frozen)
        {
            
            // Defending while moving becomes a dodge when the cooldown has passed, and the impulse
            // is applied here before the switch. Otherwise it becomes a plain defend.
            if (owner.dodgeCooldown < Time.time)
            {
                owner.dodgeCooldown = Time.time + owner.dodgeCooldownTime;
                owner.rigidbody.AddForce(GameManager.instance.playerMoveDirection.normalized * owner.dodgeStrength * owner.rigidbody.drag, ForceMode.VelocityChange);
                owner.fsm.changeState(owner.DodgeState);
            }
            else  owner.fsm.changeState(owner.DefendState);
            return;
        }
        else if (GameManager.instance.playerAttack && owner.meleeCooldown < Time.time)
        {
            owner.meleeCooldown = Time.time + owner.meleeCooldownTime;
            owner.fsm.changeState(owner.MeleeState);
            return;
        }
        else if (GameManager.instance.playerSpecialATK && !owner.frozen && owner.SucatasCooldown < Time.time)
        {
            owner.SucatasCooldown = Time.time + owner.SucatasCooldownTime;
            GameManager.instance.playerSpecialATK = false;
            GB_specialattack.instance.suc = Time.time;
            GB_specialattack.instance.RunSuc();
            GameManager.instance.StartCoroutine(GameManager.instance.Sucatas());

        }

        if (!GameManager.instance.playerMove)
        {
            GameManager.instance.playerMove = false;
            owner.fsm.changeState(owner.IdleState);
        }
	}

	public void exit()
	{
        owner.sprtHandler.rotateSprite = false;
        // Clearing the flag means the next state sees no movement until input sets it again.
        GameManager.instance.playerMove = false;
	}
}
