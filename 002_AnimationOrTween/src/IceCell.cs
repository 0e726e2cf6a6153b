/// <summary>
/// A container cell that blocks actions, holds no candy, and is destroyed by matches around it, but
/// leaves IsDestructable inherited.
/// </summary>
public class IceCell : BaseContainerCell
{
    public IceCell() { }

    public override bool IsLockedForActions => true;
    public override bool IsAvailableForCandy => false;
    public override bool DestroyFromAroundMatches => true;
}
