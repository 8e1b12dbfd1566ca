/*
 * Runs a BR_Controller away over a 64-unit grid using PigMap values. Each time it nears its cell
 * target, it steps to the lowest-valued of the eight neighbouring cells. It pushes with
 * fleeStrength and leaves for IdleState after 3 or 4 seconds, when the player is beyond 650 units,
 * or when there is no target. The FastPropagator component is unregistered while fleeing; exit
 * registers it again and clears the owner's flee flag.
 */
using UnityEngine;

public class S_BR_FleeToCell : I_State
{
	public BR_Controller owner;
	private float fleeTime;
	Vector3 previous;

	public S_BR_FleeToCell(BR_Controller go)
	{
		owner = go;
	}		
	public void enter()
	{
		//animation
		int clipId = owner.aniSprite.GetClipIdByName("run_R");
		owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
		owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
		owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
		owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
		owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
		owner.sprtHandler.animPrefix = "run";
		owner.sprtHandler.rotateSprite = true;
		owner.sprtHandler.jumpFrame("run");
		owner.aniSprite.PlayFromFrame(owner.aniClip, 0);

		// Integer Random.Range excludes the upper bound, so the flee lasts 3 or 4 seconds.
		fleeTime = Time.time + Random.Range (3, 5);
		owner.GetComponent<FastPropagator>().Unregister();

		getNextCellTarget();
	}

	public void execute()
	{

        if (owner.targetObj != null)
        {
            Vector3 dirVec = owner.targetObj.transform.position - owner.transform.position;

            owner.targetDist = Vector3.Distance(owner.target, owner.transform.position);
            dirVec = owner.target - owner.transform.position;

            // Within 20 units of the cell centre the next cell is chosen.
            if (owner.targetDist <= 20)
            {
                getNextCellTarget();
            }
            owner.direction = dirVec.normalized;

            owner.rigidbody.AddForce(owner.direction * owner.fleeStrength * owner.rigidbody.drag, ForceMode.Acceleration);

            owner.targetDist = Vector3.Distance(owner.targetObj.transform.position, owner.transform.position);

            // targetDist was just recomputed to the player, so the 650 limit is measured from the
            // player.
            if (Time.time > fleeTime || owner.targetDist > 650)
            {
                owner.fsm.changeState(owner.IdleState);
            }
        }
        else
        {
            owner.fsm.changeState(owner.IdleState);
        }
	}
	public void exit()
	{
		owner.GetComponent<FastPropagator>().Register();
		owner.flee = false;
	}
	private void FixFlee()
	{
		int tx = ((int)(this.owner.transform.position.x + 1024))/64;
		int tz = ((int)(this.owner.transform.position.z + 1024))/64;

	    Debug.Log(previous + " " + owner.target);

        if (previous != owner.target)
        {
            int x = (int)((previous.x + 1024) / 64);
            int z = (int)((previous.z + 1024) / 64);
            Debug.Log(x + " " + z + " " + tx + " " + tz);
            GameManager.instance.PigMap.SetInfluence(x, z, 1);

            previous = owner.target;
        }
	}

	private void getNextCellTarget()
	{

		int tx = ((int)(this.owner.transform.position.x + 1024))/64;
		int tz = ((int)(this.owner.transform.position.z + 1024))/64;

	    float value = GameManager.instance.PigMap.GetValue(tx, tz);
	    float value2 = GameManager.instance.PigMap.GetValue(tx - 1, tz + 1);
        // Cells with a value of 0 or less count as 10, the same as the starting best, so they are
        // chosen only when no neighbour scores lower; values above 10 are never chosen.
        if (value2 <= 0)
            value2 = 10;
        float value3 = GameManager.instance.PigMap.GetValue(tx, tz + 1);
        if (value3 <= 0)
            value3 = 10;
        float value4 = GameManager.instance.PigMap.GetValue(tx + 1, tz + 1);
        if (value4 <= 0)
            value4 = 10;
        float value5 = GameManager.instance.PigMap.GetValue(tx - 1, tz);
        if (value5 <= 0)
            value5 = 10;
        float value6 = GameManager.instance.PigMap.GetValue(tx + 1, tz);
        if (value6 <= 0)
            value6 = 10;
        float value7 = GameManager.instance.PigMap.GetValue(tx - 1, tz - 1);
        if (value7 <= 0)
            value7 = 10;
        float value8 = GameManager.instance.PigMap.GetValue(tx, tz - 1);
        if (value8 <= 0)
            value8 = 10;
        float value9 = GameManager.instance.PigMap.GetValue(tx + 1, tz - 1);
        if (value9 <= 0)
            value9 = 10;
        // The current cell's value is replaced by 10, so the search starts from a best of 10 and
        // ignores the cell the boss stands in.
        value = 10.0f;

        float x = 0;
        float z = 0;

        // Comparisons use <=, so on ties the later neighbour in this order wins; e.g. (tx, tz+1)
        // and (tx+1, tz) both at 4 with the rest at 10 picks (tx+1, tz).
        if (value2 <= value)
        {
            value = value2;
            x = tx - 1;
            z = tz + 1;
        }

        if (value3 <= value)
        {
            value = value3;
            x = tx;
            z = tz + 1;
        }

        if (value4 <= value)
        {
            value = value4;
            x = tx + 1;
            z = tz + 1;
        }

        if (value5 <= value)
        {
            value = value5;
            x = tx - 1;
            z = tz;
        }

        if (value6 <= value)
        {
            value = value6;
            x = tx + 1;
            z = tz;
        }

        if (value7 <= value)
        {
            value = value7;
            x = tx - 1;
            z = tz - 1;
        }

        if (value8 <= value)
        {
            value = value8;
            x = tx;
            z = tz - 1;
        }

        if (value9 <= value)
        {
            value = value9;
            x = tx + 1;
            z = tz - 1;
        }

        // The target is left unchanged when either index is 0, which includes the case where no
        // neighbour scored 10 or less.
        if (x != 0 && z != 0)
        {
            // Cell centre in world space, e.g. cell 17 gives 17 * 64 - 1024 + 32 = 96.
            owner.target = new Vector3(x * 64 - 1024 + 32, 0, z * 64 - 1024 + 32);
        }



	}
}
