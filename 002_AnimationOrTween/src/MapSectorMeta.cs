/// <summary>
/// Describes a map sector by its id, chapter and last level index.
/// </summary>
public class MapSectorMeta
{
    public int Id;
    public int ChapterId;
    public int LastLevelIndex;
    /// <summary>
    /// Neither constructor sets this, so it stays null unless assigned.
    /// </summary>
    public LockMeta EndSectorLockInfo;
        
    public MapSectorMeta() { }

    public MapSectorMeta(int id, int chapterId, int lastLevelIndex)
    {
        Id = id;
        ChapterId = chapterId;
        LastLevelIndex = lastLevelIndex;
    }
}
