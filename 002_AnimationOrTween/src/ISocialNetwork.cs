/*
 * Contract for a social network client covering authorization, with events for success, failure,
 * readiness and token expiry, plus profile and friend queries, wall posts and app requests whose
 * results arrive through callbacks.
 */
using System;


public interface ISocialNetwork
{
	event Action<string> OnUserAuthorized;
	event Action OnUserAuthorizationFailed;
	event Action SocialNetworkReady;
	event Action AccessTokenExpired;
	
	bool IsReady { get; }
	string Platform { get; }
	string AppId { get; }

	void Autorize();
	void LogOut();
	/// <summary>
	/// Error callbacks default to null here and in the other query methods, so callers may omit
	/// them.
	/// </summary>
	void GetUserProfiles(string[] ids, Action<SocialUserInfo[]> onSuccess, Action<string> onError = null);
	void GetAppFriends(Action<string[]> onSuccess, Action<string> onError = null);
	/// <summary>
	/// The limit parameter defaults to -1 when omitted; its meaning is left to the implementation.
	/// </summary>
	void GetAllFriends(Action<SocialUserInfo[]> onSuccess, int limit = -1, Action<string> onError = null);
	void GetOnlineFriends(Action<string[]> onSuccess, int limit = -1, bool mobileOnly = false, Action<string> onError = null);
	void PostToWall(string message, string url, System.Action<string> callback);
	void SendAppRequest(string userId, string text, string key, AppRequestType type, Action<string> callback, Action<string> onError = null);

	string UserId { get; }
	string AccessToken { get; }
	bool IsLoggedIn { get; }
}
