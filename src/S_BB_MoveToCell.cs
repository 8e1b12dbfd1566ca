/*
 * Moves a BB_Controller across a 64-unit grid toward the cell that PigMap._linkmax gives for its
 * current cell, pushing its rigidbody each frame. It picks a new cell on entry from S_BB_Idle,
 * when within 30 units, and every 0.5 s. It switches to MeleeState when frozen and off cooldown.
 * It switches to IdleState when the target is gone, or when a capsule cast sees the target while
 * close or out of aggro range.
 */
using UnityEngine;

public class S_BB_MoveToCell : I_State {
	public BB_Controller owner ;
	private int velocitycheck;
	private float timeToCheck;

	private Vector3 startPos;
	private Vector3 dirVec;

	public S_BB_MoveToCell (BB_Controller go) 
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

		
		// Entry from S_BB_Idle picks a cell at once; otherwise the 0.5 s timer below picks one
		// once timeToCheck has passed.
		if (owner.fsm.prevStateStr() == "S_BB_Idle")
		{
			getNextCellTarget();
		}
	}
	public void execute()
	{
        if (owner.frozen && Time.time > owner.meleeCooldown && !owner.selfdestruct)
		{
			// Frozen melee uses half the usual cooldown range, e.g. BBmeleeCooldownTime (2,4)
			// gives 1 to 2 s.
			owner.meleeCooldown = Time.time + Random.Range (owner.BBmeleeCooldownTime.x * 0.5f, owner.BBmeleeCooldownTime.y  * 0.5f);
			owner.fsm.changeState(owner.MeleeState);
			return;
		}
		if (owner.targetObj == null)
		{
			owner.fsm.changeState(owner.IdleState);
			return;
		}


          startPos.Set(owner.thisTransform.position.x, owner.thisTransform.position.y + 50, owner.thisTransform.position.z);
          dirVec = owner.targetObj.transform.position - owner.thisTransform.position;
          owner.targetDist = Vector3.Distance(owner.targetObj.transform.position, owner.thisTransform.position);


          if (owner.targetDist < owner.distToMove || owner.targetDist > owner.aggroRange)
          {
              RaycastHit rayColl;
              // A capsule of radius 20 spans from 50 units up toward the target and is swept along
              // dirVec; only a first hit whose name matches the target ends the move.
              if (Physics.CapsuleCast(startPos, startPos + dirVec, 20, dirVec.normalized, out rayColl, owner.aggroRange))
              {
                  if (rayColl.collider.name == owner.targetObj.name)
                  {
                      owner.fsm.changeState(owner.IdleState);
                      return;
                  }
              }

          }

          // From here targetDist measures the distance to the cell target, not to the player.
          owner.targetDist = Vector3.Distance(owner.target, owner.thisTransform.position);
			dirVec = owner.target - owner.thisTransform.position;
			
			if (owner.targetDist <= 30 || Time.time > timeToCheck)
			{
				timeToCheck = Time.time + 0.5f;
				getNextCellTarget();
			}
		
			owner.direction = dirVec.normalized;
			owner.rigidbody.AddForce(owner.direction * owner.moveStrength * owner.thisRigidbody.drag, ForceMode.Acceleration);
	}
	private void getNextCellTarget()
	{
		
		// Cell index is (pos + 1024) / 64, e.g. x = 100 gives 1124 / 64 = 17.
		int x = ((int)(this.owner.transform.position.x + 1024))/64;
		int z = ((int)(this.owner.transform.position.z + 1024))/64;
		
		// Maps the cell back to its centre: 17 * 64 - 992 = 96, the middle of 64 to 128.
		owner.target = GameManager.instance.PigMap._linkmax[x,z]*64 - new Vector3(1024 - 32,0,1024 - 32);
	}
	public void exit()
	{
		//sprite anim reset x
		owner.sprtHandler.rotateSprite = false;
	}
}
