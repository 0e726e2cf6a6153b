// Stand-in for Unity's Debug: each call writes a line to the error stream, Unity's log apart from the screen.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild = false;

		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("Exception: " + exception);
		}
	}
}
