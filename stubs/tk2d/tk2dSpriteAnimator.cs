// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays a clip's frames on the object's sprite at ClipFps in game time.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	tk2dSpriteAnimation library;

	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	// What is playing is not copied by Instantiate (nor are the callbacks): a copy starts with nothing playing.
	[NonSerialized] tk2dSpriteAnimationClip currentClip;
	[NonSerialized] int currentFrame;
	[NonSerialized] float clock;
	[NonSerialized] float clipFps;
	[NonSerialized] bool playing;
	[NonSerialized] bool startFramePending;
	[NonSerialized] int playCount;

	public tk2dSpriteAnimation Library
	{
		get { return library; }
		set { library = value; }
	}

	public tk2dBaseSprite Sprite
	{
		get { return GetComponent<tk2dBaseSprite>(); }
	}

	public float ClipFps
	{
		get { return clipFps; }
		set { clipFps = value; }
	}

	// Host side: the clip last started, playing or finished.
	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return currentClip; }
	}

	public int GetClipIdByName(string clipName)
	{
		if (library == null || library.clips == null)
			return -1;
		for (int i = 0; i < library.clips.Length; i++)
			if (library.clips[i] != null && library.clips[i].name == clipName)
				return i;
		return -1;
	}

	// An unknown name plays nothing; the clip already playing goes on without restarting.
	public void Play(string clipName)
	{
		int id = GetClipIdByName(clipName);
		if (id < 0)
			return;
		tk2dSpriteAnimationClip clip = library.clips[id];
		if (playing && currentClip == clip)
			return;
		PlayFromFrame(clip, 0);
	}

	// Shows the frame at once; its event (if any) fires on the next update, so callbacks set right after this call
	// still get it. A clip without frames plays nothing, and a once-only one completes on the next update.
	public void PlayFromFrame(tk2dSpriteAnimationClip clip, int frame)
	{
		playCount++;
		currentClip = clip;
		playing = clip != null;
		clock = 0f;
		startFramePending = true;
		if (clip == null)
			return;
		clipFps = clip.fps;
		int count = FrameCount(clip);
		currentFrame = count == 0 ? 0 : Math.Max(0, Math.Min(frame, count - 1));
		if (count > 0)
			ShowFrame(currentFrame);
	}

	public void SetSprite(tk2dSpriteCollectionData collection, int spriteId)
	{
		tk2dBaseSprite sprite = Sprite;
		if (sprite == null)
			return;
		sprite.Collection = collection;
		sprite.spriteId = spriteId;
	}

	void Update()
	{
		if (!playing || currentClip == null)
			return;
		int play = playCount;
		tk2dSpriteAnimationClip clip = currentClip;
		int count = FrameCount(clip);
		if (startFramePending)
		{
			startFramePending = false;
			if (count == 0)
			{
				if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
					Finish(clip);
				return;
			}
			TriggerEvent(clip, currentFrame);
			if (play != playCount)
				return;
		}
		if (count == 0)
			return;
		clock += Time.deltaTime * clipFps;
		while (clock >= 1f - 1e-4f)
		{
			clock -= 1f;
			int next = currentFrame + 1;
			if (next >= count)
			{
				if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
				{
					Finish(clip);
					return;
				}
				next = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.LoopSection ? Math.Max(0, Math.Min(clip.loopStart, count - 1)) : 0;
			}
			currentFrame = next;
			ShowFrame(next);
			TriggerEvent(clip, next);
			if (play != playCount)
				return;
			count = FrameCount(clip);
			if (count == 0)
				return;
		}
	}

	void Finish(tk2dSpriteAnimationClip clip)
	{
		playing = false;
		if (AnimationCompleted != null)
			AnimationCompleted(this, clip);
	}

	void TriggerEvent(tk2dSpriteAnimationClip clip, int frame)
	{
		tk2dSpriteAnimationFrame f = clip.frames[frame];
		if (f != null && f.triggerEvent && AnimationEventTriggered != null)
			AnimationEventTriggered(this, clip, frame);
	}

	void ShowFrame(int frame)
	{
		tk2dSpriteAnimationFrame f = currentClip.frames[frame];
		tk2dBaseSprite sprite = Sprite;
		if (f == null || sprite == null)
			return;
		if (f.spriteCollection != null)
			sprite.Collection = f.spriteCollection;
		sprite.spriteId = f.spriteId;
	}

	static int FrameCount(tk2dSpriteAnimationClip clip)
	{
		return clip.frames == null ? 0 : clip.frames.Length;
	}
}
