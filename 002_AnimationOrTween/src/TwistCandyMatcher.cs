/*
 * Clears whole rows or columns around a twist candy that was set off. OnCandyMatched turns the
 * twist's disposition into radii for ProcessLines, and derived matchers can call ProcessLines with
 * other radii. ProcessLines gathers the candies to remove, the special candies reached and the
 * cells hit, then packs them, without repeats, into one SpecialCandyMatchInfo.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A twist clears its row (horizontal) or its column (vertical).
/// </summary>
public class TwistCandyMatcher : BaseCandyMatcher {
    public override SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field) {
        var horisontal = ((TwistCandy) candy).Disposition == Disposition.Horisontal;
        // Horizontal passes rowsRadius 1 and columnsRadius 0: the row loop runs only dy = 0, the
        // candy's own row, and the column loop runs zero times.
        return ProcessLines(field, candyIndex, horisontal ? 1 : 0, horisontal ? 0 : 1,
            horisontal ? PlayEffectCommand.Effects.TwistHorisontalBlow : PlayEffectCommand.Effects.TwistVerticalBlow,
            DestroyItemsCommand.RemoveSources.Twist);
    }

    /// <summary>
    /// Clears rows y - rowsRadius + 1 .. y + rowsRadius - 1 across the field and the columns
    /// around x the same way; a radius of 0 clears no line of that kind.
    /// </summary>
    protected static SpecialCandyMatchInfo ProcessLines(ICandyField field, Index2D candyIndex, int rowsRadius, int columnsRadius,
                                                        PlayEffectCommand.Effects effect, DestroyItemsCommand.RemoveSources source) {
        var indexesToRemove = new List<Index2D>();
        var specialCandies = new List<Index2D>();
        var cellsToProcess = new List<Index2D>();
        var lastX = field.Candies.Width - 1;
        var lastY = field.Candies.Height - 1;
        // A radius r covers 2r - 1 lines centred on the candy; r = 2 gives dy = -1, 0, 1. Lines
        // off the board are skipped.
        for (var dy = 1 - rowsRadius; dy < rowsRadius; dy++) {
            var y = candyIndex.y + dy;
            if (y >= 0 && y <= lastY)
                ProcessInvolvedCandies(field, candyIndex, 0, lastX, y, y, indexesToRemove, specialCandies, cellsToProcess);
        }
        for (var dx = 1 - columnsRadius; dx < columnsRadius; dx++) {
            var x = candyIndex.x + dx;
            if (x >= 0 && x <= lastX)
                ProcessInvolvedCandies(field, candyIndex, x, x, 0, lastY, indexesToRemove, specialCandies, cellsToProcess);
        }
        // Lines of both kinds cross, at least at the candy itself, so the same index can be
        // collected twice; Distinct removes the repeats.
        var removeCommand = new DestroyItemsCommand(indexesToRemove.Distinct(), new DestroyItemsCommand.RemoveSource(source, candyIndex, 100));
        return new SpecialCandyMatchInfo(new PlayEffectCommand(effect, candyIndex), removeCommand,
            specialCandies.Distinct().ToList(), cellsToProcess.Distinct().ToList(), null);
    }
}
