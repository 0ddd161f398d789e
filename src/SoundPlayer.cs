/*
 * Plays clips on its object's AudioSource, fetched in Awake, so that source must be added first.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour {

	public static SoundPlayer Instance;

	private AudioSource _source;

	private void Awake()
	{
		Instance = this;
		_source = GetComponent<AudioSource>();
	}

	public void Play(AudioClip clip)
	{
		_source.PlayOneShot(clip);
	}
}
