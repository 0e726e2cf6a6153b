/*
 * A single Unity object that drives ITask instances every frame. AddTask wraps each task with its
 * add time and start delay. Update walks the list, starting each task once its delay has passed on
 * scaled or unscaled time, calling the task's Update on every pass and removing it once IsDone is
 * true. On completion, Finished runs before the optional callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskManager : MonoBehaviour
{
    public enum TimeoutMode
    {
        Scaled,
        Unscaled,
    }

    private class TaskWrapper
    {
        public readonly ITask Task;
        public readonly System.Action<ITask> OnComplete;

        public readonly float AddTime;
        public readonly float StartDelay;

        public readonly TimeoutMode TimeoutMode;

        public bool IsStarted;

        public TaskWrapper(ITask task, float startDelay, System.Action<ITask> onComplete, TimeoutMode timeoutMode)
        {
            Task = task;
            OnComplete = onComplete;
            
            // The add time is read from the same clock that ProcessTask later compares against, so
            // under Scaled a 2-second delay stretches while the game is slowed or paused.
            AddTime = timeoutMode == TimeoutMode.Unscaled ? Time.unscaledTime : Time.time;
            StartDelay = startDelay;
            TimeoutMode = timeoutMode;
        }

        public float StartTime { get { return AddTime + StartDelay; } }
    }

    private static TaskManager _instance;

    public static TaskManager Instance
    {
        get
        {
            // Creates the host object lazily on first access; Awake then marks it to survive scene
            // loads.
            if (_instance == null)
            {
                var obj = new GameObject();
                obj.name = "TaskManager";
                obj.AddComponent<TaskManager>();
                _instance = obj.GetComponent<TaskManager>();
            }

            return _instance;
        }
    }

    private readonly List<TaskWrapper> _tasks = new List<TaskWrapper>();

    /// <summary>
    /// Timing defaults to Unscaled, so delays run in real time unless Scaled is asked for.
    /// </summary>
    public void AddTask(ITask task, float startDelay = 0, System.Action<ITask> onComplete = null, TimeoutMode timeoutMode = TimeoutMode.Unscaled)
    {
        _tasks.Add(new TaskWrapper(task, startDelay, onComplete, timeoutMode));
    }

    /// <summary>
    /// Matches the exact runtime type, not subclasses; removed tasks get neither Finished nor the
    /// callback.
    /// </summary>
    public void AbortAllTasksOfType(System.Type type)
    {
        for (int i = _tasks.Count - 1; i >= 0; i--)
        {
            if (_tasks[i].Task.GetType() == type)
            {
                _tasks.RemoveAt(i);
            }
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        // Iterates backwards so removing the current index skips nothing. Tasks added during the
        // loop are appended past i and wait until the next frame; tasks aborted during it shorten
        // the list, so i never passes its end.
        for (int i = _tasks.Count - 1; i >= 0; i = Mathf.Min(i, _tasks.Count) - 1)
        {
            ProcessTask(i);
        }
    }

    void ProcessTask(int i)
    {
        TaskWrapper task = _tasks[i];

        var currentTime = task.TimeoutMode == TimeoutMode.Unscaled ? Time.unscaledTime : Time.time;

        if (currentTime < task.StartTime)
        {
            return;
        }

        // Start is called at most once; Update and the IsDone check follow in that same call.
        if (!task.IsStarted)
        {
            task.Task.Start();
            task.IsStarted = true;
        }

        task.Task.Update();

        if (!task.Task.IsDone)
        {
            return;
        }

        // The task is removed by reference before Finished and the callback run, so both see it
        // already out of the list.
        _tasks.Remove(task);
        task.Task.Finished();

        if (task.OnComplete != null)
        {
            task.OnComplete(task.Task);
        }
    }
}
