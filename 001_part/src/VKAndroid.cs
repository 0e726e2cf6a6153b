/*
 * Forwards VK calls to a Java bridge object on Android, following the pattern of OKAndroid. The
 * object is made in the static constructor only on Android. Off Android, each method returns
 * nothing, false or an empty string. This class has no API request method: VKBridge sends requests
 * through VKUnity, which reads the token from GetAccessToken here.
 */
using System;
using UnityEngine;

public class VKAndroid
{
    private static AndroidJavaObject _vkPlugin;

    static VKAndroid()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        _vkPlugin = new AndroidJavaObject("com.unity.bridge.AndroidVKBridge");
    }

    public static void Init(string appId, IVKListener listener)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        // VKBridge passes FindObjectOfType<VkManager>(), which is null when no such object exists;
        // reading its name would then throw.
        _vkPlugin.Call("Init",appId,listener.name);
    }

    public static bool IsLoggedIn()
    {
        if (Application.platform != RuntimePlatform.Android)
            return false;

        return _vkPlugin.Call<bool>("IsLoggedIn");
    }

    public static void LogOut()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        _vkPlugin.Call("LogOut");
    }

    public static void ShowLoginDialog(string[] requirements)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        string scope = string.Empty;
        // Comma-joins the requirements as in OKAndroid: {"a","b"} gives "a,b". A null array
        // throws.
        Array.ForEach(requirements, s => scope += (scope.Length > 0 ? "," : string.Empty) + s);
        _vkPlugin.Call("Authorize", scope);
    }

    public static string GetAccessToken()
    {
        string token = string.Empty;

        if (Application.platform != RuntimePlatform.Android)
            return string.Empty;

        token = _vkPlugin.Call<string>("GetAccessToken");

        return token;
    }

    public static string GetCurrentUserID()
    {
        string id = string.Empty;

        if (Application.platform != RuntimePlatform.Android)
            return string.Empty;

        id = _vkPlugin.Call<string>("GetCurrentUserID");

        return id;
    }
}
