/*
 * Describes a change to one level target: which target type changed and by how much, plus the
 * type/value pair that InitTargetsEvent lists.
 */
using UnityEngine;

/// <summary>
/// Event, sent from ui to update targets
/// </summary>
public class UpdateTargetsEvent : IEvent
{
    public TargetType Type { get; private set; }
    /// <summary>
    /// The constructor always overwrites this field, so leaving out delta still yields -1.
    /// </summary>
    public int Delta = -1;
    
    
    public UpdateTargetsEvent(TargetType type, int delta = -1)
    {
        Type = type;
        Delta = delta;
    }
}

public struct Target
{
    public TargetType Type;
    public int Value;
    
    public Target(TargetType type, int value)
    {
        Type = type;
        Value = value;
    }
}
