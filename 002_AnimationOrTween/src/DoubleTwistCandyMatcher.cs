/// <summary>
/// Two twists together clear both the row and the column.
/// </summary>
public class DoubleTwistCandyMatcher : TwistCandyMatcher {
    public override SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field) {
        return ProcessLines(field, candyIndex, 1, 1, PlayEffectCommand.Effects.DoubleTwistBlow,
            DestroyItemsCommand.RemoveSources.DoubleTwist);
    }
}
