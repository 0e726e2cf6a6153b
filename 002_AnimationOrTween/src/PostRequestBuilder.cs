using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The fields every request to the game's server carries: who sends it (network, user and the
/// authkey that the token check gave) and, last, the signature of all the others.
/// </summary>
public static class PostRequestBuilder
{
    public static void AddGeneralParamsToForm(RequestParams form, string controller, string method)
    {
        form.AddField("controller", controller);
        form.AddField("method", method);
        form.AddField("network", SocialNetwork.CurrentNetworkId);
        form.AddField("user_id", SocialNetwork.Get.UserId);
        form.AddField("authkey", RemoteService.Authkey);
    }

    /// <summary>
    /// md5 of the fields as "key=value" sorted by key, followed by the authkey, in lowercase hex.
    /// </summary>
    public static void AddSigKeyToForm(RequestParams form)
    {
        var text = string.Concat(form.Fields.OrderBy(f => f.Key, StringComparer.Ordinal).Select(f => f.Key + "=" + f.Value).ToArray()) + RemoteService.Authkey;
        var hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
        form.AddField("sig", string.Concat(hash.Select(b => b.ToString("x2")).ToArray()));
    }
}
