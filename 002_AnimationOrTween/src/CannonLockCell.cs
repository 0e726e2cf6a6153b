/// <summary>
/// A container cell that blocks actions, holds no candy, is destroyed by matches around it, and is
/// destructable.
/// </summary>
public class CannonLockCell : BaseContainerCell
{
    public CannonLockCell() { }

    public override bool IsLockedForActions => true;
    public override bool IsAvailableForCandy => false;
    public override bool DestroyFromAroundMatches => true;
    public override bool IsDestructable => true;
}
