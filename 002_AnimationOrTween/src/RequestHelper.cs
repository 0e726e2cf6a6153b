using System;
using System.Collections;

public static class RequestHelper
{
    /// <summary>
    /// An empty reply, a transport error text or a reply holding "error" anywhere is an error.
    /// </summary>
    public static bool IsErrorResponse(string response)
    {
        return string.IsNullOrEmpty(response) || response.Contains("error");
    }

    /// <summary>
    /// The code of the server's {"error":{"code":N}}, or an empty string when the reply holds none.
    /// </summary>
    public static string GetResponseErrorCode(string response)
    {
        try
        {
            var error = JsonUtils.ForceGetHashtable(JsonUtils.ForceGetHashtable(JSON.JsonDecode(response))["error"]);
            return error["code"] == null ? string.Empty : error["code"].ToString();
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
}
