/*
 * Keeps one persistent VK component. Awake subscribes to token expiry, which logs out, then
 * initialises the Android bridge and VKUnity with the token getter. Start sends a
 * stats.trackVisitor request right away if already logged in. Otherwise it sends one after each
 * later successful login. Its static methods forward to VKAndroid and VKUnity and read the
 * instance's fields, so they need Awake to have run.
 */
using System;
using UnityEngine;

public class VKBridge : MonoBehaviour
{
    /// <summary>
    /// Set to 1 in PlayerPrefs each time Autorize opens the login dialog.
    /// </summary>
    public const string FirstLoginKey = "VKLoggined";
    public string AppId;

    public string[] Requirements;

    private static VKBridge _instance;
    void Awake()
    {
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        _instance = this;

        VkManager.tokenExpiredEvent += VkManagerOnTokenExpiredEvent;

        VKAndroid.Init(AppId,FindObjectOfType<VkManager>());
        // Passing the method itself lets VKUnity read a fresh token on every request.
        VKUnity.Init(AppId, VKAndroid.GetAccessToken);
    }

    void Start()
    {
        if (IsLoggined())
        {
            SendVKStats();
        }
        else
        {
            // The lambda is never unsubscribed, so every later login success sends the stats
            // request again.
            VkManager.loginSucceededEvent += (s, s1) => { SendVKStats(); };            
        }
    }

    void SendVKStats()
    {
        // A callback is passed so VKUnity gives the request an id; the answer itself is ignored.
        ApiRequest("stats.trackVisitor", new string[0], s => { });
    }

    void VkManagerOnTokenExpiredEvent(string s)
    {
        LogOut();
    }

    #region PublicMethods
    public static string ApplicationId()
    {
        return _instance.AppId;
    }

    public static bool IsLoggined()
    {
        return VKAndroid.IsLoggedIn();
    }

    public static void Autorize()
    {
        // Requirements comes from the instance's field; if it is null, the Android call throws.
        VKAndroid.ShowLoginDialog(_instance.Requirements);

        PlayerPrefs.SetInt(FirstLoginKey, 1);
    }

    public static void LogOut()
    {
        VKAndroid.LogOut();
    }

    public static void ApiRequest(string method, string[] methodParams, Action<string> callback)
    {
        VKUnity.SendApiRequest(method, methodParams, callback);
    }

    public static void PostToWall(string message, string url, Action<string> callback)
    {
        var list = new AttachmentList();
        // The URL becomes a url attachment, so it is sent as it is in the attachments value.
        list.Add(url);
        VKUnity.WallPost(message, list, callback);
    }

    public static string CurrentUserId()
    {
        return VKAndroid.GetCurrentUserID();
    }

    public static string AccessToken()
    {
        return VKAndroid.GetAccessToken();
    }
    #endregion
}
