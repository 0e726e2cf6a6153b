/*
 * Plays sound effects by name from Clips, giving each clip one AudioSource that is added on its
 * first play and reused by later plays and by StopClip. A delayed play waits in a coroutine and
 * then plays with zero delay, so the clip lookup and the play-mode check happen when the sound is
 * due, not when it is asked for.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sound effects by clip name, one audio source a clip.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance { get; private set; }

	public AudioClip[] Clips = new AudioClip[0];

	private readonly Dictionary<string, AudioSource> _sources = new Dictionary<string, AudioSource>();

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void PlayClip(string clipName, AudioPlayMode playMode, float delay)
	{
		if (delay > 0)
		{
			StartCoroutine(PlayLater(clipName, playMode, delay));
			return;
		}
		var clip = System.Array.Find(Clips, c => c != null && c.name == clipName);
		if (clip == null)
		{
			Debug.LogWarning("AudioManager: no clip " + clipName);
			return;
		}
		AudioSource source;
		if (!_sources.TryGetValue(clipName, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			source.clip = clip;
			_sources.Add(clipName, source);
		}
		// Example for HalfLapping with a 2-second clip: at 0.5 s in, the call is ignored; at 1.2
		// s, Play restarts the clip from the start. SingleClip never interrupts.
		if (source.isPlaying && (playMode == AudioPlayMode.SingleClip ||
			playMode == AudioPlayMode.HalfLapping && source.time < clip.length / 2))
		{
			return;
		}
		source.Play();
	}

	private IEnumerator PlayLater(string clipName, AudioPlayMode playMode, float delay)
	{
		yield return new WaitForSeconds(delay);
		PlayClip(clipName, playMode, 0);
	}

	public void StopClip(string clipName)
	{
		AudioSource source;
		if (_sources.TryGetValue(clipName, out source))
		{
			source.Stop();
		}
	}
}
