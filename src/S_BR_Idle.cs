/*
 * Picks the BR_Controller's next action from the distance to its target and whether it can see the
 * target. It melees within 125 units and throws within distThrow while not in melee mode. It moves
 * when farther than distToMove or when the ray hits something else. All attacks share
 * attackcooldown, and a frozen boss attacks on half the cooldown. If no other transition fires, it
 * switches to IdleState2 after a random 0.5 to 7 seconds.
 */
using UnityEngine;

public class S_BR_Idle : I_State
{
    public BR_Controller owner;
    float randomTime;
    public S_BR_Idle(BR_Controller go)
    {
        owner = go;
    }
    public void enter()
    {
        //animation
        int clipId = owner.aniSprite.GetClipIdByName("idle_R");
        owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
        owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
        owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
        owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
        owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
        owner.sprtHandler.animPrefix = "idle";
        owner.sprtHandler.rotateSprite = false;
        owner.sprtHandler.jumpDirection("idle");
        owner.aniSprite.PlayFromFrame(owner.aniClip, 0);

        // Float Random.Range, so the wait can be any value between 0.5 and 7 s.
        randomTime = Time.time + Random.Range(0.5f, 7);
    }
    public void execute()
    {
        if (owner.targetObj != null)
        {
            // While flee is set, this state makes no transition until the flag is cleared.
            if (!owner.flee)
            {
                if (owner.frozen && Time.time > owner.attackcooldown)
                {
                    // Half the usual range, e.g. attacksCooldownTime (2,4) gives 1 to 2 s.
                    owner.attackcooldown = Time.time + Random.Range(owner.attacksCooldownTime.x *0.5f, owner.attacksCooldownTime.y * 0.5f);
                    owner.fsm.changeState(owner.MeleeState);
                    return;
                }
                owner.target = owner.targetObj.transform.position;
                
                owner.targetDist = Vector3.Distance(owner.target, owner.thisTransform.position);
                if (owner.targetDist <= owner.aggroRange)
                {
                  
                    Vector3 startPos = new Vector3(owner.thisTransform.position.x, owner.thisTransform.position.y + 50, owner.thisTransform.position.z);
                    Vector3 dirVec = owner.targetObj.transform.position - owner.thisTransform.position;
                  
                    RaycastHit rayColl;
                    // The ray starts 50 units up; only a first hit whose name matches the target
                    // counts as sight.
                    if (Physics.Raycast(startPos, dirVec.normalized, out rayColl, owner.aggroRange))
                    {
                        if (rayColl.collider.name == owner.targetObj.name)
                        {
                          // Melee is checked before throw, and the throw branch is skipped while
                          // melee is true, as with BoneRangerMelee or after four misses. Inside
                          // distToMove with the cooldown running, no branch fires and the boss
                          // holds position.
                          if (owner.targetDist <= 125 && Time.time > owner.attackcooldown)
                            {
                                owner.direction = dirVec.normalized;
                                owner.attackcooldown = Time.time + Random.Range(owner.attacksCooldownTime.x, owner.attacksCooldownTime.y);
                                owner.fsm.changeState(owner.MeleeState);
                                return;
                            }
                            else if (owner.targetDist <= owner.distThrow && Time.time > owner.attackcooldown && !owner.melee  && !owner.frozen)
                            {
                                owner.direction = dirVec.normalized;
                                owner.attackcooldown = Time.time + Random.Range(owner.attacksCooldownTime.x, owner.attacksCooldownTime.y);
                          
                                owner.fsm.changeState(owner.ThrowState);
                                return;
                            }
                            else if (owner.targetDist > owner.distToMove)
                            {
                                owner.fsm.changeState(owner.MoveState);
                                return;
                            }
                        }
                        else if (owner.targetDist <= owner.aggroRange)
                        {
                            // Any other collider between them sends it moving to find a path.
                            owner.fsm.changeState(owner.MoveState);
                            return;
                        }

                    }
                    // Reached only when the target is within aggroRange and no transition fired; a
                    // target beyond aggroRange keeps the boss here with no switch to IdleState2.
                    if (Time.time > randomTime)
                    {
                        owner.fsm.changeState(owner.IdleState2);
                    }
                }
            }
        }
        else
        {
            if (Time.time > randomTime)
            {
                owner.fsm.changeState(owner.IdleState2);
            }
        }
    }
    public void exit()
    {
        //sprite anim reset X
        owner.sprtHandler.rotateSprite = false;
    }
}
