/// <summary>
/// Command pairing a cannon's index with the index where a cell spawns and the cell to put there.
/// </summary>
public class CannonSpawnCellCommand : ICommand {
    public Index2D CannonIndex;
    public Index2D SpawnIndex;
    public ICell Cell;

    public CannonSpawnCellCommand(Index2D cannonIndex, Index2D spawnIndex, ICell cell) {
        CannonIndex = cannonIndex;
        SpawnIndex = spawnIndex;
        Cell = cell;
    }
}
