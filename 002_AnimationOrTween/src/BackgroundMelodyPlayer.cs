using UnityEngine;

/// <summary>
/// Plays the melody of the audio source beside it in a loop.
/// </summary>
public class BackgroundMelodyPlayer : MonoBehaviour
{
	protected void Awake()
	{
		audio.loop = true;
	}
}
