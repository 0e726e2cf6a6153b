/*
 * Static front over the VK, OK and FB network singletons. It forwards their events as static
 * events tagged with the network id, and it stores the chosen network id in PlayerPrefs. The first
 * call to GetNetwork, directly or through Get, attaches all the handlers. Until then no network
 * event is relayed. A successful authorization also makes that network the stored current one.
 */
using UnityEngine;

public static class SocialNetwork
{
    public static event System.Action<string, string> OnUserAuthorized;    
    public static event System.Action<string> OnUserAuthorizationFailed;
    public static event System.Action<string> OnSocialNetworkReady;
    public static event System.Action<string> OnAccessTokenExpired;

    private const string CurrenSocialNetworkKey = "CurrenSocialNetworkKey";
    /// <summary>
    /// Keeps SubscribeEvents to one run; running it again would attach duplicate lambdas and raise
    /// each event twice.
    /// </summary>
    private static bool _eventsSubscribed;

    private static void SubscribeEvents()
    {
        VKSocialNetwork.Instance.OnUserAuthorized += (userId) => OnUserAuthorizedInternal(userId, VKSocialNetwork.SoicalNetworkId);
        VKSocialNetwork.Instance.OnUserAuthorizationFailed += () => OnUserAuthorizationFailedInternal(VKSocialNetwork.SoicalNetworkId);
        VKSocialNetwork.Instance.SocialNetworkReady += () => OnSocialNetworkReadyInternal(VKSocialNetwork.SoicalNetworkId);
        VKSocialNetwork.Instance.AccessTokenExpired += () => OnAccessTokenExpiredInternal(VKSocialNetwork.SoicalNetworkId);

        OKSocialNetwork.Instance.OnUserAuthorized += (userId) => OnUserAuthorizedInternal(userId, OKSocialNetwork.SoicalNetworkId);
        OKSocialNetwork.Instance.OnUserAuthorizationFailed += () => OnUserAuthorizationFailedInternal(OKSocialNetwork.SoicalNetworkId);
        OKSocialNetwork.Instance.SocialNetworkReady += () => OnSocialNetworkReadyInternal(OKSocialNetwork.SoicalNetworkId);
        OKSocialNetwork.Instance.AccessTokenExpired += () => OnAccessTokenExpiredInternal(OKSocialNetwork.SoicalNetworkId);

        // FB gets no access-token-expired handler here, so OnAccessTokenExpired only ever reports
        // VK or OK.
        FBSocialNetwork.Instance.OnUserAuthorized += (userId) => OnUserAuthorizedInternal(userId, FBSocialNetwork.SoicalNetworkId);
        FBSocialNetwork.Instance.OnUserAuthorizationFailed += () => OnUserAuthorizationFailedInternal(FBSocialNetwork.SoicalNetworkId);
        FBSocialNetwork.Instance.SocialNetworkReady += () => OnSocialNetworkReadyInternal(FBSocialNetwork.SoicalNetworkId);

        _eventsSubscribed = true;
    }

    private static void OnUserAuthorizedInternal(string userId, string networkId)
    {
        // Saving first means OnUserAuthorized handlers that read CurrentNetworkId or Get already
        // see the network that just authorized.
        SetDefaultSocialNetwork(networkId);

        if(OnUserAuthorized != null)
            OnUserAuthorized(networkId, userId);
    }

    private static void OnUserAuthorizationFailedInternal(string networkId)
    {
        if(OnUserAuthorizationFailed != null)
            OnUserAuthorizationFailed(networkId);
    }

    private static void OnSocialNetworkReadyInternal(string networkId)
    {
        if(OnSocialNetworkReady != null)
            OnSocialNetworkReady(networkId);
    }

    private static void OnAccessTokenExpiredInternal(string networkId)
    {
        if(OnAccessTokenExpired != null)
            OnAccessTokenExpired(networkId);
    }

    /// <summary>
    /// Reads the stored id without calling GetNetwork, so it does not trigger event subscription.
    /// </summary>
    public static string CurrentNetworkId
    {
        get
        {
            return PlayerPrefs.GetString(CurrenSocialNetworkKey, string.Empty);
        }
    }

    public static ISocialNetwork Get {
		get
        {
            var id = PlayerPrefs.GetString(CurrenSocialNetworkKey, string.Empty);
            return GetNetwork(id);
        }
    }

    public static void SetDefaultSocialNetwork(string id)
    {
        // A null id removes the key, so later reads return the empty default and Get yields an
        // EmptySocialNetwork.
        if (id == null)
            PlayerPrefs.DeleteKey(CurrenSocialNetworkKey);
        else
            PlayerPrefs.SetString(CurrenSocialNetworkKey, id);
        // Writes PlayerPrefs to storage right away, so the choice is kept even if the app stops
        // without a normal shutdown.
        PlayerPrefs.Save();
    }

    public static ISocialNetwork GetNetwork(string id)
    {
        if (!_eventsSubscribed)
            SubscribeEvents();

        switch (id)
        {
                case VKSocialNetwork.SoicalNetworkId: return VKSocialNetwork.Instance;
                case OKSocialNetwork.SoicalNetworkId: return OKSocialNetwork.Instance;
                case FBSocialNetwork.SoicalNetworkId: return FBSocialNetwork.Instance;
        }
        // Any unknown id, including the empty default, gets a new EmptySocialNetwork on each call
        // rather than a shared instance.
        return new EmptySocialNetwork();
    }
}
