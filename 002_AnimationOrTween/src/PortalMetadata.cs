/// <summary>
/// Holds a portal's entry and exit cells, each built from a two-element array.
/// </summary>
public struct PortalMetadata
{
    public Index2D Entry;
    public Index2D Exit;

    public PortalMetadata(int[] entry, int[] exit)
    {
        Entry = new Index2D(entry);
        Exit = new Index2D(exit);
    }
}
