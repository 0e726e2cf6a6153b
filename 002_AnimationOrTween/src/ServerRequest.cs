using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A request to the game's server: the given fields sent to a controller's method. The answer's
/// object goes to onSuccess; an error answer or a failed request calls onError.
/// </summary>
public class ServerRequest : BaseRemoteRequest
{
    private readonly string _controller;
    private readonly string _method;
    private readonly Dictionary<string, string> _fields;
    private readonly Action<Hashtable> _onSuccess;
    private readonly Action _onError;

    public ServerRequest(string controller, string method, Dictionary<string, string> fields, Action<Hashtable> onSuccess, Action onError)
    {
        _controller = controller;
        _method = method;
        _fields = fields;
        _onSuccess = onSuccess;
        _onError = onError;
    }

    protected override string ServerUrl
    {
        get { return RemoteSettings.ServerURL; }
    }

    protected override string Controller
    {
        get { return _controller; }
    }

    protected override string Method
    {
        get { return _method; }
    }

    protected override void MakeRequest(RequestParams form)
    {
        if (_fields == null)
            return;
        foreach (var field in _fields)
            form.AddField(field.Key, field.Value);
    }

    protected override void OnComplete(string result)
    {
        if (CheckResponseIsError(result, _onError))
            return;
        if (_onSuccess != null)
            _onSuccess(JsonUtils.ForceGetHashtable(JSON.JsonDecode(result)));
    }
}
