/// <summary>
/// A bow never joins a line; a match beside it takes it off the field, leaving its cell as it is.
/// </summary>
public class BowCandyMatcher : BaseCandyMatcher {
    public override SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field) {
        return new SpecialCandyMatchInfo(null, new DestroyItemsCommand(new[] {candyIndex}), null, null, null);
    }
}
