using System.Collections.Generic;

/// <summary>
/// An event that is also sent to the game's server: its id and its values as string pairs.
/// </summary>
public abstract class BaseSyncEvent : IEvent
{
	public readonly KeyValuePair<string, string>[] Params;

	protected BaseSyncEvent(params KeyValuePair<string, string>[] eventParams)
	{
		Params = eventParams;
	}

	public abstract string EventId { get; }
}
