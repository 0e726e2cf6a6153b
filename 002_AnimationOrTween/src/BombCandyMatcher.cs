using System.Collections.Generic;

/// <summary>
/// A bomb caught in a match is defused: it is removed with its cell's hit and never blasts.
/// </summary>
public class BombCandyMatcher : BaseCandyMatcher {
    public override SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field) {
        return new SpecialCandyMatchInfo(null, new DestroyItemsCommand(new[] {candyIndex}), null,
            new List<Index2D> {candyIndex}, null);
    }
}
