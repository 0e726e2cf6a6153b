/*
 * Forwards OK calls to a Java bridge object on Android. On every other platform, each method
 * returns at once with a neutral result: nothing, an empty string or false. The Java object is
 * created once, in the static constructor, and only on Android. The later calls need that object,
 * so the class only works on Android. Init passes the listener's name; OKBridge supplies its
 * GameObject name. ApiRequest passes a callback id, and OKBridge later reads that id back out of
 * the answer text.
 */
using System;
using UnityEngine;

public class OKAndroid
{
    private static AndroidJavaObject _okPlugin;

    static OKAndroid()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        _okPlugin = new AndroidJavaObject("com.unity.bridge.AndroidOKBridge");
    }

    public static void Init(string appId, string appSecret, string appKey, IOKListener listener)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        // The listener must not be null, because its name is read here.
        _okPlugin.Call("Init", appId, appSecret, appKey, listener.name);
    }

    public static void ShowLoginDialog(string[] requirements)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        string scope = string.Empty;
        // Joins the requirements with commas: {"a","b"} gives "a,b" and an empty array gives an
        // empty scope. A null array makes Array.ForEach throw ArgumentNullException.
        Array.ForEach(requirements, s => scope += (scope.Length > 0 ? "," : string.Empty) + s);
        _okPlugin.Call("Authorize", scope);
    }

    public static string GetAccessToken()
    {
        string token = string.Empty;

        if (Application.platform != RuntimePlatform.Android)
            return string.Empty;

        token = _okPlugin.Call<string>("GetAccessToken");

        return token;
    }

    public static void RefreshAccessToken()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        _okPlugin.Call("RefreshAccessToken");
    }

    public static void LogOut()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        _okPlugin.Call("LogOut");
    }

    public static string GetCurrentUserID()
    {
        string id = string.Empty;

        if (Application.platform != RuntimePlatform.Android)
            return string.Empty;

        id = _okPlugin.Call<string>("GetCurrentUserID");

        return id;
    }

    public static bool IsLoggedIn()
    {
        if (Application.platform != RuntimePlatform.Android)
            return false;

        return _okPlugin.Call<bool>("IsLoggedIn");
    }

    public static void ApiRequest(string method, string methodParams, string callbackId)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        // The Java call takes the callback id before the parameters, which is a different order
        // from this method's arguments.
        _okPlugin.Call("ExecuteRequest", method, callbackId, methodParams);
    }
}
