/// <summary>
/// A container cell that blocks actions and is destroyed by matches around it; it can hold a candy,
/// but that candy is marked disabled.
/// </summary>
public class PopcornCell : BaseContainerCell
{
    public PopcornCell() { }

    public override bool IsLockedForActions => true;
    public override bool IsAvailableForCandy => true;
    public override bool DestroyFromAroundMatches => true;
    public override bool CandyIsDisabled => true;
}
