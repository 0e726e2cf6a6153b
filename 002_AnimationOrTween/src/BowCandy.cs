/// <summary>
/// Candy that keeps the default destroyable behavior but is excluded from matching.
/// </summary>
public class BowCandy : BaseCandy {
    public BowCandy() {}

    public override bool IsMatchable {
        get { return false; }
    }
}
