/// <summary>
/// Adds a CandyColors value to the BaseCandyView base.
/// </summary>
public abstract class BaseColoredCandyView : BaseCandyView
{
    public CandyColors Color;
}
