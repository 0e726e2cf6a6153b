/// <summary>
/// A cross blows up the 3 x 3 square around it, twice.
/// </summary>
public class CrossCandyMatcher : BaseCrossCandyMatcher {
    public override SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field) {
        return ProcessCrossActivation(candy, candyIndex, field, 1,
            new PlayEffectCommand(PlayEffectCommand.Effects.CrossBlow, candyIndex));
    }
}
