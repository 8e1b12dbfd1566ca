// Stand-in for 2D Toolkit's animation library asset, its clips and their frames.
public class tk2dSpriteAnimation : UnityEngine.Object
{
	public tk2dSpriteAnimationClip[] clips;

	public tk2dSpriteAnimation(params tk2dSpriteAnimationClip[] clips)
	{
		this.clips = clips ?? new tk2dSpriteAnimationClip[0];
	}
}

public class tk2dSpriteAnimationClip
{
	// Loop: back to frame 0 after the last; LoopSection: back to loopStart; Once: stops on the last frame and completes.
	public enum WrapMode { Loop, LoopSection, Once }

	public string name = "";
	public float fps = 30f;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public int loopStart;
	public WrapMode wrapMode = WrapMode.Loop;
}

public class tk2dSpriteAnimationFrame
{
	// Null keeps the sprite's own collection.
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
	public bool triggerEvent;
}
