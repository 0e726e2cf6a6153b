/// <summary>
/// Command carrying only the grid index of the bomb it targets.
/// </summary>
public class BlastBombCommand : ICommand {
    public Index2D BombIndex;

    public BlastBombCommand(Index2D bombIndex) {
        BombIndex = bombIndex;
    }
}
