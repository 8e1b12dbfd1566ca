using UnityEngine;

/// <summary>
/// Holds the music's AudioSource; other scripts play their one-shot sounds through it.
/// </summary>
public class MusicManager : MonoBehaviour
{
	public AudioSource MscSRC;

	private static MusicManager _instance;
	public static MusicManager instance
	{
		get { return _instance; }
		set { _instance = value; }
	}

	void Awake()
	{
		_instance = this;
		if (MscSRC == null)
			MscSRC = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Plays a sound over the music without stopping it.
	/// </summary>
	public void PlayBeat(AudioClip clip)
	{
		MscSRC.PlayOneShot(clip);
	}
}
