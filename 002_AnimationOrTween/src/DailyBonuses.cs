/*
 * Fixed reward table keyed by day numbers 1 to 5, plus one extra money award held separately.
 */
using System.Collections.Generic;

public class DailyBonuses {
    public static Dictionary<int, AwardMeta> BonusesByDay = new Dictionary<int, AwardMeta> {
        {1, new AwardMeta("booster7", 1)},
        {2, new AwardMeta("booster3", 1)},
        {3, new AwardMeta("booster4", 1)},
        {4, new AwardMeta("bonus2", 2)},
        {5, new AwardMeta("money", 15)},
    };

    public static AwardMeta ExtraBonus = new AwardMeta("money", 1);
}
