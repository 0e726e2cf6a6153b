/// <summary>
/// Event, sent by Pause Panel or any other Special Panels, for turning game timer on/off
/// </summary>
public class PauseGameTimerEvent : IEvent
{
    /// <summary>
    /// True stops the game timer, false resumes it.
    /// </summary>
    public bool IsPaused;

    public PauseGameTimerEvent(bool isPaused)
    {
        IsPaused = isPaused;
    }
}
