/*
 * Offers the same static methods as OKAndroid for iPhone. Each method only checks the platform and
 * then does nothing more. IsLoggedIn returns false and the string getters return empty text on
 * every platform, iPhone included.
 */
using System;
using UnityEngine;

public static class OKIOs {
    public static void Init(string appId, string appSecret, string appKey, IOKListener listener)
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
            return;

    }

    public static void ShowLoginDialog(string[] requirements)
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
            return;
        
    }

    public static void LogOut()
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
            return;
        
    }

    public static bool IsLoggedIn()
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
            return false;

        // Both paths return false, so callers always see a logged-out state.
        return false;
    }

    public static string GetAccessToken()
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
            return String.Empty;

        string token = String.Empty;
        return token;
    }

    public static void RefreshAccessToken()
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
            return;

    }

    public static string GetCurrentUserID()
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
            return String.Empty;

        string id = String.Empty;
        
        return id;
    }

    public static void ApiRequest(string method, string methodParams, string callbackId)
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
            return;

    }
}
