/// <summary>
/// A colored special candy whose Disposition is set once in the constructor, plus an IsBonus flag
/// that starts false and stays settable.
/// </summary>
public class TwistCandy : BaseColoredSpecialCandy
{
    private Disposition _disposition;

    public TwistCandy(CandyColors color, Disposition disposition) : base(color)
    {
        _disposition = disposition;
    }

    public bool IsBonus { get; set; }
    public Disposition Disposition => _disposition;
}
