/*
 * Runs a delegate once on a new thread with the chosen priority, and reports through IsDone, which
 * becomes true only after Start has run and the delegate has returned.
 */
using System.Threading;

public class AsyncTask : ITask
{
    private readonly System.Action _action;

    private Thread _thread;

    private bool _isDone;
    private readonly ThreadPriority _priority;

    private readonly object _lock = new object();

    public AsyncTask(System.Action action, ThreadPriority priority = ThreadPriority.Normal)
    {
        _action = action;
        _priority = priority;
    }

    public void Start()
    {
        _thread = new Thread(OnThread);
        _thread.Priority = _priority;
        _thread.Start();
    }

    void OnThread()
    {
        _action();
        // The flag is written under the same lock that IsDone reads, so a caller polling from
        // another thread sees the update.
        lock (_lock)
        {
            _isDone = true;
        }
    }

    public void Finished()
    {
    }

    public void Update()
    {
    }

    public bool IsDone
    {
        get
        {
            lock (_lock)
            {
                return _thread != null && _isDone;
            }
        }
    }
}
