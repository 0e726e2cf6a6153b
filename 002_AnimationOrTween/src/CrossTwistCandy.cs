/// <summary>
/// Colorless special candy that the aggregator produces when a cross and a twist are combined.
/// </summary>
public class CrossTwistCandy : BaseNotColoredSpecialCandy { 
    public CrossTwistCandy() {}
}
