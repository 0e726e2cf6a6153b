/*
 * Converts OK API JSON replies into arrays. ParseStringsArray reads a top-level array, or the
 * array under root when one is given, and returns each element's text. ParseUsers expects an array
 * of user objects and reports failures through LogErrorRequest instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static class OKResultsParseHelper
{
    public static string[] ParseStringsArray(string json, string root = null)
    {
        var data = JSON.JsonDecode(json);
        // With root null the decoded value itself must be an array; friends.get passes no root,
        // while friends.getAppUsers passes uids.
        var objects = root == null ? data as ArrayList : (data as Hashtable)[root] as ArrayList;
        var res = new string[objects.Count];
        for (var i = 0;i < objects.Count;i++)
        {
            var obj = objects[i];
            res[i] = obj.ToString();
        }
        return res;
    }

    public static SocialUserInfo[] ParseUsers(string json)
    {
        var result = new List<SocialUserInfo>();
        var data = JSON.JsonDecode(json) as ArrayList;
        if (data != null)
        {
            try
            {
                foreach (Hashtable entry in data)
                {
                    result.Add(new SocialUserInfo(entry["uid"].ToString(),
                        entry.ContainsKey("pic190x190") ? entry["pic190x190"].ToString() : null,
                        entry.ContainsKey("pic128x128") ? entry["pic128x128"].ToString() : null,
                        entry.ContainsKey("first_name") ? entry["first_name"].ToString() : string.Empty,
                        entry.ContainsKey("last_name") ? entry["last_name"].ToString() : string.Empty));
                }
            }
            catch (Exception e)
            {
                // A failing entry stops the loop, but users added before it are still returned, so
                // the result can be partial.
                new LogErrorRequest("OKResultsParseHelper.ParseUsers Error", "Json = " + json + e, null).Execute();
            }
        }
        else
        {
            new LogErrorRequest("OKResultsParseHelper.ParseUsers Error", "Json = " + json, null).Execute();
        }
        return result.ToArray();
    }
}
