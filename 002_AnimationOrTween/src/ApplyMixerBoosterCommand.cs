/// <summary>
/// Command pairing a grid index with the candy the mixer booster places there.
/// </summary>
public class ApplyMixerBoosterCommand : ICommand
{
    public Index2D CandyIndex;
    public ICandy NewCandy;

    public ApplyMixerBoosterCommand(Index2D candyIndex, ICandy newCandy)
    {
        CandyIndex = candyIndex;
        NewCandy = newCandy;
    }
}
