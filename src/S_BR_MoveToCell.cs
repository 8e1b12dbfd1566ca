/*
 * Moves a BR_Controller over a 64-unit grid toward the cell that PigMap._linkmax gives for its
 * current cell, pushing its rigidbody with moveStrength each frame. The cell is chosen on entry
 * from S_BR_Idle, within 20 units, and every 0.5 s. It hands off to MeleeState when frozen and the
 * cooldown is due. It hands off to IdleState when the target is gone, beyond aggroRange, or in
 * sight inside distToMove.
 */
using UnityEngine;

public class S_BR_MoveToCell : I_State {
	public BR_Controller owner ;
	private int velocitycheck;
	private float timeToCheck;
	public S_BR_MoveToCell (BR_Controller go) 
	{
		owner = go;
	}
	public void enter()
	{		

		//Animation	
		int clipId = owner.aniSprite.GetClipIdByName("run_R");
		owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
		owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
		owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
		owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
		owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
		owner.sprtHandler.animPrefix = "run";
		owner.sprtHandler.rotateSprite = true;
        owner.sprtHandler.jumpDirection("run");
		owner.aniSprite.PlayFromFrame(owner.aniClip, 0);

		
		// From idle the cell is picked at once; from other states timeToCheck decides on the first
		// frame.
		if (owner.fsm.prevStateStr() == "S_BR_Idle")
		{
			getNextCellTarget();
		}
	}
	public void execute()
	{
		if (owner.frozen && Time.time > owner.attackcooldown)
		{
			// Same half-length cooldown as in idle, so a frozen boss keeps swinging while moving.
			owner.attackcooldown = Time.time + Random.Range (owner.attacksCooldownTime.x * 0.5f, owner.attacksCooldownTime.y  * 0.5f);
			owner.fsm.changeState(owner.MeleeState);
			return;
		}
		if (owner.targetObj == null)
		{
			owner.fsm.changeState(owner.IdleState);
			return;
		}
		
		Vector3 startPos = new Vector3 (owner.thisTransform.position.x, owner.thisTransform.position.y+50, owner.thisTransform.position.z);
		Vector3 dirVec = owner.targetObj.transform.position - owner.thisTransform.position;

		owner.targetDist =  Vector3.Distance(owner.targetObj.transform.position, owner.thisTransform.position);
		if (owner.targetDist > owner.aggroRange)
		{
			owner.fsm.changeState(owner.IdleState);
			return;
		}
		// Closer than distToMove, a clear ray from 50 units up returns to idle so an attack can be
		// chosen; if something blocks it, the boss keeps moving.
		if (owner.targetDist < owner.distToMove)
		{			
			RaycastHit rayColl;
			if( Physics.Raycast (startPos, dirVec.normalized, out rayColl, owner.aggroRange))
			{
				if (rayColl.collider.name == owner.targetObj.name)
				{
                    owner.fsm.changeState(owner.IdleState);
					return;
				}
			}
			
		}
		
		// From here targetDist is the distance to the cell, not the player.
		owner.targetDist = Vector3.Distance(owner.target, owner.transform.position);
		dirVec = owner.target - owner.transform.position;
		
		if (owner.targetDist <= 20 || Time.time > timeToCheck)
		{
			timeToCheck = Time.time + 0.5f;
			getNextCellTarget();
		}
		
		owner.direction = dirVec.normalized;
		owner.rigidbody.AddForce(owner.direction * owner.moveStrength * owner.rigidbody.drag, ForceMode.Acceleration);		
	}
	public void exit()
	{
		//sprite anim reset x
		owner.sprtHandler.rotateSprite = false;
	}
	private void getNextCellTarget()
	{
		
		// Cell index is (pos + 1024) / 64; x = -500 gives 524 / 64 = 8, whose centre is 8 * 64 -
		// 992 = -480.
		int x = ((int)(this.owner.transform.position.x + 1024))/64;
		int z = ((int)(this.owner.transform.position.z + 1024))/64;
		
		owner.target = GameManager.instance.PigMap._linkmax[x,z]*64 - new Vector3(1024 - 32,0,1024 - 32);
		
	}
	private void NewTarget()
	{
		owner.target = owner.transform.position + new Vector3 (Random.Range(-100, 100), 0, Random.Range(-100,100));
	}
}
