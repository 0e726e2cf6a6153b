/*
 * Fetches a URL with Unity's WWW once started. On an Update after the request has completed
 * without error, it writes the raw bytes to a cache file when a name was given. Text, Loader and
 * IsError read the request object, so they need Start to have run first.
 */
using System.IO;
using UnityEngine;

public class WWWLoaderTask : ITask
{
    private readonly string _cacheFileName;

    private WWW _www;
    private readonly string _url;

    public WWWLoaderTask(string url) : this(url, null)
    {
    }

    public WWWLoaderTask(string url, string cacheFileName)
    {
        _url = url;
        _cacheFileName = cacheFileName;

        DebugUtils.Log("...loading from WWW: " + url, DebugLevel.Debug);
    }

    public string Text { get { return _www.text; } }

    public WWW Loader { get { return _www; } }

    public bool IsError { get { return _www.error != null; } }

    #region ITask

    public void Start()
    {
        _www = new WWW(_url);
    }

    public void Finished()
    {
        
    }

    public void Update()
    {
        if (_www != null && _www.isDone)
        {
            if (!IsError)
            {
                DebugUtils.Log("...WWW content loaded: " + _www.url, DebugLevel.Debug);
                if (!string.IsNullOrEmpty(_cacheFileName))
                {
                    // File.Create replaces any file already at that path.
                    var fs = File.Create(_cacheFileName);
                    fs.Write(_www.bytes, 0, _www.bytes.Length);
                    fs.Close();

                    DebugUtils.Log("WWW content cached to: " + _cacheFileName, DebugLevel.Debug);
                }
            }
            else
            {
                // Failures are only logged here; callers check IsError.
                DebugUtils.Log("...WWW content was not loaded: " + _www.url + " with error: " + _www.error, DebugLevel.Debug);
            }
        }
    }

    public bool IsDone
    {
        // Stays false until Start creates the request.
        get { return _www != null && _www.isDone; }
    }

    #endregion
}
