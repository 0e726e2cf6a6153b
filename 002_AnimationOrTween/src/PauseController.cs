using UnityEngine;

/// <summary>
/// Alternative way to pause
/// </summary>
public static class PauseController
{
    /// <summary>
    /// Any time scale under 0.01 counts as paused, and setting false always restores 1, discarding
    /// any other scale.
    /// </summary>
    public static bool Paused
    {
        get { return Time.timeScale < 0.01f; }
        set { Time.timeScale = value ? 0 : 1; }
    }
}
