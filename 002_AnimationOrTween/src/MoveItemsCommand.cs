/// <summary>
/// Command that shifts a rectangular block of items, given by its first index, width and height, by
/// a two-dimensional delta.
/// </summary>
public class MoveItemsCommand : ICommand {
    public Index2D FirstItemIndex;
    public int BlockWidth;
    public int BlockHeight;
    public Index2D DeltaMove;

    public MoveItemsCommand(Index2D firstItemIndex, int blockWidth, int blockHeight, Index2D deltaMove) {
        FirstItemIndex = firstItemIndex;
        BlockWidth = blockWidth;
        BlockHeight = blockHeight;
        DeltaMove = deltaMove;
    }
}
