/*
 * Builds the result of a cross candy going off: it gathers the square of the given radius around
 * the candy, clamped to indexes 0..8, and returns the effect, a removal command and the special
 * candies it sets off.
 */
using System.Collections.Generic;

using UnityEngine;

public abstract class BaseCrossCandyMatcher : BaseCandyMatcher {
    protected static SpecialCandyMatchInfo ProcessCrossActivation(ICandy candy, Index2D candyIndex, ICandyField field, int radius, PlayEffectCommand effectCommand)
    {
        // Example: x = 7 with radius 2 gives columns 5..8, since 9 is clamped to 8.
        var left = Mathf.Max(0, candyIndex.x - radius);
        var right = Mathf.Min(8, candyIndex.x + radius);
        var down = Mathf.Max(0, candyIndex.y - radius);
        var up = Mathf.Min(8, candyIndex.y + radius);

        var indexesToRemove = new List<Index2D>();
        var specialCandiesIndexes = new List<Index2D>();
        var cellsToProcess = new List<Index2D>();

        ProcessInvolvedCandies(field, candyIndex, left, right, down, up, indexesToRemove, specialCandiesIndexes, cellsToProcess);

        var twoActivationCandy = candy as ITwoActivationCandy;
        twoActivationCandy.ActivationIndex++;
        // On its first activation the candy is kept and queued to activate again, and on later
        // activations it is removed with the rest.
        if (twoActivationCandy.ActivationIndex == 1) {
            indexesToRemove.Remove(candyIndex);
            specialCandiesIndexes.Add(candyIndex);
        }

        var removeCommand = new DestroyItemsCommand(indexesToRemove, 
            new DestroyItemsCommand.RemoveSource(DestroyItemsCommand.RemoveSources.Cross, candyIndex, 100, radius));
        return new SpecialCandyMatchInfo(effectCommand, removeCommand, specialCandiesIndexes, cellsToProcess, null);
    }
}
