using System;

/// <summary>
/// Event requested from booster handlers, that user want to apply booster
/// </summary>
public class ApplyBoosterEvent : IEvent
{
    public Boosters Booster;
    /// <summary>
    /// Receives whether the booster was applied.
    /// </summary>
    public Action<bool> Callback;
    /// <summary>
    /// Null when the booster needs no target cell; only set for cell-targeted boosters.
    /// </summary>
    public Index2D? TargetIndex;
    /// <summary>
    /// Marks a booster granted by watching an ad.
    /// </summary>
    public bool IsFreeFromAd = false;
    
    public ApplyBoosterEvent(Boosters booster, Action<bool> callback, Index2D? targetIndex = null, bool isFreeFromAd = false)
    {
        Booster = booster;
        Callback = callback;
        TargetIndex = targetIndex;
        IsFreeFromAd = isFreeFromAd;
    }
}
