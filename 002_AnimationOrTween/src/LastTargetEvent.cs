/// <summary>
/// Event, for notifying about last target state
/// </summary>
public class LastTargetEvent : IEvent
{
    /// <summary>
    /// Carries the state of the last remaining target.
    /// </summary>
    public readonly bool Status;

    public LastTargetEvent(bool status)
    {
        Status = status;
    } 
}
