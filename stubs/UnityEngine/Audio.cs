// Stand-in for Unity's AudioClip and AudioSource: no sound output. A placeholder .wav, .mp3 or
// .ogg under Resources loads as a blank clip named after the file; a source only keeps what it is
// told to play.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Seconds; a blank placeholder lasts no time.</summary>
		public float length;

		[ModuleInitializer]
		internal static void RegisterPlaceholders()
		{
			foreach (var extension in new[] { ".wav", ".mp3", ".ogg" })
				Resources.Placeholders[extension] = file => new AudioClip();
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;

		private float _playedAt = float.NegativeInfinity;

		/// <summary>Seconds since Play, while playing.</summary>
		public float time { get { return isPlaying ? Time.time - _playedAt : 0f; } }

		public bool isPlaying
		{
			get { return clip != null && (loop ? !float.IsNegativeInfinity(_playedAt) : Time.time < _playedAt + clip.length); }
		}

		public void Play()
		{
			_playedAt = Time.time;
		}

		public void Stop()
		{
			_playedAt = float.NegativeInfinity;
		}
	}
}
