/// <summary>
/// Chooses a colour policy for a level. A non-null MasterPolicy overrides everything. Otherwise
/// level 10 is easy and levels up to 27 are neutral. For later levels, the stored loss count
/// decides, with 0 if there is no record: under 5 losses on a level without a time limit gives the
/// default policy, under 12 gives neutral, and 12 or more gives easy. For example, level 40 with 7
/// losses gets neutral. AppModel.LevelModel must be set.
/// </summary>
public static class ColorGenerationPolicyFactory
{
    public const int LooseToNeytral = 5;
    public const int LooseToEasy = 12;
    public static IColorGenerationPolicy MasterPolicy = null;

    public static IColorGenerationPolicy GetPolicy(int levelId)
    {
        if (MasterPolicy != null)
            return MasterPolicy;
        else
            return GetPolicyForLevel(levelId);
    }

    private static IColorGenerationPolicy GetPolicyForLevel(int levelId)
    {

        if (levelId == 10)
            return new EasyColorGenerationPolicy();
        if (levelId <= 27)
            return new NeytralColorGenerationPolicy();
        else
        {
            var levelInfo = GameDbController.Instance.GetLevelInfo(levelId);
            var looseCount = levelInfo == null ? 0 : levelInfo.LooseCount;
            if (looseCount < LooseToNeytral && !AppModel.LevelModel.Metadata.IsTimeLimitedLevel)
                return new DefaultColorGenerationPolicy();
            else
                if (looseCount < LooseToEasy)
                    return new NeytralColorGenerationPolicy();
                else
                    return new EasyColorGenerationPolicy();
        }
    }
}
