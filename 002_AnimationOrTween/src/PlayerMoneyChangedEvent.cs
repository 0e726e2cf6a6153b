/*
 * Records a change in player money: the signed delta goes to the base class as a delta string pair
 * and stays readable as DeltaMoney.
 */
using System.Collections.Generic;

public class PlayerMoneyChangedEvent : BaseSyncEvent
{
    public int DeltaMoney;

    public PlayerMoneyChangedEvent(int deltaMoney)
        : base(new KeyValuePair<string, string>("delta", deltaMoney.ToString()))
    {
        DeltaMoney = deltaMoney;
    }

    public override string EventId
    {
        get
        {
            return "money_changed";
        }
    }
}
