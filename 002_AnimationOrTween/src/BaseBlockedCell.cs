/// <summary>
/// A cell of the board that never holds a candy and cannot be acted on.
/// </summary>
public abstract class BaseBlockedCell : BaseContainerCell {
    public override bool IsAvailableForCandy => false;
    public override bool IsLockedForActions => true;
}
