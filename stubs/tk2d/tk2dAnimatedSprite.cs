// Stand-in for 2D Toolkit's older tk2dAnimatedSprite: a sprite that plays clips of its own library by name.
using System;
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
	// Host side: the clips Play looks names up in.
	public tk2dSpriteAnimation Library;

	[NonSerialized] tk2dSpriteAnimationClip currentClip;
	[NonSerialized] int currentFrame;
	[NonSerialized] float clock;
	[NonSerialized] bool playing;

	// Host side: the clip last started.
	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return currentClip; }
	}

	// An unknown name plays nothing; the clip already playing goes on without restarting.
	public void Play(string clipName)
	{
		if (Library == null || Library.clips == null)
			return;
		tk2dSpriteAnimationClip clip = Array.Find(Library.clips, c => c != null && c.name == clipName);
		if (clip == null || (playing && clip == currentClip))
			return;
		currentClip = clip;
		currentFrame = 0;
		clock = 0f;
		playing = true;
		ShowFrame();
	}

	void Update()
	{
		if (!playing || currentClip.frames == null || currentClip.frames.Length == 0)
			return;
		int count = currentClip.frames.Length;
		clock += Time.deltaTime * currentClip.fps;
		while (clock >= 1f - 1e-4f && playing)
		{
			clock -= 1f;
			if (currentFrame + 1 < count)
				currentFrame++;
			else if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
				playing = false;
			else
				currentFrame = currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.LoopSection ? Math.Max(0, Math.Min(currentClip.loopStart, count - 1)) : 0;
			ShowFrame();
		}
	}

	void ShowFrame()
	{
		if (currentClip.frames == null || currentFrame >= currentClip.frames.Length || currentClip.frames[currentFrame] == null)
			return;
		tk2dSpriteAnimationFrame f = currentClip.frames[currentFrame];
		if (f.spriteCollection != null)
			Collection = f.spriteCollection;
		spriteId = f.spriteId;
	}
}
