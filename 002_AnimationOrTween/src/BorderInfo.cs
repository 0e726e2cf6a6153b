/// <summary>
/// Pairs a BorderStatus with a BorderQuarter, both set once through the constructor.
/// </summary>
public class BorderInfo
{
    public BorderStatus BorderStatus;
    public BorderQuarter BorderQuarter;

    public BorderInfo(BorderStatus borderStatus, BorderQuarter borderQuarter)
    {
        BorderStatus = borderStatus;
        BorderQuarter = borderQuarter;
    }
}
