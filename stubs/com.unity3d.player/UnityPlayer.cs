// Stand-in for the Android player's UnityPlayer.UnitySendMessage, by which the Java plugins call
// back into the scene: the message goes to the named object's components, as Unity delivers it.
using UnityEngine;

namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			var target = GameObject.Find(objectName);
			if (target == null)
			{
				Debug.LogWarning("UnitySendMessage: no object named " + objectName);
				return;
			}
			target.SendMessage(methodName, message);
		}
	}
}
