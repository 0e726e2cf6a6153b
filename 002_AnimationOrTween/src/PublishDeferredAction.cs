/// <summary>
/// Deferred action carrying an event to publish, tagged DeferredActions.Publish.
/// </summary>
public class PublishDeferredAction : IDeferredAction
{
    public IEvent Event;

    public PublishDeferredAction(IEvent @event)
    {
        Event = @event;
    }

    public DeferredActions ActionType()
    {
        return DeferredActions.Publish;
    }
}
