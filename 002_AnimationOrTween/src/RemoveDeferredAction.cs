/// <summary>
/// Deferred action carrying an EventsBus handler to remove, tagged DeferredActions.Remove.
/// </summary>
public class RemoveDeferredAction : IDeferredAction
{
    public EventsBus.Handler HandlerToRemove;

    public RemoveDeferredAction(EventsBus.Handler handlerToRemove)
    {
        HandlerToRemove = handlerToRemove;
    }

    public DeferredActions ActionType()
    {
        return DeferredActions.Remove;
    }
}
