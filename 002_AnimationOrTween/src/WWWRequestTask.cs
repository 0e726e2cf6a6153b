using System;
using UnityEngine;

public class WWWRequestTask : ITask
{
    private WWW _www;

    private readonly string _url;
    private readonly WWWForm _form;

    readonly Action<string> _onComplete;

    public WWWRequestTask(string url, WWWForm form, Action<string> onComplete = null)
    {
        Debug.Log("WWW request to url : " + url);

        _url = url;
        _form = form;
        _onComplete = onComplete;
    }

    #region ITask

    public void Start()
    {
        _www = new WWW(_url, _form);
    }

    public void Finished()
    {
        if (_onComplete != null)
        {
            // The error message takes precedence; the body is passed only when error is null.
            _onComplete.Invoke(_www.error ?? _www.text);
        }
    }

    public void Update()
    {
    }

    public bool IsDone
    {
        get { return _www != null && _www.isDone; }
    }

    #endregion
}
