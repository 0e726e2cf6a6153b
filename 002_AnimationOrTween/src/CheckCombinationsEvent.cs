using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Event sent from level to check all candies on field for combinations
/// </summary>
public class CheckCombinationsEvent : IEvent
{
    /// <summary>
    /// Receives pairs of field indices, presumably the swaps that would form a combination; an
    /// empty list means none found.
    /// </summary>
    public Action<List<KeyValuePair<Index2D, Index2D>>> Callback;
    
    public CheckCombinationsEvent(Action<List<KeyValuePair<Index2D, Index2D>>> callback)
    {
        Callback = callback;
    }
}
