/// <summary>
/// Runs its delegate synchronously inside Start and reports done at once, so a manager finishes it
/// in the same pass that starts it.
/// </summary>
public class RunActionTask : ITask
{
    private readonly System.Action _action;

    public RunActionTask(System.Action action)
    {
        _action = action;
    }

    public void Start()
    {
        _action();
    }

    public void Finished()
    {
    }

    public void Update()
    {
    }

    public bool IsDone { get { return true; } }
}
