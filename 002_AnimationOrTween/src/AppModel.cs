/*
 * Holds the game's shared runtime state: a flag set of activated bonuses, a static AppModel with
 * the current LevelModel, a level number and a start-offer test object, and the per-level model
 * that the rest of the code reads.
 */
using UnityEngine;

public struct ActivatedBonuses
{
    public bool Jocker;
    public bool Cross;
    public bool Twist;
    public bool BonusResource;

    public ActivatedBonuses(bool jocker, bool cross, bool twist, bool bonusResource)
    {
        this.Jocker = jocker;
        this.Cross = cross;
        this.Twist = twist;
        this.BonusResource = bonusResource;
    }   
}

public static class AppModel
{
    public static LevelModel LevelModel;
    public static int Level = 509;
    public static StartOfferABTest StartOffer = new StartOfferABTest();
}

public class LevelModel
{
    public LevelMetadata Metadata;
    public ActivatedBonuses Bonuses;
    public bool GameIsEnding = false;
    public float ControllerTimeLeft;
    public float ViewTimeLeft;
    public float StartLevelTime;
    public int PopcornsOnFieldCount = 0;
    public int TimeBonusesCountAtScene = 0;
    
    public LevelModel(LevelMetadata metadata)
    {
        this.Metadata = metadata;
    }


    /// <summary>
    /// Write-only. One assignment sets both the view and controller timers, so they start from the
    /// same value and may then be changed separately.
    /// </summary>
    public float TimeLeft
    {
        set
        {
            this.ViewTimeLeft = value;
            this.ControllerTimeLeft = value;
        }
    }
}
