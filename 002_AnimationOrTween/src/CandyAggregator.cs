/// <summary>
/// Combines two candies by type: two twists give a double twist, two crosses give a double cross in
/// the second one's color, a cross and a twist in either order give a cross-twist, and any other
/// pair gives null. Double crosses are crosses, so they pass the cross checks too.
/// </summary>
public static class CandyAggregator {
    public static ICandy AggregateCandies(ICandy first, ICandy second) {
        if (first is TwistCandy && second is TwistCandy) {
            return new DoubleTwistCandy();
        }

        if (first is CrossCandy && second is CrossCandy) {
            return new DoubleCrossCandy((second as CrossCandy).Color);
        }

        if (first is CrossCandy && second is TwistCandy
            || first is TwistCandy && second is CrossCandy) {
            return new CrossTwistCandy();
        }

        return null;
    }
}
