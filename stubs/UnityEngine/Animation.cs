// Stand-in for Unity's legacy Animation component, AnimationClip and AnimationState: no clips are
// sampled, so a played clip is over at once; it keeps the name of the clip last played.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public float normalizedTime = 1f;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip = new AnimationClip();

		public bool isPlaying { get { return false; } }

		public AnimationState this[string name] { get { return new AnimationState(); } }

		public string LastPlayed { get; private set; }

		public bool Play()
		{
			return Play("");
		}

		public bool Play(string animation)
		{
			LastPlayed = animation;
			return true;
		}
	}
}
