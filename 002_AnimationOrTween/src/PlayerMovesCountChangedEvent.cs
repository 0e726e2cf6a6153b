/// <summary>
/// Event, sent from Field Checker, when player used a move
/// </summary>
public class PlayerMovesCountChangedEvent : IEvent
{
    /// <summary>
    /// Moves remaining after the move just used, not the number spent.
    /// </summary>
    public int MovesCountLeft;
    
    public PlayerMovesCountChangedEvent(int movesCountLeft)
    {
        MovesCountLeft = movesCountLeft;
    }
}
