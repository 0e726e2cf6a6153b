/// <summary>
/// Event, asking the tutorial for its next step. IsActiveAction tells whether the step before ended
/// by the player's tap on Ok (true) or by an action on the field (false).
/// </summary>
public class StartNextTutorEvent : IEvent
{
    public readonly bool IsActiveAction;

    public StartNextTutorEvent(bool isActiveAction)
    {
        IsActiveAction = isActiveAction;
    }
}
