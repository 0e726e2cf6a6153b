/*
 * Implements ISocialNetwork over the Facebook SDK as a lazily created singleton. The constructor
 * subscribes to FBBridge.LoginCallback and then starts FB.Init, and readiness comes either from
 * that login result or from OnInitComplete finding a stored login. The logged-in flag lives in
 * PlayerPrefs, set on a successful login and cleared by LogOut. Friend queries go through FB.API,
 * are parsed by FBUsersParser, and failures are logged and passed to onError. Autorize, LogOut and
 * the friend queries return without any callback while FB is not initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using UnityEngine;

public class FBSocialNetwork : ISocialNetwork
{
    public const string SoicalNetworkId = "fb";

    private const string FBLogginedStatusKey = "FBLogginedStatusKey";

    private bool _isReady;

    /// <summary>
    /// The field is public and typed as the interface, and Instance creates a new network only
    /// while it is null.
    /// </summary>
    public static ISocialNetwork _instance;

    private FBSocialNetwork()
    {
        // A true status marks the network ready and stores the flag so IsLoggedIn survives
        // restarts, then raises OnUserAuthorized with FB.UserId before SocialNetworkReady.
        FBBridge.LoginCallback += (status) =>
        {
            if (status)
            {
                _isReady = true;
                PlayerPrefs.SetInt(FBLogginedStatusKey, 1);
                if (OnUserAuthorized != null)
                {
                    OnUserAuthorized(FB.UserId);
                }
                if (SocialNetworkReady != null)
                {
                    SocialNetworkReady();
                }
            }
            else
            {
                if (OnUserAuthorizationFailed != null)
                {
                    OnUserAuthorizationFailed();
                }
            }
        };
        FB.Init(OnInitComplete);
    }

    public event Action<string> OnUserAuthorized;
    public event Action OnUserAuthorizationFailed;
    public event Action SocialNetworkReady;
    public event Action AccessTokenExpired;

    public static ISocialNetwork Instance
    {
        get
        {
            return _instance ?? (_instance = new FBSocialNetwork());
        }
    }

    private void OnInitComplete()
    {
        // A login stored from an earlier session counts as ready without a new Login, and only
        // SocialNetworkReady fires here, not OnUserAuthorized.
        if (IsLoggedIn)
        {
            _isReady = true;
            if (SocialNetworkReady != null)
            {
                SocialNetworkReady();
            }
        }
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
        get { return FB.AppId; }
    }

    public string UserId
    {
        get { return FB.UserId; }
    }

    public string AccessToken
    {
        get { return FB.AccessToken; }
    }

    public bool IsLoggedIn
    {
        get
        {
            // Before ready only the stored flag matters, and once ready FB.IsLoggedIn must also
            // hold. Example: stored 1 and not ready gives true, ready with FB.IsLoggedIn false
            // gives false, and stored 0 gives false in every case.
            var logginedStatus = !_isReady || FB.IsLoggedIn;
            var storedStatus = PlayerPrefs.GetInt(FBLogginedStatusKey, 0);
            return logginedStatus && storedStatus != 0;
        }
    }

    public void SendAppRequest(string userId, string text, string key, AppRequestType type, Action <string> callback, Action<string> onError = null)
    {
    }

    public void Autorize()
    {
        if (!FB.IsInitialized)
        {
            return;
        }
        FBBridge.Authorize();
    }

    public void LogOut()
    {
        if (!FB.IsInitialized)
        {
            return;
        }

        FB.Logout();
        PlayerPrefs.SetInt(FBLogginedStatusKey, 0);
    }

    public void GetUserProfiles(string[] ids, Action<SocialUserInfo[]> onSuccess, Action<string> onError = null)
    {
        if (!FB.IsInitialized)
        {
            return;
        }
        // Fetches all friends with no limit and keeps those whose Id is in ids, in API order;
        // requested ids that are not friends are dropped without notice.
        GetAllFriends(infos =>
        {
            var resultAccumulator = new List<SocialUserInfo>();
            foreach (var info in infos)
            {
                if (ids.Contains(info.Id))
                {
                    resultAccumulator.Add(info);
                }
            }
            onSuccess(resultAccumulator.ToArray());
        }, -1, onError);
    }

    public void GetAllFriends(Action<SocialUserInfo[]> onSuccess, int limit = -1, Action<string> onError = null)
    {
        if (!FB.IsInitialized)
        {
            return;
        }
        // With limit 5 the path is /me?fields=friends.limit(5) followed by the percent-encoded
        // brace list of fields; a limit of 0 or below omits the limit part.
        var url = "/me?fields=friends" + (limit > 0 ? ".limit(" + limit + ")" : string.Empty) + "%7Bid,first_name,last_name,picture.height(100).width(100)%7D";
        FB.API(url, HttpMethod.GET, result =>
        {
            if (string.IsNullOrEmpty(result.Error))
            {
                try
                {
                    // Exceptions from parsing, and from onSuccess itself, are caught and reported
                    // through onError as their ToString text.
                    onSuccess(FBUsersParser.ParseUsers(result.Text));
                }
                catch (Exception e)
                {
                    ProcessApiError(e.ToString(), onError);
                }
            }
            else
            {
                ProcessApiError(result.Error, onError);
            }
        });
    }

    public void GetAppFriends(Action<string[]> onSuccess, Action<string> onError = null)
    {
        if (!FB.IsInitialized)
        {
            return;
        }
        var url = "/me?fields=friends%7Bid%7D";
        FB.API(url, HttpMethod.GET, result =>
        {
            if (string.IsNullOrEmpty(result.Error))
            {
                try
                {
                    onSuccess(FBUsersParser.ParseUserIds(result.Text));
                }
                catch (Exception e)
                {
                    ProcessApiError(e.ToString(), onError);
                }
            }
            else
            {
                ProcessApiError(result.Error, onError);
            }
        });
    }


    public void GetOnlineFriends(Action<string[]> onSuccess, int limit = -1, bool mobileOnly = false, Action<string> onError = null)
    {
        throw new NotSupportedException();
    }

    public void PostToWall(string message, string url, Action<string> callback)
    {
        throw new NotSupportedException();
    }

    private void ProcessApiError(string error, Action<string> callback = null)
    {
        // Every error is logged before the optional callback runs, so it shows up even when no
        // onError was given.
        Debug.LogError("FB API Error: " + error);
        if (callback != null)
        {
            callback(error);
        }
    }
}
