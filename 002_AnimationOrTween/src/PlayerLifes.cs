using System;
using UnityEngine;

/// <summary>
/// The player's lives, kept in the database. Below the maximum, one life comes back every
/// RestorePeriod seconds of real time, counted from when the lives first fell short.
/// </summary>
public static class PlayerLifes
{
    public const int LifesMax = 5;
    public const int RestorePeriod = 30 * 60;
    public const string RestoreStartKey = "LifesRestoreStartKey";

    public static int Lifes
    {
        get { return Restore().Lifes; }
        set
        {
            var info = Restore();
            if (info.Lifes >= LifesMax && value < LifesMax)
            {
                RestoreStart = DateTime.Now;
            }
            info.Lifes = value;
            GameDbController.Instance.UpdatePlayerInfo(info);
        }
    }

    /// <summary>
    /// Seconds until the lives are full; 0 when they are.
    /// </summary>
    public static int TimeToFullLifesRestore
    {
        get
        {
            var lifes = Lifes;
            if (lifes >= LifesMax)
            {
                return 0;
            }
            return (LifesMax - lifes) * RestorePeriod - (int)(DateTime.Now - RestoreStart).TotalSeconds;
        }
    }

    /// <summary>
    /// With no time stored the restoring began long ago, so a new player's lives are full.
    /// </summary>
    static DateTime RestoreStart
    {
        get { return new DateTime(long.Parse(PlayerPrefs.GetString(RestoreStartKey, "0"))); }
        set { PlayerPrefs.SetString(RestoreStartKey, value.Ticks.ToString()); }
    }

    static PlayerInfo Restore()
    {
        var info = GameDbController.Instance.GetPlayerInfo();
        if (info.Lifes >= LifesMax)
        {
            return info;
        }

        var start = RestoreStart;
        var restored = (int)Math.Min(LifesMax - info.Lifes, (DateTime.Now - start).TotalSeconds / RestorePeriod);
        if (restored > 0)
        {
            info.Lifes += restored;
            RestoreStart = start.AddSeconds(restored * RestorePeriod);
            GameDbController.Instance.UpdatePlayerInfo(info);
        }
        return info;
    }
}
