/*
 * Runs a two-variant starter offer: the variant, copied from CaseIndex into a static ABIndex,
 * picks the award list and the purchase package id. Visibility and expiry live in PlayerPrefs.
 * IsOfferShow records the first time it answers true, and IsTimeOff measures two days from that
 * record. Once the two days pass, IsTimeOff writes a flag that keeps IsOfferShow false for good,
 * and SetOfferBuyed does the same through its own flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StartOfferABTest : BaseABTest
{
    public static int ABIndex { get; private set; }

    public StartOfferABTest()
    {
        ABIndex = CaseIndex;
    }

    private const string StartOfferBuyedKey = "StartOfferBuyedKey";
    private const string StartOfferTimerOffKey = "StartOfferTimerOffKey";
    private const string StartOfferFirstOpenTimeKey = "StartOfferFirstOpenTimeKey";
    private const string OfferPackageNameA = "com.almero.candy.offer_1a";
    private const string OfferPackageNameB = "com.almero.candy.offer_1b";
    public static readonly TimeSpan OfferTime = new TimeSpan(2, 0, 0, 0);

    private static List<AwardMeta> OfferAwardsA = new List<AwardMeta>()
    {
        new AwardMeta("booster3", 3),
        new AwardMeta("bonus1", 3),
        new AwardMeta("booster4", 3)
    };

    private static List<AwardMeta> OfferAwardsB
     = new List<AwardMeta>()
    {
        new AwardMeta("booster3", 3),
        new AwardMeta("bonus1", 3),
        new AwardMeta("booster4", 3),
        new AwardMeta("money", 30)
    };

    public List<AwardMeta> GetOfferAwards()
    {
        // Any index other than 0 or 1 returns null; GetOfferPackage behaves the same way.
        switch (ABIndex)
        {
            case 0:
                return OfferAwardsA;

            case 1:
                return OfferAwardsB;
        }

        return null;
    }

    public string GetOfferPackage()
    {
        switch (ABIndex)
        {
            case 0:
                return OfferPackageNameA;

            case 1:
                return OfferPackageNameB;
        }

        return null;
    }

    public override int VariantsCount
    {
        get { return 2; }
    }

    public override string Name
    {
        get { return "StartOfferABTest"; }
    }

    public bool IsOfferShow
    {
        get
        {
            // All four must hold: Russian language, last played level above 18, no expiry flag and
            // no purchase flag.
            var res = Translator.IsRussian &&
                      GameplaySettings.LastPlayedLevel > 18 &&
                      !PlayerPrefs.HasKey(StartOfferTimerOffKey) &&
                      !PlayerPrefs.HasKey(StartOfferBuyedKey);

            // The start time is written only on the first true answer, so later calls keep the
            // original two-day window.
            if (res && !PlayerPrefs.HasKey(StartOfferFirstOpenTimeKey))
            {
                PlayerPrefs.SetString(StartOfferFirstOpenTimeKey, DateTime.Now.ToString());
                PlayerPrefs.Save();
            }

            return res;
        }
    }

    public bool IsTimeOff
    {
        get
        {
            // Example: a first opening 49 hours ago gives 49 h > 48 h, so the expiry flag is
            // written and stays set.
            var res = (DateTime.Now - FirstOpenTime).TotalMilliseconds > OfferTime.TotalMilliseconds;
            if (res)
            {
                PlayerPrefs.SetInt(StartOfferTimerOffKey, 1);
                PlayerPrefs.Save();
            }
            return res;
        }
    }

    public DateTime FirstOpenTime
    {
        get
        {
            // The time is stored as text and parsed in the current culture. With no stored time
            // this returns now, so the elapsed time is about zero and the offer is not yet
            // expired.
            return Convert.ToDateTime(PlayerPrefs.GetString(StartOfferFirstOpenTimeKey, DateTime.Now.ToString()));
        }
    }

    public void SetOfferBuyed()
    {
        PlayerPrefs.SetInt(StartOfferBuyedKey, 1);
        PlayerPrefs.Save();
        Statistic.StartOfferPurchashed();
    }
}
