/*
 * Extension methods on Unity's AudioSource that assign a clip and start it, optionally looping or
 * at a random pitch. The two coroutine versions check isPlaying once per frame, so they only
 * advance when started with StartCoroutine. fadeOut restores the source's volume and clears its
 * clip when it finishes, and its own guard depends on that cleared clip to accept the next call.
 */
using UnityEngine;

public static class AudioSourceExtension {

	public static void playMusic(this AudioSource audioSource, AudioClip audioClip, bool loopable)
	{
		audioSource.clip = audioClip;
		audioSource.loop = loopable;
		audioSource.Play();
	}

	public static void playClip(this AudioSource audioSource, AudioClip audioClip)
	{
		audioSource.clip = audioClip;
		audioSource.Play();
	}

	public static void playClip(this AudioSource audioSource, AudioClip audioClip, float pitchMin, float pitchMax)
	{
		audioSource.clip = audioClip;
		// The float overload of Random.Range can return either bound. The pitch stays on the
		// source afterwards, because the other methods never reset it.
		audioSource.pitch = Random.Range (pitchMin, pitchMax);
		audioSource.Play();
	}

    public static System.Collections.IEnumerator playClip(this AudioSource audioSource, AudioClip audioClip, System.Action onComplete)
	{
		audioSource.playClip(audioClip);
		while(audioSource.isPlaying)
		{ yield return null; }
	    onComplete();
	}

    public static System.Collections.IEnumerator fadeOut(this AudioSource audioSource, AudioClip audioClip, float duration, System.Action onFadeOut, System.Action onComplete)
    {
        // Runs only when the source has no clip assigned. Otherwise it yields one frame and ends
        // without playing anything.
        if (audioSource.clip != null) { yield return null; }
		else
		{
			float defaultVolume = audioSource.volume;
			audioSource.playClip(audioClip);
			// Fade starts duration seconds before the clip ends, e.g. a 10 s clip with 2 s fade
			// starts fading at 8 s; a fade longer than the clip starts at 0, and one of 0 when the
			// clip stops.
			float startFadeTime = Mathf.Max(0.0f, audioClip.length - duration);
			while(audioSource.time < startFadeTime && audioSource.isPlaying)
			{ yield return null; }
			
			if(onFadeOut != null) { onFadeOut(); }
			float startingVolume = audioSource.volume;
			while(audioSource.volume > 0.0f)
			{
				// Each frame removes an equal share of the starting volume, so it reaches zero
				// after about duration seconds. For example, volume 1 over 2 s at 60 fps loses
				// 1/120 per frame for 120 frames.
				audioSource.volume -= Time.deltaTime * startingVolume / duration;
				yield return null;
			}
			while(audioSource.isPlaying)
			{ yield return null; }
			
			audioSource.volume = defaultVolume;
			// Clearing the clip lets the guard at the top accept the next fadeOut.
			audioSource.clip = null;
			if(onComplete != null) { onComplete(); }
		}
    }
}
