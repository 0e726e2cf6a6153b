/// <summary>
/// Command that moves one candy out from its index after a timeout.
/// </summary>
public class MoveOutCandyCommand : ICommand {
    public Index2D CandyIndex;
    public float Timeout;

    public MoveOutCandyCommand(Index2D candyIndex, float timeout) {
        CandyIndex = candyIndex;
        Timeout = timeout;
    }
}
