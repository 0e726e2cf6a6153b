/// <summary>
/// Command describing a block of a given height that starts at one index, the index where items are
/// removed, and a start timeout that defaults to zero.
/// </summary>
public class MoveOutCandiesCommand : ICommand {
    public Index2D FirstItemIndex;
    public int BlockHeight;
    public Index2D RemoveAtIndex;
    public float StartTimeout;

    public MoveOutCandiesCommand(Index2D firstItemIndex, int blockHeight, Index2D removeAtIndex,
        float startTimeout = 0f) {
        FirstItemIndex = firstItemIndex;
        BlockHeight = blockHeight;
        RemoveAtIndex = removeAtIndex;
        StartTimeout = startTimeout;
    }
}
