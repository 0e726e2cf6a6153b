/*
 * Fetches textures by URL and keeps a copy on disk, whose path is remembered in PlayerPrefs under
 * the prefixed URL. GetTexture reads the cached file when a path is stored and downloads
 * otherwise. Both paths share one queue so only one loader task runs through TaskManager at a
 * time, and each completion handler starts the next queued task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class ImageCashService
{
    private const string UrlCashKeyPrfix = "cash_";
    private const string CashSubFolder = "/ImagesCash/";

    public static bool TextureIsCashed(string url)
    {
        return PlayerPrefs.HasKey(UrlCashKeyPrfix + url);
    }

    public static void GetTexture(string url, Action<Texture2D> callback)
    {
        // A null or empty URL returns without ever invoking the callback.
        if (string.IsNullOrEmpty(url))
        {
            return;
        }

        if (TextureIsCashed(url))
        {
            LoadFromCash(url, callback);
        }
        else
        {
            LoadAndCash(url, callback);
        }
    }

    public static void StopAllLoading()
    {
        // Only drops waiting tasks. The one already running still finishes, and its handler still
        // runs.
        _tasksQueue.Clear();
    }

    private static void LoadFromCash(string url, Action<Texture2D> callback)
    {
        string path = "file://" + PlayerPrefs.GetString(UrlCashKeyPrfix + url);

        var loaderTask = new WWWLoaderTask(path);
        Action<ITask> compleateAction = (task) =>
        {
            var loader = task as WWWLoaderTask;
            // An unreadable cached file falls back to a download. Because the flag is still set,
            // that request is appended to the queue and runs after any tasks already waiting.
            if (loader.IsError || loader.Loader.texture == null)
            {
                LoadAndCash(url, callback);
            }
            else
            {
                var texture = loader.Loader.texture;
                texture.name = url;
                callback(texture);
            }
            RunTaskFromQueue();
        };
        if (!_taskIsStarted)
        {
            TaskManager.Instance.AddTask(loaderTask, 0, compleateAction, TaskManager.TimeoutMode.Unscaled);
            _taskIsStarted = true;
        }
        else
        {
            _tasksQueue.Add(new TaskQueueWrapper(loaderTask, compleateAction));
        }      
    }

    private static void LoadAndCash(string url, Action<Texture2D> callback)
    {
        string cashFolder = Application.persistentDataPath + CashSubFolder;
        if (!Directory.Exists(cashFolder))
        {
            Directory.CreateDirectory(cashFolder);
        }

        string fileName = cashFolder + url.Replace('/', '_').Replace(':', '_').Replace('?', '_').Replace('&', '_').Replace('=', '_');

        Debug.Log(fileName);

        var loaderTask = new WWWLoaderTask(url, fileName);
        Action<ITask> compleateAction = (task) =>
        {
            var loader = task as WWWLoaderTask;
            if (!loader.IsError && loader.Loader.texture != null)
            {
                // The path is stored only after a successful load. A failed download leaves the
                // URL uncached, and the callback is not called.
                PlayerPrefs.SetString(UrlCashKeyPrfix + url, fileName);
                var texture = (task as WWWLoaderTask).Loader.texture;
                texture.name = url;
                callback(texture);
            }
            RunTaskFromQueue();
        };

        if (!_taskIsStarted)
        {
            TaskManager.Instance.AddTask(loaderTask, 0, compleateAction, TaskManager.TimeoutMode.Unscaled);
            _taskIsStarted = true;
        }
        else
        {
            _tasksQueue.Add(new TaskQueueWrapper(loaderTask, compleateAction));
        }
    }

    /// <summary>
    /// True while a loader task is running; new requests are queued instead of started while it is
    /// set.
    /// </summary>
    private static bool _taskIsStarted = false;

    private struct TaskQueueWrapper
    {
        public readonly ITask Task;
        public readonly Action<ITask> OnCompleate;

        public TaskQueueWrapper(ITask task, Action<ITask> onCompleate)
        {
            Task = task;
            OnCompleate = onCompleate;
        }
    }

    private static readonly List<TaskQueueWrapper> _tasksQueue = new List<TaskQueueWrapper>();

    private static void RunTaskFromQueue()
    {
        // Tasks start in first-in order, and an empty queue clears the flag so the next request
        // starts at once.
        if (_tasksQueue.Count > 0)
        {
            var taskWrapper = _tasksQueue[0];
            TaskManager.Instance.AddTask(taskWrapper.Task, 0, taskWrapper.OnCompleate, TaskManager.TimeoutMode.Unscaled);
            _tasksQueue.RemoveAt(0);
        }
        else
        {
            _taskIsStarted = false;
        }
    }
}
