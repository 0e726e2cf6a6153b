/// <summary>
/// Two crosses together blow up the 5 x 5 square around them, twice.
/// </summary>
public class DoubleCrossCandyMatcher : BaseCrossCandyMatcher {
    public override SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field) {
        return ProcessCrossActivation(candy, candyIndex, field, 2,
            new PlayEffectCommand(PlayEffectCommand.Effects.DoubleCrossBlow, candyIndex));
    }
}
