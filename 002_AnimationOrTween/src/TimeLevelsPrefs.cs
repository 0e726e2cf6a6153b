/*
 * Keeps one float per level in PlayerPrefs under the prefix plus the level id, reads it with a
 * default of zero, raises it in 0.01 steps up to 0.2, and can delete it.
 */
using UnityEngine;

public static class TimeLevelsPrefs
{
    public const string BonusTimeFactorKeyPrefix = "BonusTimeFactorKeyPrefix_";

    public static void ClearBonusTimeFactor(int levelId)
    {
        PlayerPrefs.DeleteKey(BonusTimeFactorKeyPrefix + levelId);
        PlayerPrefs.Save();
    }

    public static void IncreaseBonusTimeFactor(int levelId)
    {
        // Capped at 0.2: a value of 0.195 becomes 0.2, and a value already at 0.2 stays there.
        float increasedValue = Mathf.Min(GetBonusTimeFactor(levelId) + 0.01f, 0.2f);
        PlayerPrefs.SetFloat(BonusTimeFactorKeyPrefix + levelId, increasedValue);
        PlayerPrefs.Save();
    }

    public static float GetBonusTimeFactor(int levelId)
    {
        return PlayerPrefs.GetFloat(BonusTimeFactorKeyPrefix + levelId, 0f);
    }
}
