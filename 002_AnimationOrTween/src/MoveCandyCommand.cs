/*
 * Command that moves one candy from its index to a target, possibly through a list of intermediate
 * indexes, after a timeout, with a flag for moving the candy out that is false by default.
 */
using System.Collections.Generic;

public class MoveCandyCommand : ICommand {
    public Index2D CandyIndex;
    public Index2D TargetIndex;
    public float Timeout;
    public bool MoveOutCandy;
    public List<Index2D> IntermediateIndexes;

    public MoveCandyCommand(Index2D candyIndex, Index2D targetIndex, float timeout,
        List<Index2D> intermediateIndexes, bool moveOut = false) {
        CandyIndex = candyIndex;
        TargetIndex = targetIndex;
        Timeout = timeout;
        IntermediateIndexes = intermediateIndexes;
        MoveOutCandy = moveOut;
    }
}
