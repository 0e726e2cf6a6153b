/*
 * Writes a message to Unity's console at the given DebugLevel; any level other than Error and
 * Warning goes to Debug.Log.
 */
using UnityEngine;

public static class DebugUtils
{
	public static void Log(string message, DebugLevel level)
	{
		switch (level)
		{
			case DebugLevel.Error:
				Debug.LogError(message);
				break;
			case DebugLevel.Warning:
				Debug.LogWarning(message);
				break;
			default:
				Debug.Log(message);
				break;
		}
	}
}
