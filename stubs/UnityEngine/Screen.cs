// Stand-in for Unity's Screen: the device's screen size in pixels, set by the host (a phone held upright by default).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
	}
}
