/// <summary>
/// Award data carrying three star counts.
/// </summary>
public class LevelAwardMeta : AwardMeta
{
    public int Star1Count;
    public int Star2Count;
    public int Star3Count;

    /// <summary>
    /// Star1Count is also passed to the base constructor's second parameter, with false as its
    /// third.
    /// </summary>
    public LevelAwardMeta(string id, int star1Count, int star2Count, int star3Count) : base(id, star1Count, false)
    {
        Star1Count = star1Count;
        Star2Count = star2Count;
        Star3Count = star3Count;
    }
}
