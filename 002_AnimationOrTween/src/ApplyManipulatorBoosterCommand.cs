/// <summary>
/// Command naming the grid index where the manipulator booster applies.
/// </summary>
public class ApplyManipulatorBoosterCommand : ICommand
{
    public Index2D Index;

    public ApplyManipulatorBoosterCommand(Index2D index)
    {
        Index = index;
    }
}
