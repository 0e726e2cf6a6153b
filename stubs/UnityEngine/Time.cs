// Stand-in for Unity's Time: each frame of the stand-in's loop lasts a fixed time, scaled by
// timeScale (unscaled time is not).
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The real length of one frame of the stand-in's loop.</summary>
		public const float fixedFrameTime = 1f / 30f;

		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - _levelLoadTime; } }
		public static int frameCount { get; private set; }

		private static float _levelLoadTime;

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = fixedFrameTime;
			deltaTime = fixedFrameTime * timeScale;
			time += deltaTime;
			unscaledTime += unscaledDeltaTime;
		}

		internal static void LevelLoaded()
		{
			_levelLoadTime = time;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = unscaledDeltaTime = time = unscaledTime = _levelLoadTime = 0f;
			frameCount = 0;
		}
	}
}
