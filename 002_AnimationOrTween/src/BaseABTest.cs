/*
 * Picks a variant for each named A/B test once, persisting it in PlayerPrefs under the prefix plus
 * Name, so later CaseIndex reads return it.
 */
using UnityEngine;

public abstract class BaseABTest
{
    public const string TestKeyPrefix = "ABTest_";
    public abstract int VariantsCount
    {
        get;
    }

    public abstract string Name
    {
        get;
    }

    protected BaseABTest()
    {
        if (!IsDistribute)
        {
            Distribute();
        }
    }

    protected bool IsDistribute
    {
        get { return PlayerPrefs.HasKey(TestKeyPrefix + Name); }
    }

    protected void Distribute()
    {
        // Integer Range excludes the upper bound, so two variants yield 0 or 1.
        int caseIndex = Random.Range(0, VariantsCount);
        PlayerPrefs.SetInt(TestKeyPrefix + Name, caseIndex);
        PlayerPrefs.Save();
    }

    public int CaseIndex
    {
        get { return PlayerPrefs.GetInt(TestKeyPrefix + Name); }
    }
}
