// Stand-in for the VK Android plugin (Java class com.unity.bridge.AndroidVKBridge): the login
// dialog signs in the device's user of SocialUsers and answers the listener object by
// UnitySendMessage, as the plugin does. API calls go over HTTP (VkManager), not through here.
using com.unity3d.player;

namespace com.unity.bridge
{
	public class AndroidVKBridge
	{
		private string _listener;
		private SocialUsers.Session _session;

		public void Init(string appId, string listenerName)
		{
			_listener = listenerName;
		}

		public bool IsLoggedIn()
		{
			lock (SocialUsers.Lock)
				return _session != null && SocialUsers.Sessions.Contains(_session);
		}

		public void LogOut()
		{
			_session = null;
		}

		public void Authorize(string scope)
		{
			if (SocialUsers.RefuseLogin.Contains("vk"))
			{
				UnityPlayer.UnitySendMessage(_listener, "onAccessDenied", "User canceled request");
				return;
			}
			_session = SocialUsers.SignIn("vk");
			UnityPlayer.UnitySendMessage(_listener, "onUserAuthorized", _session.Token + "," + _session.UserId);
		}

		public string GetAccessToken()
		{
			return IsLoggedIn() ? _session.Token : string.Empty;
		}

		public string GetCurrentUserID()
		{
			return IsLoggedIn() ? _session.UserId : string.Empty;
		}
	}
}
