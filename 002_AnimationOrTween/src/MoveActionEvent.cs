using System;
using UnityEngine;

/// <summary>
/// Event, when player made a move and level should call FC
/// </summary>
public class MoveActionEvent : IEvent
{
    public Index2D MovedCandyIndex;
    /// <summary>
    /// Direction of the swipe applied to the candy at MovedCandyIndex.
    /// </summary>
    public InputUtils.TouchDirection Direction;
    /// <summary>
    /// Optional; may be null, so handlers must check before invoking it.
    /// </summary>
    public Action<bool> ResultCallback;
    
    public MoveActionEvent(Index2D movedCandyIndex, InputUtils.TouchDirection direction, Action<bool> resultCallback = null)
    {
        MovedCandyIndex = movedCandyIndex;
        Direction = direction;
        ResultCallback = resultCallback;
    }
}
