/*
 * Keeps one persistent component that holds the OK app keys, forwards login, token and API calls
 * to OKAndroid, and receives results through its IOKListener methods. ApiRequest gives each
 * request a rising numeric id and files its success and error callbacks under that id in static
 * dictionaries. The answer handlers split incoming "id:response" text to find those callbacks,
 * call the right one and remove both. Each successful token saves the current time in PlayerPrefs.
 * Awake asks for a new login when that time is over 30 days old, and a coroutine refreshes the
 * token about 20 minutes after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class OKBridge : MonoBehaviour, IOKListener
{
    // OK keys
    public const string OKTokinDateKey = "OKTokinDateKey";

    public const int MaxTokenLifeDays = 30;
    /// <summary>
    /// 1200 seconds between token refreshes, counted from the stored token time.
    /// </summary>
    private const int UpdateAccessTokenSecondsPeriod = 20*60; // 20 mins
    private const int MinUpdateAccessTokenSecondsTimeout = 10;

    public string AppId;
    public string AppSecret;
    public string AppKey;

    private static OKBridge _instance;

    public static event Action<string> LoginSucceededEvent;
    public static event Action<string> UserIdGetted;
    public static event Action LoginFailedEvent;
    private void Awake()
    {
        // A later copy destroys itself, so only the first instance survives scene loads and gets
        // Init.
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        _instance = this;

        OKAndroid.Init(AppId, AppSecret, AppKey, this);

        if (PlayerPrefs.HasKey(OKTokinDateKey) && Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Example: a token saved 31 days ago is over the 30-day limit, so the login dialog
            // opens. The check is skipped when offline or when no date is stored.
            if (DateTime.Now - DateTime.Parse(PlayerPrefs.GetString(OKTokinDateKey)) > TimeSpan.FromDays(MaxTokenLifeDays))
                Autorize();
        }
    }
    
    private void RestartUpdateAccessTokenCoroutine()
    {
        if (!IsLoggined())
            return;

        // Stopping by the string name only matches a coroutine started by that same string, so
        // both calls must use the string form.
        StopCoroutine("UpdateAccessTokenCoroutine");
        StartCoroutine("UpdateAccessTokenCoroutine");
    }

    private IEnumerator UpdateAccessTokenCoroutine()
    {
        // A token saved 5 minutes ago waits 1200−300=900 s. One saved 25 minutes ago gives −300,
        // which is clamped to 10 s. With no stored date, the wait is 10 s.
        int waitTime = PlayerPrefs.HasKey(OKTokinDateKey) ? Mathf.Clamp(UpdateAccessTokenSecondsPeriod - (int)(DateTime.Now - DateTime.Parse(PlayerPrefs.GetString(OKTokinDateKey))).TotalSeconds, MinUpdateAccessTokenSecondsTimeout, UpdateAccessTokenSecondsPeriod) : MinUpdateAccessTokenSecondsTimeout;
        yield return new WaitForSeconds(waitTime);
        RefreshAccessToken();
    }

    /// <summary>
    /// An entry lives from ApiRequest until the first answer or error for its id removes it.
    /// </summary>
    private static readonly Dictionary<string, Action<string>> ResponseCallbacks = new Dictionary<string, Action<string>>();
    private static readonly Dictionary<string, Action<string>> ErrorCallbacks = new Dictionary<string, Action<string>>();
    /// <summary>
    /// The counter is incremented before use, so the first request id is "1".
    /// </summary>
    private static int _currentRequestId;

    #region PublicMethods

    public static string ApplicationId()
    {
        // This throws if no instance has run Awake yet.
        return _instance.AppId;
    }

    public static bool IsLoggined()
    {
        return OKAndroid.IsLoggedIn();
    }

    public static void Autorize()
    {
        OKAndroid.ShowLoginDialog(new string[] {"VALUABLE ACCESS"});
    }

    public static void LogOut()
    {
        OKAndroid.LogOut();

        PlayerPrefs.DeleteKey(OKTokinDateKey);
    }

    public static string CurrentUserId()
    {
        return OKAndroid.GetCurrentUserID();
    }

    public static string AccessToken()
    {
        return OKAndroid.GetAccessToken();
    }

    public static void RefreshAccessToken()
    {
        OKAndroid.RefreshAccessToken();
    }

    public static void ApiRequest(string method, IDictionary<string, string> methodParams, Action<string> callback, Action<string> errorCallback = null)
    {
        _currentRequestId++;

        string id = _currentRequestId.ToString();

        if (callback != null)
            ResponseCallbacks.Add(id, callback);

        if (errorCallback != null)
            ErrorCallbacks.Add(id, errorCallback);

        Debug.Log("Api request method = " + method + " callbackId = " + id);

        string sMethodParams = ConvertParamsToString(methodParams);

        OKAndroid.ApiRequest(method, sMethodParams, id);
    }

    # endregion

    /// <summary>
    /// The name given to OKAndroid.Init is the GameObject's name.
    /// </summary>
    string IOKListener.name
    {
        get{ return gameObject.name; }
    }

    /// <summary>
    /// {"fields":"a","count":"2"} becomes "fields\na\ncount\n2": keys and values alternate, one per
    /// line, in the dictionary's own order.
    /// </summary>
    private static string ConvertParamsToString(IDictionary<string, string> methodParams)
    {
        if (methodParams == null || methodParams.Count == 0)
            return string.Empty;

        StringBuilder builder = new StringBuilder();

        foreach (string key in methodParams.Keys)
        {
            if (builder.Length > 0)
                builder.Append('\n');

            builder.Append(key);
            builder.Append('\n');
            builder.Append(methodParams[key]);
        }
        return builder.ToString();
    }

    private void ParseApiResponse(string data, out string id, out string resp)
    {
        // Splits at the first colon: "7:{\"a\":1}" gives id "7" and the response "{\"a\":1}". Text
        // with no colon makes Substring throw.
        var idSeparatorIndex = data.IndexOf(':');

        id = data.Substring(0, idSeparatorIndex);
        resp = data.Substring(idSeparatorIndex + 1, data.Length - idSeparatorIndex - 1);
    }

    public void onRequestCallback(string data)
    {
        string id, resp;

        ParseApiResponse(data, out id, out resp);

        // Both checks search the whole text, including the id, for the substrings.
        bool isError = data.Contains("error_code");
        bool tokenExpired = data.Contains("PARAM_SESSION_EXPIRED");

        // An expired session starts a refresh, but this request's error callback still runs with
        // the error text.
        if (tokenExpired)
        {
            RefreshAccessToken();
        }

        if (ResponseCallbacks.ContainsKey(id))
        {
            if (!isError)
            {
                ResponseCallbacks[id].Invoke(resp);
            }
            // Both entries are removed whether or not they were called, so each id is answered
            // only once.
            ResponseCallbacks.Remove(id);
        }

        if (ErrorCallbacks.ContainsKey(id))
        {
            if (isError)
            {
                ErrorCallbacks[id].Invoke(resp);
            }
            ErrorCallbacks.Remove(id);
        }
    }

    public void onRequestError(string data)
    {
        string id, resp;
        ParseApiResponse(data, out id, out resp);

        if (ErrorCallbacks.ContainsKey(id))
        {
            // An error report always goes to the error callback, whatever its text says.
            ErrorCallbacks[id].Invoke(resp);
            ErrorCallbacks.Remove(id);
        }

        if (ResponseCallbacks.ContainsKey(id))
            ResponseCallbacks.Remove(id);
    }

    public void onSuccessGettingTocken(string token)
    {
        // Saving this time is what Awake and UpdateAccessTokenCoroutine later read.
        PlayerPrefs.SetString(OKTokinDateKey, DateTime.Now.ToString());
        PlayerPrefs.Save();

        // The next refresh is rescheduled 20 minutes from now.
        RestartUpdateAccessTokenCoroutine();

        // A null token still saves the date and restarts the timer; only the event is skipped.
        if (LoginSucceededEvent != null)
            if (token != null) {
                LoginSucceededEvent(token);
            }
    }

    public void onErrorGettingTocken(string errorCode)
    {
        // The retry is scheduled only while OKAndroid still reports a login; otherwise the restart
        // does nothing.
        RestartUpdateAccessTokenCoroutine();

        if (LoginFailedEvent != null)
            LoginFailedEvent();
    }

    public void onUserIdGetted(string userId)
    {
        if (UserIdGetted != null)
            UserIdGetted(userId);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // On resume the wait is worked out again from the stored date, so time spent paused counts
        // toward the refresh.
        if (!pauseStatus)
            RestartUpdateAccessTokenCoroutine();
    }
}
