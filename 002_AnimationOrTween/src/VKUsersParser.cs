/*
 * Turns VK JSON answers into app types. It decodes the answer with JSON.JsonDecode into Hashtable
 * and ArrayList objects, then reads the top-level "response" entry.
 */
using System.Collections;
using System.Collections.Generic;

public static class VKUsersParser
{
    public static SocialUserInfo[] ParseUsers(string json)
    {

        var list = new List<SocialUserInfo>();
        var t = (Hashtable)JSON.JsonDecode(json);
        var array = t["response"] as ArrayList;
        foreach (Hashtable userHash in array)
        {
            list.Add(new SocialUserInfo(
				userHash[userHash.ContainsKey("id") ? "id" : "uid"].ToString(),
                userHash.ContainsKey("photo_200") ? userHash["photo_200"].ToString() : null,
                userHash.ContainsKey("photo_100") ? userHash["photo_100"].ToString() : null,
				userHash.ContainsKey("first_name") ? userHash["first_name"].ToString() : string.Empty,
				userHash.ContainsKey("last_name") ? userHash["last_name"].ToString() : string.Empty));
        }
        return list.ToArray();
    }

    public static string[] ParseStringArray(string json, string subArray = null)
    {
        var t = (Hashtable)JSON.JsonDecode(json);
        ArrayList array;
        // Without subArray, "response" is itself the list. With it, "response" is an object and
        // the list sits under that key.
        if (subArray == null)
            array = t["response"] as ArrayList;
        else
            array = (t["response"] as Hashtable)[subArray] as ArrayList;
        var retVal = new string[array.Count];
        for (int i = 0; i < array.Count; i++)
        {
            // Each element is converted with ToString, so numeric ids come out as their decimal
            // text.
            retVal[i] = array[i].ToString();
        }
        return retVal;
    }

    public static string ParseID(string json)
    {
        var t = (Hashtable)JSON.JsonDecode(json);
        // VK answers the id as a number.
        var array = t["response"].ToString();
        // Whatever type the response value has, its ToString text is returned; for example, 123
        // becomes "123".
        return array;
    }
}
