/// <summary>
/// Command naming the cell that triggers a change, the cell that changes, and the candy that
/// replaces it.
/// </summary>
public class ChangeCandyColorCommand : ICommand {
    public Index2D ChangerIndex;
    public Index2D CandyIndex;
    public ICandy NewCandy;

    public ChangeCandyColorCommand(Index2D changerIndex, Index2D candyIndex, ICandy candy) {
        ChangerIndex = changerIndex;
        CandyIndex = candyIndex;
        NewCandy = candy;
    }
}
