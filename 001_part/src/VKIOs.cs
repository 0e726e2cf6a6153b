/*
 * Offers the same static methods as VKAndroid for iPhone. None of them does anything beyond the
 * platform check. IsLoggedIn returns false and the string getters return empty text on every
 * platform.
 */
using UnityEngine;

public class VKIOs {

    public static void Init(string appId, IVKListener listener)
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
            return string.Empty;

        string token = string.Empty;

        return token;
    }

    public static string GetCurrentUserID()
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
            return string.Empty;

        string id = string.Empty;

        return id;
    }
}
