/// <summary>
/// Tracks an item's current amount against its amount at the last sync.
/// </summary>
public struct SyncInventoryInfo
{
    public string ItemId;
    public int Amount;
    public int LastSyncAmount;

    public SyncInventoryInfo(string itemId, int amount, int lastSyncAmount) {
        ItemId = itemId;
        Amount = amount;
        LastSyncAmount = lastSyncAmount;
    }

    /// <summary>
    /// Change since the last sync: an amount of 7 with a last sync of 5 gives 2, and the value is
    /// negative if the amount fell.
    /// </summary>
    public int DeltaAmount { get { return Amount - LastSyncAmount; } }

    public override string ToString() {
        return ItemId + " : { c: " + Amount + " l: " + LastSyncAmount + " d: " + DeltaAmount + " }";
    }

}
