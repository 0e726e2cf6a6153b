/// <summary>
/// Marks an event that EventsBus carries.
/// </summary>
public interface IEvent
{
}
