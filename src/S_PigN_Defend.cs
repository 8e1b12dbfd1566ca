/*
 * Defend state of the pig's state machine. enter plays def_R with sprite rotation on and raises
 * the rigidbody mass to 15, saving the previous mass first. Each frame, execute leaves for dodge,
 * melee or idle according to GameManager's input flags. exit restores the saved mass.
 */
using UnityEngine;

public class S_PigN_Defend : I_State
{
	private Pig_Controller owner;
    private float savemass;
    
	public S_PigN_Defend( Pig_Controller go )
	{
        owner = go;

	}

	public void enter()
	{
        int clip = owner.aniSprite.GetClipIdByName("def_R");

        // The library clip's fields are copied into the owner's shared aniClip, which is then
        // played. Every pig state reuses that one clip object this way.
        owner.aniClip.fps = owner.aniSprite.Library.clips[clip].fps;
        owner.aniClip.frames = owner.aniSprite.Library.clips[clip].frames;
        owner.aniClip.loopStart = owner.aniSprite.Library.clips[clip].loopStart;
        owner.aniClip.name = owner.aniSprite.Library.clips[clip].name;
        owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clip].wrapMode;

        owner.sprtHandler.animPrefix = "def";
        owner.sprtHandler.rotateSprite = true;
        owner.sprtHandler.jumpDirection("def");


        owner.aniSprite.PlayFromFrame(owner.aniClip, 0);

        savemass = owner.rigidbody.mass;
        owner.rigidbody.mass = 15f;
	}

	public void execute()
	{
        if (GameManager.instance.playerMove && owner.dodgeCooldown < Time.time)
        {
            owner.dodgeCooldown = Time.time + owner.dodgeCooldownTime;
            owner.rigidbody.mass = savemass;
            // The impulse is a velocity change, so mass does not affect it: direction ×
            // dodgeStrength × drag. For example, strength 10 and drag 5 adds 50 units per second.
            owner.rigidbody.AddForce(GameManager.instance.playerMoveDirection.normalized * owner.dodgeStrength * owner.rigidbody.drag, ForceMode.VelocityChange);
            owner.fsm.changeState(owner.DodgeState);
        }
        else if (GameManager.instance.playerAttack)
        {
            owner.fsm.changeState(owner.MeleeState);
            // Clearing playerDefend stops Idle from going straight back into defend once the melee
            // ends.
            GameManager.instance.playerDefend = false;
        }
        else if (!GameManager.instance.playerDefend)
        {
            owner.fsm.changeState(owner.IdleState);
        }
	}

	public void exit()
	{
        owner.rigidbody.mass = savemass;
        owner.sprtHandler.rotateSprite = false;
	}
}
