/// <summary>
/// A container cell kind that adds nothing to BaseContainerCell, so all its behavior is inherited.
/// </summary>
public class JellyCell : BaseContainerCell
{
    public JellyCell() { }
}
