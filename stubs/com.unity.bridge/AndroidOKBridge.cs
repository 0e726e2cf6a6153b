// Stand-in for the OK Android plugin (Java class com.unity.bridge.AndroidOKBridge): it signs in
// the device's user of SocialUsers, refreshes the token and answers the OK API methods the game
// calls (users.getInfo, friends.get, friends.getAppUsers) from SocialUsers, calling the listener
// object back by UnitySendMessage with "id:json", as the plugin does.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using com.unity3d.player;

namespace com.unity.bridge
{
	public class AndroidOKBridge
	{
		private string _listener;
		private SocialUsers.Session _session;

		public void Init(string appId, string appSecret, string appKey, string listenerName)
		{
			_listener = listenerName;
		}

		public bool IsLoggedIn()
		{
			lock (SocialUsers.Lock)
				return _session != null && SocialUsers.Sessions.Contains(_session);
		}

		public void Authorize(string scope)
		{
			if (SocialUsers.RefuseLogin.Contains("ok"))
			{
				UnityPlayer.UnitySendMessage(_listener, "onErrorGettingTocken", "canceled");
				return;
			}
			_session = SocialUsers.SignIn("ok");
			UnityPlayer.UnitySendMessage(_listener, "onSuccessGettingTocken", _session.Token);
			UnityPlayer.UnitySendMessage(_listener, "onUserIdGetted", _session.UserId);
		}

		public void RefreshAccessToken()
		{
			if (!IsLoggedIn())
			{
				UnityPlayer.UnitySendMessage(_listener, "onErrorGettingTocken", "not logged in");
				return;
			}
			_session.Expired = true;
			_session = SocialUsers.SignIn("ok");
			UnityPlayer.UnitySendMessage(_listener, "onSuccessGettingTocken", _session.Token);
		}

		public void LogOut()
		{
			_session = null;
		}

		public string GetAccessToken()
		{
			return IsLoggedIn() ? _session.Token : string.Empty;
		}

		public string GetCurrentUserID()
		{
			return IsLoggedIn() ? _session.UserId : string.Empty;
		}

		/// <summary>The parameters come as "key\nvalue\nkey\nvalue".</summary>
		public void ExecuteRequest(string method, string callbackId, string methodParams)
		{
			var lines = string.IsNullOrEmpty(methodParams) ? new string[0] : methodParams.Split('\n');
			var p = new Dictionary<string, string>();
			for (int i = 0; i + 1 < lines.Length; i += 2)
				p[lines[i]] = lines[i + 1];
			SocialUsers.Record("ok", method, p);
			UnityPlayer.UnitySendMessage(_listener, "onRequestCallback", callbackId + ":" + JsonSerializer.Serialize(Answer(method, p)));
		}

		private object Answer(string method, Dictionary<string, string> p)
		{
			if (!IsLoggedIn() || _session.Expired)
				return new Dictionary<string, object> { { "error_code", 102 }, { "error_msg", "PARAM_SESSION_EXPIRED: Session expired" } };
			var friends = SocialUsers.FriendsOf("ok", _session.UserId);
			switch (method)
			{
				case "users.getInfo":
					return p["uids"].Split(',').Select(id => SocialUsers.Get("ok", id)).Where(u => u != null)
						.Select(u => new Dictionary<string, object> { { "uid", u.Id }, { "first_name", u.FirstName }, { "last_name", u.LastName }, { "pic128x128", u.Photo(128) }, { "pic190x190", u.Photo(190) } }).ToList();
				case "friends.get":
					return friends.Select(u => u.Id).ToList();
				case "friends.getAppUsers":
					return new Dictionary<string, object> { { "uids", friends.Where(u => u.HasApp).Select(u => u.Id).ToList() } };
			}
			return new Dictionary<string, object> { { "error_code", 3 }, { "error_msg", "METHOD : Method " + method + " does not exist" } };
		}
	}
}
