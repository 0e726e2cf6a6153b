/// <summary>
/// A cross and a twist together clear three rows and three columns.
/// </summary>
public class CrossTwistCandyMatcher : TwistCandyMatcher {
    public override SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field) {
        return ProcessLines(field, candyIndex, 2, 2, PlayEffectCommand.Effects.CrossTwistBlow,
            DestroyItemsCommand.RemoveSources.CrossTwist);
    }
}
