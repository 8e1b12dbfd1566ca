// Stand-in for Unity's AudioClip, AudioSource and AudioListener: no sound, only how long a clip plays.
using System;

namespace UnityEngine
{
	// The host makes placeholder clips: new AudioClip { name = "hit", length = 0.5f }.
	public sealed class AudioClip : Object
	{
		public float length { get; set; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
		public static bool pause;
	}

	// isPlaying stays true for the clip's length of game time after Play (or after the delay of
	// Play(delay in samples at 44100 Hz) and PlayDelayed(seconds)); a looping clip plays until Stop.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;

		[NonSerialized] bool playing;
		[NonSerialized] float position, wait;

		public bool isPlaying { get { return playing; } }
		public float time { get { return position; } set { position = value; } }

		public void Play() { Schedule(0f); }
		public void Play(ulong delay) { Schedule(delay / 44100f); }
		public void PlayDelayed(float delay) { Schedule(delay); }

		public void PlayOneShot(AudioClip clip) { }

		public void Stop()
		{
			playing = false;
			position = 0f;
			Engine.playing.Remove(this);
		}

		void Schedule(float delay)
		{
			if (clip == null) return;
			playing = true;
			position = 0f;
			wait = Math.Max(0f, delay);
			if (!Engine.playing.Contains(this)) Engine.playing.Add(this);
		}

		internal static void Advance(float dt)
		{
			foreach (AudioSource s in Engine.playing.ToArray())
			{
				if (s.destroyed || s.clip == null)
				{
					s.Stop();
					continue;
				}
				float run = dt;
				if (s.wait > 0f)
				{
					float used = Math.Min(s.wait, run);
					s.wait -= used;
					run -= used;
				}
				s.position += run;
				if (s.position < s.clip.length) continue;
				if (s.loop && s.clip.length > 0f) s.position %= s.clip.length;
				else s.Stop();
			}
		}
	}
}
