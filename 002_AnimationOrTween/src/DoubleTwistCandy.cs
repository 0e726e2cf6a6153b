/// <summary>
/// Colorless special candy that the aggregator creates from two twist candies.
/// </summary>
public class DoubleTwistCandy : BaseNotColoredSpecialCandy {
    public DoubleTwistCandy() {}
}
