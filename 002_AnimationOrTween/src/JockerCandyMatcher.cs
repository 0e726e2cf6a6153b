/*
 * Builds the result of a jocker's match by walking the field and filling three lists: cells to
 * remove, special candies met and cells to process. The base class's ProcessInvolvedCandies and
 * ProcessInvolvedCandy fill those lists. For a twist or cross jocker, ordinary candies of the
 * colour are first replaced on the field and recorded in a ChangeCandiesCommand, which is returned
 * with the DestroyItemsCommand.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// A jocker removes every candy of its match colour (a random colour on the field when it has
/// none). Swapped with a twist or a cross it first turns those candies into that kind and
/// activates them; swapped with a jocker it clears the whole field.
/// </summary>
public class JockerCandyMatcher : BaseCandyMatcher {
    public override SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field) {
        var jocker = (JockerCandy) candy;
        var indexesToRemove = new List<Index2D>();
        var specialCandies = new List<Index2D>();
        var cellsToProcess = new List<Index2D>();
        ChangeCandiesCommand changeCommand = null;
        var source = DestroyItemsCommand.RemoveSources.JockerSerias;

        // A CandyType of JockerCandy means two jockers met, so the range passed spans every column
        // and row.
        if (jocker.CandyType == typeof(JockerCandy)) {
            source = DestroyItemsCommand.RemoveSources.JockerAll;
            ProcessInvolvedCandies(field, candyIndex, 0, field.Candies.Width - 1, 0, field.Candies.Height - 1,
                indexesToRemove, specialCandies, cellsToProcess);
        } else {
            // With no coloured, unlocked candy on the field the colour is null, every index is
            // skipped, and only the jocker's own cell is removed.
            var color = jocker.MatchColor ?? RandomColorOnField(field);
            // IsAssignableFrom also accepts subclasses of TwistCandy or CrossCandy.
            var changeToTwist = jocker.CandyType != null && typeof(TwistCandy).IsAssignableFrom(jocker.CandyType);
            var changeToCross = jocker.CandyType != null && typeof(CrossCandy).IsAssignableFrom(jocker.CandyType);
            if (changeToTwist || changeToCross) {
                source = DestroyItemsCommand.RemoveSources.JockerChange;
                changeCommand = new ChangeCandiesCommand();
            }
            ForEachIndex(field, index => {
                var colored = field.Candies.GetItem(index) as BaseColoredCandy;
                if (colored == null || !color.HasValue || colored.Color != color.Value || field.Cells.GetItem(index).IsLockedForActions)
                    return;
                // Only ordinary candies are turned; a special candy of that colour keeps its kind
                // but is still processed below.
                if (changeCommand != null && colored is OrdynaryCandy) {
                    ICandy newCandy = changeToTwist
                        ? (ICandy) new TwistCandy(colored.Color, Random.value < 0.5f ? Disposition.Horisontal : Disposition.Vertical)
                        : new CrossCandy(colored.Color);
                    // The replaced candy takes its time bonus with it, so the count of bonuses on
                    // the scene drops by one.
                    if (((OrdynaryCandy) colored).WithBonusTime)
                        AppModel.LevelModel.TimeBonusesCountAtScene--;
                    // The field holds the new candy before ProcessInvolvedCandy is called for this
                    // index.
                    field.Candies.SetItem(index, newCandy);
                    changeCommand.Append(index, newCandy);
                }
                cellsToProcess.Add(index);
                ProcessInvolvedCandy(index, candyIndex, field, indexesToRemove, specialCandies);
            });
            cellsToProcess.Add(candyIndex);
            indexesToRemove.Add(candyIndex);
        }

        var removeCommand = new DestroyItemsCommand(indexesToRemove, new DestroyItemsCommand.RemoveSource(source, candyIndex, 100, jocker.MatchColor));
        return new SpecialCandyMatchInfo(null, removeCommand, specialCandies, cellsToProcess, changeCommand);
    }

    /// <summary>
    /// One entry per unlocked coloured candy weights colours by count: with 6 red and 2 blue, red
    /// comes up 3 times in 4. It returns null when the list is empty.
    /// </summary>
    private static CandyColors? RandomColorOnField(ICandyField field) {
        var colors = new List<CandyColors>();
        ForEachIndex(field, index => {
            var colored = field.Candies.GetItem(index) as BaseColoredCandy;
            if (colored != null && !field.Cells.GetItem(index).IsLockedForActions)
                colors.Add(colored.Color);
        });
        return colors.Count == 0 ? (CandyColors?) null : colors[Random.Range(0, colors.Count)];
    }

    /// <summary>
    /// Columns in turn, each from y 0 upward.
    /// </summary>
    private static void ForEachIndex(ICandyField field, System.Action<Index2D> action) {
        for (var x = 0; x < field.Candies.Width; x++)
            for (var y = 0; y < field.Candies.Height; y++)
                action(new Index2D(x, y));
    }
}
