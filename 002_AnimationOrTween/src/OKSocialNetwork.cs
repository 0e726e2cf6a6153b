/*
 * Implements ISocialNetwork over OKBridge as a lazily created singleton. The constructor
 * subscribes to the bridge's user-id, login-failed and login-succeeded events, which set the ready
 * flag and raise this class's events. Queries go through OKBridge.ApiRequest; an empty reply, a
 * reply containing error, a parse exception or the bridge's own error callback all end in
 * ProcessApiError. GetAllFriends chains two requests, friends.get for ids and then users.getInfo
 * for profiles.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class OKSocialNetwork : ISocialNetwork
{
    public const string SoicalNetworkId = "ok";

    /// <summary>
    /// A single users.getInfo request carries at most this many ids.
    /// </summary>
    private const int ProfilesLimit = 100;

    private bool _isReady;

    public static ISocialNetwork _instance;



    private OKSocialNetwork()
    {
        // Receiving a user id is what raises OnUserAuthorized; it also marks the network ready and
        // raises SocialNetworkReady.
        OKBridge.UserIdGetted += userId =>
        {
            _isReady = true;
            if (OnUserAuthorized != null)
            {
                OnUserAuthorized(userId);
            }
            if (SocialNetworkReady != null)
            {
                SocialNetworkReady();
            }
        };
        OKBridge.LoginFailedEvent += () =>
        {
            if (OnUserAuthorizationFailed != null)
            {
                OnUserAuthorizationFailed();
            }
        };
        // A successful login only signals readiness, and only when the bridge already has a
        // current user id, so SocialNetworkReady can fire from both this handler and UserIdGetted
        // for one login.
        OKBridge.LoginSucceededEvent += (token) =>
        {
            if (!string.IsNullOrEmpty(OKBridge.CurrentUserId()))
            {
                _isReady = true;
                if (SocialNetworkReady != null)
                {
                    SocialNetworkReady();
                }
            }
        };
    }

    public event Action<string> OnUserAuthorized;
    public event Action OnUserAuthorizationFailed;
    public event Action SocialNetworkReady;
    public event Action AccessTokenExpired;

    public static ISocialNetwork Instance
    {
        get { return _instance ?? (_instance = new OKSocialNetwork()); }
    }

    public bool IsReady
    {
        get { return _isReady; }
    }

    public string Platform
    {
        get { return SoicalNetworkId; }
    }

    public string AppId
    {
        get { return OKBridge.ApplicationId(); }
    }

    public string UserId
    {
        get { return OKBridge.CurrentUserId(); }
    }

    public string AccessToken
    {
        get { return OKBridge.AccessToken(); }
    }

    public bool IsLoggedIn
    {
        get { return OKBridge.IsLoggined(); }
    }

    public void SendAppRequest(string userId, string text, string key, AppRequestType type, Action<string> callback, Action<string> onError = null)
    {
    }

    public void Autorize()
    {
        OKBridge.Autorize();
    }

    public void LogOut()
    {
        OKBridge.LogOut();
    }

    public void GetUserProfiles(string[] ids, Action<SocialUserInfo[]> onSuccess, Action<string> onError = null)
    {
        var filteredIds = ids;
        // Ids past the first 100 are dropped, so 250 requested ids yield at most 100 profiles.
        if (ids.Length > ProfilesLimit)
        {
            filteredIds = new string[ProfilesLimit];
            Array.Copy(ids, filteredIds, ProfilesLimit);
        }
        var request = new Dictionary<string, string>();
        var idsStr = new StringBuilder();
        // Commas go only between ids, so a, b, c becomes a,b,c.
        Array.ForEach(filteredIds, s =>
        {
            if (idsStr.Length > 0)
            {
                idsStr.Append(",");
            }
            idsStr.Append(s);
        });
        request.Add("uids", idsStr.ToString());
        request.Add("fields", "uid,first_name,last_name,pic128x128,pic190x190");
        request.Add("emptyPictures", "false");
        OKBridge.ApiRequest("users.getInfo", request, result =>
        {
            // The error test is a plain substring check on the reply text.
            if (string.IsNullOrEmpty(result) || result.Contains("error"))
            {
                ProcessApiError(result, onError);
            }
            else
            {
                try
                {
                    // Exceptions thrown by onSuccess are caught here too and reported through
                    // onError.
                    onSuccess(OKResultsParseHelper.ParseUsers(result));
                }
                catch (Exception exception)
                {
                    ProcessApiError(exception.ToString(), onError);
                }
            }
        }, errorMsg => ProcessApiError(errorMsg, onError));
    }

    public void GetAllFriends(Action<SocialUserInfo[]> onSuccess, int limit = -1, Action<string> onError = null)
    {
        // Runs friends.get for the ids, then users.getInfo on them, with onError shared by both
        // stages; profiles come back capped at ProfilesLimit.
        GetAllFriendsIds(ids => { GetUserProfiles(ids, onSuccess, onError); }, onError);
    }

    public void GetAppFriends(Action<string[]> onSuccess, Action<string> onError = null)
    {
        OKBridge.ApiRequest("friends.getAppUsers", null, result =>
        {
            if (string.IsNullOrEmpty(result) || result.Contains("error"))
            {
                ProcessApiError(result, onError);
            }
            else
            {
                try
                {
                    // App-user ids sit under the uids key of a reply object, unlike friends.get,
                    // whose reply is a bare array.
                    var friends = OKResultsParseHelper.ParseStringsArray(result, "uids");
                    onSuccess(friends);
                }
                catch (Exception exception)
                {
                    ProcessApiError(exception.ToString(), onError);
                }
            }
        }, errorMsg => ProcessApiError(errorMsg, onError));
    }

    public void GetOnlineFriends(Action<string[]> onSuccess, int limit = -1, bool mobileOnly = false, Action<string> onError = null)
    {
        throw new NotSupportedException();
    }

    public void PostToWall(string message, string url, Action<string> callback)
    {
        throw new NotSupportedException();
    }

    private void GetAllFriendsIds(Action<string[]> onSuccess, Action<string> onError = null)
    {
        OKBridge.ApiRequest("friends.get", null, result =>
        {
            if (string.IsNullOrEmpty(result) || result.Contains("error"))
            {
                ProcessApiError(result, onError);
            }
            else
            {
                try
                {
                    var friends = OKResultsParseHelper.ParseStringsArray(result);
                    onSuccess(friends);
                }
                catch (Exception exception)
                {
                    ProcessApiError(exception.ToString(), onError);
                }
            }
        }, errorMsg => ProcessApiError(errorMsg, onError));
    }

    /// <summary>
    /// Logging happens even without onError, and the callback gets API error text, exception text
    /// or the bridge's message alike.
    /// </summary>
    private void ProcessApiError(string error, Action<string> callback = null)
    {
        Debug.LogError("OK API Error: " + error);
        if (callback != null)
        {
            callback(error);
        }
    }
}
