/// <summary>
/// A blocked cell that stores a candy color from its constructor in a public, reassignable field.
/// </summary>
public class CrystalCell : BaseBlockedCell
{
    public CandyColors Color;

    public CrystalCell(CandyColors color)
    {
        Color = color;
    }
}
