/// <summary>
/// Holds a bonus level's id, its chapter and the level it follows; the constructor leaves
/// UnlockInfo unset.
/// </summary>
public class BonusLevelMeta
{
    public int ChapterId;
    public int LevelId;
    public int AfterLevelId;
    public LockMeta UnlockInfo;

    public BonusLevelMeta(int levelId, int chapterId, int afterLevelId)
    {
        LevelId = levelId;
        ChapterId = chapterId;
        AfterLevelId = afterLevelId;
    }
}
