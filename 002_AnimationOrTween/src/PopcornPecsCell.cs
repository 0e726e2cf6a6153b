/// <summary>
/// A blocked cell kind that adds nothing to BaseBlockedCell, so all its behavior is inherited.
/// </summary>
public class PopcornPecsCell : BaseBlockedCell
{
    public PopcornPecsCell() { }
}
