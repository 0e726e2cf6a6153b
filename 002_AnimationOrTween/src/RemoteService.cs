using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Joins the social network to the game's server: the network's token is checked by the server,
/// which gives the authkey the other requests carry; the friends who play are stored with their
/// progress for the leaderboards, and all friends are kept for the life requests.
/// </summary>
public static class RemoteService
{
    public static event Action OnSycnhronized;

    /// <summary>All the player's friends, null until they come.</summary>
    public static SocialUserInfo[] FriendsProfiles { get; private set; }

    public static string Authkey { get; private set; }

    /// <summary>The access token the authkey was given for.</summary>
    private static string _authkeyToken;

    /// <summary>
    /// Checks the token with the server unless an authkey was already given for it.
    /// </summary>
    public static void Autorize(Action onSuccess, Action onError)
    {
        var network = SocialNetwork.Get;
        var token = network.AccessToken;
        if (Authkey != null && _authkeyToken == token)
        {
            onSuccess();
            return;
        }
        new AutorizeAccessTokenRequest(token, network.UserId, authkey =>
        {
            Authkey = authkey;
            _authkeyToken = token;
            onSuccess();
        }, error =>
        {
            Debug.LogWarning(error);
            onError();
        }).Execute();
    }

    /// <summary>
    /// Stores the profiles of the friends who play (and the player's own) and their progress from
    /// the server, then reloads all friends. onComplete runs at the end, whether or not a step
    /// failed.
    /// </summary>
    public static void Synchronize(Action onComplete)
    {
        var network = SocialNetwork.Get;
        Action<string> onError = error =>
        {
            Debug.LogWarning("Friends synchronisation error: " + error);
            onComplete();
        };
        network.GetAppFriends(ids => network.GetUserProfiles(ids.Concat(new[] { network.UserId }).ToArray(), profiles =>
        {
            GameDbController.Instance.ClearFriends();
            GameDbController.Instance.UpdateFriendInfos(profiles);
            new ServerRequest("friends", "progress", new Dictionary<string, string> { { "friends", string.Join(",", ids) } }, answer =>
            {
                foreach (DictionaryEntry friend in JsonUtils.ForceGetHashtable(answer["friends"]))
                    GameDbController.Instance.UpdateFriendLevelInfos(friend.Key.ToString(), ParseLevels(friend.Value as ArrayList));
                if (OnSycnhronized != null)
                    OnSycnhronized();
                RequestNewFriends();
                onComplete();
            }, () => onError("friends progress")).Execute();
        }, onError), onError);
    }

    /// <summary>
    /// Reloads all the player's friends into FriendsProfiles.
    /// </summary>
    public static void RequestNewFriends()
    {
        SocialNetwork.Get.GetAllFriends(friends => FriendsProfiles = friends, -1, error => Debug.LogWarning("Friends loading error: " + error));
    }

    /// <summary>
    /// Levels as the server sends them: [{"id":1,"score":1500,"stars":2}, ...].
    /// </summary>
    public static List<LevelInfo> ParseLevels(ArrayList levels)
    {
        var result = new List<LevelInfo>();
        if (levels == null)
            return result;
        foreach (Hashtable level in levels)
            result.Add(new LevelInfo(Convert.ToInt32(level["id"]), Convert.ToInt32(level["score"]), Convert.ToInt32(level["stars"])));
        return result;
    }
}
