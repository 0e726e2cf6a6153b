/*
 * Turns Graph API friend replies into arrays. Both methods read friends.data from the decoded JSON
 * and walk its entries, one building SocialUserInfo records and the other collecting only the ids.
 * A reply without those keys ends in an exception, which the FBSocialNetwork callers catch and
 * report.
 */
using System.Collections;
using System.Collections.Generic;

public static class FBUsersParser
{
    public static SocialUserInfo[] ParseUsers(string json)
    {
        var result = new List<SocialUserInfo>();
        var data = (Hashtable)JSON.JsonDecode(json);
        var friends = (data["friends"] as Hashtable)["data"] as ArrayList;

        foreach (Hashtable entry in friends)
        {
            string picture = null;
            if (entry.ContainsKey("picture"))
            {
                var pictureData = (entry["picture"] as Hashtable)["data"] as Hashtable;
                if (pictureData != null && pictureData.ContainsKey("url"))
                {
                    picture = pictureData["url"].ToString();
                }
            }

            // The single picture URL fills both picture arguments; missing names become empty
            // strings, while a missing id throws.
            result.Add(new SocialUserInfo(entry["id"].ToString(), picture, picture,
                entry.ContainsKey("first_name") ? entry["first_name"].ToString() : string.Empty,
                entry.ContainsKey("last_name") ? entry["last_name"].ToString() : string.Empty));
        }
        return result.ToArray();
    }

    public static string[] ParseUserIds(string json)
    {
        var result = new List<string>();
        var data = (Hashtable)JSON.JsonDecode(json);
        var friends = (data["friends"] as Hashtable)["data"] as ArrayList;
        foreach (Hashtable entry in friends)
        {
            result.Add(entry["id"].ToString());
        }
        return result.ToArray();
    }
}
