/// <summary>
/// A candy waiting to be placed at Index once that cell is free, such as a special candy made by
/// a match.
/// </summary>
public class SpawnSpecialCandyInfo {
    public Index2D Index;
    public ICandy Candy;

    public SpawnSpecialCandyInfo(Index2D index, ICandy candy) {
        Index = index;
        Candy = candy;
    }
}
