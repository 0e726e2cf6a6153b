/*
 * Records a change in the count of one booster type. The base class gets the pairs booster, set to
 * the enum member name such as bonus_time, and delta, set to the signed amount as text, while the
 * same values stay readable as typed fields.
 */
using System.Collections.Generic;

public class BoostersCountChangedEvent : BaseSyncEvent
{
    public enum Boosters
    {
        bonus_twist,
        bonus_bear,
        bonus_jocker,
        bonus_time,
        bonus_moves,
        mixer,
        manipulator,
        randomizer,
        moves,
        time
    }

    public Boosters BoosterType;

    public int DeltaEmount;

    public BoostersCountChangedEvent(Boosters booster, int deltaEmount)
        : base(new KeyValuePair<string, string>("booster", booster.ToString()), new KeyValuePair<string, string>("delta", deltaEmount.ToString()))
    {
        BoosterType = booster;
        DeltaEmount = deltaEmount;
    }

    public override string EventId
    {
        get
        {
            return "boosters_count_changed";
        }
    }
}
