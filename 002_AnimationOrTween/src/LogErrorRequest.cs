using System;

/// <summary>
/// Reports an error the game met to its server's log.
/// </summary>
public class LogErrorRequest : BaseRemoteRequest
{
    private readonly string _title;
    private readonly string _message;
    private readonly Action _onComplete;

    public LogErrorRequest(string title, string message, Action onComplete)
    {
        _title = title;
        _message = message;
        _onComplete = onComplete;
    }

    protected override string ServerUrl
    {
        get { return RemoteSettings.ServerURL; }
    }

    protected override string Controller
    {
        get { return "log"; }
    }

    protected override string Method
    {
        get { return "error"; }
    }

    protected override void MakeRequest(RequestParams form)
    {
        form.AddField("title", _title);
        form.AddField("message", _message);
    }

    protected override void OnComplete(string result)
    {
        CheckResponseIsError(result);
        if (_onComplete != null)
            _onComplete();
    }
}
