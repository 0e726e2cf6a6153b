using System;
using System.Collections.Generic;

/// <summary>
/// Reports an error the game met to its server's log; onComplete runs when the server answered,
/// whatever the answer.
/// </summary>
public class LogErrorRequest : ServerRequest
{
    public LogErrorRequest(string title, string message, Action onComplete)
        : base("log", "error", new Dictionary<string, string> { { "title", title }, { "message", message } },
            answer => { if (onComplete != null) onComplete(); }, onComplete)
    {
    }
}
