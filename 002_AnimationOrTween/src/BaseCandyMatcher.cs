/*
 * Holds the helpers that matchers share: by default a matched candy triggers nothing special, and
 * the helpers sort the candies in a rectangle of the field into candies to remove and special
 * candies to activate next. ProcessInvolvedCandies adds every visited index to cellsToProcess
 * before checking its candy, so a cell is listed even when its candy is skipped.
 */
using System.Collections.Generic;

using UnityEngine;

public abstract class BaseCandyMatcher : ICandyMatcher {
    public virtual SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field) {
        return null;
    }

    protected static void ProcessInvolvedCandy(Index2D index, Index2D activatorIndex, ICandyField field, List<Index2D> indexesForRemove,
                                               List<Index2D> specialCandies) {
        var candy = field.Candies.GetItem(index);
        var cell = field.Cells.GetItem(index);
        // Empty cells, candies that can't be destroyed and cells locked for actions add nothing to
        // either list.
        if (candy == null || !candy.IsDestoyable || cell.IsLockedForActions)
            return;

        // Another special candy is queued for activation unless it is already activated, while the
        // activator itself and ordinary candies go to removal.
        if (candy is ISpecialCandy && index != activatorIndex) {
            if (!(candy as ISpecialCandy).IsActivated)
                specialCandies.Add(index);
        } else {
            indexesForRemove.Add(index);
        }
    }

    protected static void ProcessInvolvedCandies(ICandyField field, Index2D activatorIndex, int xFrom, int xTo, int yFrom, int yTo, List<Index2D> indexesForRemove,
                                                    List<Index2D> specialCandies, List<Index2D> cellsToProcess) {
        for (int x = xFrom; x <= xTo; x++) {
            for (int y = yFrom; y <= yTo; y++) {
                var index = new Index2D(x, y);
                cellsToProcess.Add(index);
                ProcessInvolvedCandy(index, activatorIndex, field, indexesForRemove, specialCandies);
            }
        }
    }
}
