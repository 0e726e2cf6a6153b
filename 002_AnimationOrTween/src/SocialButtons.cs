using System;
using System.Collections.Generic;

/// <summary>
/// The VK, OK and FB buttons of the screens. A tap on a network's button signs in with it (signing
/// out of another one first), or signs out when that network is the one signed in.
/// AuthorizationCompleted tells the screens how a sign-in ended; a sign-in starts a
/// synchronisation with the game's server, as does the first screen shown in a session while a
/// network is signed in.
/// </summary>
public static class SocialButtons
{
    public static event Action<bool> AuthorizationCompleted;

    /// <summary>True once a sign-in succeeded in this session.</summary>
    public static bool SocialAuthorizedInSession { get; private set; }

    private static Dictionary<string, UIButton> _buttons;
    private static bool _subscribed;
    private static bool _sessionSynced;

    public static void Start(Dictionary<string, UIButton> buttons)
    {
        _buttons = buttons;
        if (!_subscribed)
        {
            SocialNetwork.OnUserAuthorized += OnUserAuthorized;
            SocialNetwork.OnUserAuthorizationFailed += OnUserAuthorizationFailed;
            _subscribed = true;
        }
        // SocialNetwork.Get wires the networks' events on its first call.
        if (!_sessionSynced && SocialNetwork.Get.IsLoggedIn)
        {
            _sessionSynced = true;
            SyncGameService.Instance.Synchronize();
        }
    }

    public static void Stop()
    {
        _buttons = null;
    }

    /// <summary>
    /// Handles the tap on the button in UIButton.current; other buttons are left alone.
    /// </summary>
    public static void OnClick()
    {
        var networkId = UIButton.current.name.ToLower();
        if (networkId != VKSocialNetwork.SoicalNetworkId && networkId != OKSocialNetwork.SoicalNetworkId && networkId != FBSocialNetwork.SoicalNetworkId)
            return;
        var current = SocialNetwork.Get;
        if (current.IsLoggedIn)
        {
            current.LogOut();
            var wasCurrent = SocialNetwork.CurrentNetworkId == networkId;
            SocialNetwork.SetDefaultSocialNetwork(null);
            if (wasCurrent)
                return;
        }
        SocialNetwork.GetNetwork(networkId).Autorize();
    }

    private static void OnUserAuthorized(string networkId, string userId)
    {
        SocialAuthorizedInSession = true;
        _sessionSynced = true;
        SyncGameService.Instance.Synchronize();
        if (AuthorizationCompleted != null)
            AuthorizationCompleted(true);
    }

    private static void OnUserAuthorizationFailed(string networkId)
    {
        if (AuthorizationCompleted != null)
            AuthorizationCompleted(false);
    }
}
