// Stand-in for Unity's legacy Animation component: no clips are sampled; it keeps the name of the
// clip last played.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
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
