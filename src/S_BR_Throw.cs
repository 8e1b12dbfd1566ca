/*
 * Runs one throw for a BR_Controller. The clip's event frame spawns the AI/Throw_Bone resource and
 * launches it along owner.direction, and completion returns to IdleState. The bone receives the
 * damage and a reference to the owner, so its hit or miss can change the owner's melee mode.
 */
using UnityEngine;

public class S_BR_Throw : I_State
{	
	public BR_Controller owner ;
	public S_BR_Throw (BR_Controller go) {
		owner = go;
	}
	public void enter()
    {		
		//Animation	
		int clipId = owner.aniSprite.GetClipIdByName("throw_R");
		owner.aniClip.fps = owner.aniSprite.Library.clips[clipId].fps;
		owner.aniClip.frames = owner.aniSprite.Library.clips[clipId].frames;
		owner.aniClip.loopStart = owner.aniSprite.Library.clips[clipId].loopStart;
		owner.aniClip.name = owner.aniSprite.Library.clips[clipId].name;
		owner.aniClip.wrapMode = owner.aniSprite.Library.clips[clipId].wrapMode;
		owner.sprtHandler.animPrefix = "throw";
		owner.sprtHandler.rotateSprite = true;
		owner.sprtHandler.jumpFrame("throw");
		owner.sprtHandler.jumpDirection("throw");

        owner.aniSprite.PlayFromFrame(owner.aniClip, 0);
		
		//Events and Collisions
		owner.aniSprite.AnimationCompleted = onComplete;
		owner.aniSprite.AnimationEventTriggered = onEvent;
        if (owner.hide)
        {
            owner.Unhide();
        }
        owner.audioSRC.PlayOneShot(owner.swing1SFX);
	}
	public void execute()
    {

	}
	public void exit()
    {
		owner.aniSprite.AnimationCompleted = null;
		owner.aniSprite.AnimationEventTriggered = null;
	}
	void onComplete (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        owner.fsm.changeState(owner.IdleState);
	}
	void onEvent (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip, int frameNum)
	{
		GameObject atk = Resources.Load("AI/Throw_Bone", typeof(GameObject)) as GameObject;
		// Spawned 50 units up and rangedRange units ahead along the aim direction that Idle set.
		GameObject col_atk = (GameObject)GameObject.Instantiate(atk, this.owner.transform.position + new Vector3(0, 50,0)+ owner.direction * owner.rangedRange, atk.transform.rotation);
		// Applied once at spawn with magnitude 2500 in the default ForceMode.Force.
		col_atk.rigidbody.AddForce(owner.direction * 2500);
        col_atk.GetComponent<Bone_Controller>().damage = owner.rangedDMG;
        col_atk.GetComponent<Bone_Controller>().sender = owner;
	}
}
