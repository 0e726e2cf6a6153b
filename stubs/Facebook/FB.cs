// Stand-in for the Facebook SDK's FB: Init, Login and Logout sign the device's user of SocialUsers
// in and out; API answers the Graph API's "/me?fields=friends{...}" from SocialUsers, giving, as
// the Graph API does, only the friends who use the app.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Facebook;

public static class FB
{
	private static SocialUsers.Session _session;

	public static string AppId { get; set; }
	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn
	{
		get
		{
			lock (SocialUsers.Lock)
				return _session != null && !_session.Expired && SocialUsers.Sessions.Contains(_session);
		}
	}

	public static string UserId { get { return IsLoggedIn ? _session.UserId : string.Empty; } }
	public static string AccessToken { get { return IsLoggedIn ? _session.Token : string.Empty; } }

	public static void Init(InitDelegate onInitComplete, string authResponse = null)
	{
		IsInitialized = true;
		if (onInitComplete != null)
			onInitComplete();
	}

	/// <summary>
	/// In this stub the scope is ignored and the callback runs at once, unlike the SDK, which asks
	/// the user through its login dialog.
	/// </summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		FBResult result;
		if (SocialUsers.RefuseLogin.Contains("fb"))
			result = new FBResult("{\"is_logged_in\":false,\"cancelled\":true}");
		else
		{
			_session = SocialUsers.SignIn("fb");
			result = new FBResult(JsonSerializer.Serialize(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", _session.UserId }, { "access_token", _session.Token } }));
		}
		if (callback != null)
			callback(result);
	}

	public static void Logout()
	{
		_session = null;
	}

	/// <summary>
	/// In this stub the HTTP method and form data are ignored, unlike the SDK, which sends them
	/// with the Graph API request.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		var result = Answer(query.Replace("%7B", "{").Replace("%7D", "}"));
		if (callback != null)
			callback(result);
	}

	private static FBResult Answer(string query)
	{
		if (!IsLoggedIn)
			return new FBResult(null, "400 Bad Request: An active access token must be used to query information about the current user.");
		const string prefix = "/me?fields=friends";
		if (!query.StartsWith(prefix))
			return new FBResult(null, "400 Bad Request: Unsupported get request: " + query);
		var rest = query.Substring(prefix.Length);
		int limit = int.MaxValue;
		if (rest.StartsWith(".limit("))
		{
			limit = int.Parse(rest.Substring(7, rest.IndexOf(')') - 7));
			rest = rest.Substring(rest.IndexOf(')') + 1);
		}
		var fields = rest.Trim('{', '}').Split(',');
		var data = SocialUsers.FriendsOf("fb", _session.UserId).Where(u => u.HasApp).Take(limit).Select(u =>
		{
			var entry = new Dictionary<string, object> { { "id", u.Id } };
			if (fields.Contains("first_name"))
				entry["first_name"] = u.FirstName;
			if (fields.Contains("last_name"))
				entry["last_name"] = u.LastName;
			if (fields.Any(f => f.StartsWith("picture")))
				entry["picture"] = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", u.Photo(100) } } } };
			return entry;
		}).ToList();
		var answer = new Dictionary<string, object> { { "friends", new Dictionary<string, object> { { "data", data } } }, { "id", _session.UserId } };
		return new FBResult(JsonSerializer.Serialize(answer));
	}
}
