/// <summary>
/// Unlock requirements for a sector end or bonus level; any value not set stays 0.
/// </summary>
public class LockMeta {
    public int StarsAmount;
    public int UnlockCost;
}
