/*
 * Adapts the VK bridge to ISocialNetwork through one lazily created instance. The private
 * constructor turns static VkManager login and token events into this instance's events. Each API
 * method builds "key=value" parameter strings and calls VKBridge.ApiRequest. In the callback, an
 * answer that ErrorChecker flags goes straight to onError, and anything else is parsed by
 * VKUsersParser. Parse failures go to onError as exception text.
 */
using System;
using System.Collections.Generic;

public class VKSocialNetwork : ISocialNetwork
{
    public const string SoicalNetworkId = "vk";
    /// <summary>
    /// Backing field for Instance, filled on its first read.
    /// </summary>
    public static ISocialNetwork _instance;

    public event Action<string> OnUserAuthorized;
    public event Action OnUserAuthorizationFailed;
    public event Action SocialNetworkReady;
    public event Action AccessTokenExpired;

    public static ISocialNetwork Instance
    {
        get { return _instance ?? (_instance = new VKSocialNetwork()); }
    }

    /// <summary>
    /// Private, so only Instance creates it, and the static VkManager events are hooked once per
    /// instance. A successful login raises OnUserAuthorized and then SocialNetworkReady. The token
    /// and error strings from VkManager are not passed on.
    /// </summary>
    private VKSocialNetwork()
    {
        VkManager.loginSucceededEvent += (token, userId) =>
        {
            if (OnUserAuthorized != null)
                OnUserAuthorized(userId);
            if (SocialNetworkReady != null)
                SocialNetworkReady();
        };
        VkManager.loginFailedEvent += str =>
        {
            if (OnUserAuthorizationFailed != null)
                OnUserAuthorizationFailed();
        };
        VkManager.tokenExpiredEvent +=
            str =>
            {
                if (AccessTokenExpired != null)
                    AccessTokenExpired();
            };
    }

    private void SendError(string json, Action<string> onError)
    {
        // With no onError, errors are dropped without notice.
        if (onError != null) onError(json);
    }

    public bool IsReady
    {
        // Readiness is just the logged-in state; no separate readiness check is done.
        get { return IsLoggedIn; }
    }

    public string Platform
    {
        get { return "vk"; }
    }

    public string AppId
    {
        get { return VKBridge.ApplicationId(); }
    }

    public void Autorize()
    {
        VKBridge.Autorize();
    }

    public string UserId
    {
        get { return VKBridge.CurrentUserId(); }
    }

    public string AccessToken
    {
        get { return VKBridge.AccessToken(); }
    }

    public bool IsLoggedIn
    {
        get { return VKBridge.IsLoggined(); }
    }

    public void LogOut()
    {
        VKBridge.LogOut();
    }

    public void GetUserProfiles(string[] ids, Action<SocialUserInfo[]> onSuccess, Action<string> onError = null)
    {
        // Joins ids with commas. For example, ["1","2","3"] gives "user_ids=1,2,3", and an empty
        // array gives "user_ids=".
        var idsStr = new System.Text.StringBuilder();
        Array.ForEach(ids, id =>
        {
            if (idsStr.Length > 0)
                idsStr.Append(",");
            idsStr.Append(id);
        });
        VKBridge.ApiRequest(
            "users.get",
            new[] { "user_ids=" + idsStr, "fields=photo_100,photo_200" },
            result =>
            {
                if (ErrorChecker.IsError(result))
                {
                    SendError(result, onError);
                }
                else
                {
                    try
                    {
                        // onSuccess runs inside the try block, so an exception thrown by the
                        // caller's own handler is also reported through onError.
                        onSuccess(VKUsersParser.ParseUsers(result));
                    }
                    catch (Exception ex)
                    {
                        SendError(ex.ToString(), onError);
                    }
                }
            });
    }

    public void GetAppFriends(Action<string[]> onSuccess, Action<string> onError = null)
    {
        VKBridge.ApiRequest(
            "friends.getAppUsers",
            new string[0],
            result =>
            {
                if (ErrorChecker.IsError(result))
                {
                    SendError(result, onError);
                }
                else
                {
                    try
                    {
                        onSuccess(VKUsersParser.ParseStringArray(result));
                    }
                    catch (Exception ex)
                    {
                        SendError(ex.ToString(), onError);
                    }
                }
            });
    }

    public void GetAllFriends(Action<SocialUserInfo[]> onSuccess, int limit = -1, Action<string> onError = null)
    {
        var l = new List<string>();
        l.Add("fields=photo_100,photo_200");
        l.Add("order=random");
        // The default of -1, or any value of 0 or less, sends no count, so the request carries no
        // count limit from this code.
        if (limit > 0)
            l.Add("count=" + limit);
        VKBridge.ApiRequest(
            "friends.get",
            l.ToArray(),
            result =>
            {
                if (ErrorChecker.IsError(result))
                {
                    SendError(result, onError);
                }
                else
                {
                    try
                    {
                        onSuccess(VKUsersParser.ParseUsers(result));
                    }
                    catch (Exception ex)
                    {
                        SendError(ex.ToString(), onError);
                    }
                }
            });
    }

    public void GetOnlineFriends(Action<string[]> onSuccess, int limit = -1, bool mobileOnly = false, Action<string> onError = null)
    {
        var l = new List<string>();
        l.Add("order=random");
        // With mobileOnly set, the answer is read from the "online_mobile" list inside the
        // response object rather than from a response array. The flag drives both the request and
        // the parse.
        if (mobileOnly)
            l.Add("online_mobile=1");
        if (limit > 0)
            l.Add("count=" + limit);
        VKBridge.ApiRequest(
            "friends.getOnline",
            l.ToArray(),
            result =>
            {
                if (ErrorChecker.IsError(result))
                {
                    SendError(result, onError);
                }
                else
                {
                    try
                    {
                        onSuccess(VKUsersParser.ParseStringArray(result, mobileOnly ? "online_mobile" : null));
                    }
                    catch (Exception ex)
                    {
                        SendError(ex.ToString(), onError);
                    }
                }
            });
    }

    public void PostToWall(string message, string url, Action<string> callback)
    {
        // Passes straight to the bridge, with no error checking or parsing here.
        VKBridge.PostToWall(message, url, callback);
    }

    public void SendAppRequest(string userId, string text, string key, AppRequestType type, Action<string> onSuccess, Action<string> onError = null)
    {
        var l = new List<string>();
        l.Add("user_id=" + userId);
        l.Add("text=" + text);
        // Only Invite maps to "invite"; every other request type is sent as "request".
        l.Add("type=" + (type == AppRequestType.Invite ? "invite" : "request"));
        l.Add("name=" + key);
        // The same key value is sent both as the request name and as its key.
        l.Add("key=" + key);
        VKBridge.ApiRequest(
            "apps.sendRequest",
            l.ToArray(),
            result =>
            {
                if (ErrorChecker.IsError(result))
                {
                    SendError(result, onError);
                }
                else
                {
                    try
                    {
                        // ParseID gives the text of the request's id.
                        onSuccess(VKUsersParser.ParseID(result));
                    }
                    catch (Exception ex)
                    {
                        SendError(ex.ToString(), onError);
                    }
                }
            });
    }
}
