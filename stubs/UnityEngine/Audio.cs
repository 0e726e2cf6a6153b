// Stand-in for Unity's AudioClip and AudioSource: no sound output. A placeholder .wav, .mp3 or
// .ogg under Resources loads as a blank clip named after the file; a source only keeps what it is
// told to play.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class AudioClip : Object
	{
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

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
