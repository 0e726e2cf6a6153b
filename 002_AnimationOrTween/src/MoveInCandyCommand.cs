/*
 * Command that moves one given candy in from a spawn index to a target index, possibly through
 * intermediate indexes, after a timeout; moveOut defaults to false.
 */
using System.Collections.Generic;

public class MoveInCandyCommand : ICommand {
    public ICandy Candy;
    public Index2D SpawnIndex;
    public Index2D TargetIndex;
    public float Timeout;
    public bool MoveOutCandy;
    public List<Index2D> IntermediateIndexes;

    public MoveInCandyCommand(ICandy candy, Index2D spawnIndex, Index2D targetIndex, float timeout,
        List<Index2D> intermediateIndexes, bool moveOut = false) {
        Candy = candy;
        SpawnIndex = spawnIndex;
        TargetIndex = targetIndex;
        Timeout = timeout;
        IntermediateIndexes = intermediateIndexes;
        MoveOutCandy = moveOut;
    }
}
