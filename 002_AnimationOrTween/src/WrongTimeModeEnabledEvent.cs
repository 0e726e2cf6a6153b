/// <summary>
/// Event, for notifying about wrong time booster mod enabled
/// </summary>
public class WrongTimeModeEnabledEvent : IEvent
{
    /// <summary>
    /// True when the wrong-time booster mode is switched on.
    /// </summary>
    public bool IsEnabled;

    public WrongTimeModeEnabledEvent(bool isEnabled)
    {
        IsEnabled = isEnabled;
    }
}
