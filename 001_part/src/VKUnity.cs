using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;

public class VKUnity
{
    /// <summary>
    /// Выполняет вызов wall.post
    /// </summary>
    /// <param name="attachments">Вложенные объекты к записи</param>
    public static void WallPost(AttachmentList attachments)
    {
        // Empty strings mean "not set" in the three-argument overload.
        WallPost(string.Empty, string.Empty, attachments);
    }

    /// <summary>
    /// Выполняет вызов wall.post
    /// </summary>
    /// <param name="message">Текст записи</param>
    /// <param name="attachments">Вложенные объекты к записи</param>
    public static void WallPost(string message, AttachmentList attachments = null, Action<string> callback = null)
    {
        // The owner id is left empty, so the post goes to the current user's wall.
        WallPost(string.Empty, message, attachments, callback);
    }

    /// <summary>
    /// Выполняет вызов wall.post
    /// </summary>
    /// <param name="owner_id">Идентификатор пользователя или сообщества, владельца страницы, на которую должна быть опубликована запись (по умолчанию — текущий пользователь)</param>
    /// <param name="message">Текст записи (обязательный параметр, если не задан параметр attachments)</param>
    /// <param name="attachments">Объект или несколько объектов, приложенных к записи. Указывается идентификатор медиа-ресурса в формате <type><owner_id>_<media_id>.</type></param>
    public static void WallPost(string owner_id, string message, AttachmentList attachments = null, Action<string> callback = null)
    {
        // Only the exact empty string counts as missing; a null message passes this check and is
        // added as a parameter.
        if (message == string.Empty && attachments == null)
        {
            Debug.LogError("Message and attachments are empty. At least one of them must be specified.");
            return;
        }

        var parameters = new List<string>();

        if (owner_id != string.Empty)
        {
            parameters.Add("owner_id=" + owner_id);
        }

        if (message != string.Empty)
        {
            parameters.Add("message=" + message);
        }

        if (attachments != null)
        {
            parameters.Add("attachments=" + attachments.ToString());
        }

        // Without a callback the request gets no id, and its answer goes to no one.
        if (callback != null)
            SendApiRequest("wall.post", parameters.ToArray(), callback);
        else
            SendApiRequest("wall.post", parameters.ToArray());

    }

    /// <summary>
    /// Performs API request with specified parameters.
    /// </summary>
    /// <param name="method">API method name</param>
    /// <param name="parameters">Array of strings in "key=value" format</param>
    /// <param name="format">Response format. It can be "json" or "xml"; any other value falls back to "json"</param>
    public static void SendApiRequest(string method, string[] parameters, string format = "json", string requestID = "")
    {
        // Any format other than "json" or "xml" quietly becomes "json".
        if (format != "json" && format != "xml")
            format = "json";

        var p = new List<string>();

        p.Add("api_id=" + _apiID);
        p.Add("method=" + method);
        p.Add("format=" + format);
        p.AddRange(parameters);
        // Parameters are sorted as whole "key=value" strings, and the access token is added only
        // after sorting, so it always comes last.
        p.Sort();

        p.Add("access_token=" + _getAccessTokenFunc.Invoke());

        VkManager.I.SendRequest(p, requestID);
    }

    /// <summary>
    /// Performs API request with specified parameters.
    /// </summary>
    /// <param name="method">API method name</param>
    /// <param name="parameters">Array of strings in "key=value" format</param>
    /// <param name="callback">Function to be called after request is completed.</param>
    public static void SendApiRequest(string method, string[] parameters, Action<string> callback)
    {
        const string format = "json";

        // Takes the value before the increment, so the first id is "0".
        var id =_currentRequestId++.ToString();
        // Throws on a duplicate id.
        _callbacks.Add(id, callback);

        SendApiRequest(method, parameters, format, id);
    }

    private static string MakeSignature(string data)
    {
        var md5 = MD5.Create();
        md5.ComputeHash(Encoding.UTF8.GetBytes(data));
        var sBuilder = new StringBuilder();

        for (int i = 0; i < md5.Hash.Length; i++)
        {
            // Each byte becomes two hex digits, giving 32 characters, which are lowercased.
            sBuilder.Append(md5.Hash[i].ToString("X2"));
        }

        return sBuilder.ToString().ToLower();
    }
    private static void OnRequestSucceededEvent(string id, string json)
    {
        if (!_callbacks.ContainsKey(id))
        {
            return;
        }
        // Error code 5 (the code checked here) signals an expired token; the callback is dropped
        // without being called, since the expired token signs the player out.
        if (json.Contains("\"error_code\":5"))
        {
            _callbacks.Remove(id);
            VkManager.I.onTokenExpired(string.Empty);
            return;
        }

        _callbacks[id].Invoke(json);
        _callbacks.Remove(id);
    }
    private static void OnRequestFailedEvent(string id, string error)
    {
        if (!_callbacks.ContainsKey(id))
        {
            return;
        }
        // A network or HTTP error reaches the callback as its text, which is not the JSON answer.
        _callbacks[id].Invoke(error);
        _callbacks.Remove(id);
    }
    public static void Init(string appId, Func<string> getAccessTokenFunc)
    {
        _apiID = appId;
        _getAccessTokenFunc = getAccessTokenFunc;

        // Subscribes on every Init call, so calling Init twice would handle each response twice.
        VkManager.requestSucceededEvent += OnRequestSucceededEvent;
        VkManager.requestFailedEvent += OnRequestFailedEvent;

    }
    private static string _apiID;
    private static Func<string> _getAccessTokenFunc;

    private static Dictionary<string, Action<string>> _callbacks = new Dictionary<string, Action<string>>();
    private static int _currentRequestId = 0;
}
