/// <summary>
/// A colored candy that may carry bonus time; each one built with the flag raises the level's
/// TimeBonusesCountAtScene by one, and nothing here lowers it.
/// </summary>
public class OrdynaryCandy : BaseColoredCandy
{
    private readonly bool _withBonusTime;

    public OrdynaryCandy(CandyColors color, bool withBonusTime = false) : base(color)
    {
        _withBonusTime = withBonusTime;
        if (withBonusTime)
        {
            AppModel.LevelModel.TimeBonusesCountAtScene++;
        }
    }

    public bool WithBonusTime => _withBonusTime;
}
