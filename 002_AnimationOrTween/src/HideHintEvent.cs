/// <summary>
/// Event, sent when the hint on the field must be hidden (a tutorial step or a touch took over)
/// </summary>
public class HideHintEvent : IEvent
{
}
