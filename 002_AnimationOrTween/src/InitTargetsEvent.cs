using System.Collections.Generic;

/// <summary>
/// Event, for initializing targets
/// </summary>
public class InitTargetsEvent : IEvent
{
    /// <summary>
    /// The list is stored by reference, so later changes by the sender are visible to receivers.
    /// </summary>
    public List<Target> Targets { get; private set; }
    
    public InitTargetsEvent(List<Target> targets)
    {
        Targets = targets;
    }
}
