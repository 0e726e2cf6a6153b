using UnityEngine;

/// <summary>
/// Per-resolution layout values, indexed by GUIResolution.ResolutionIndex: where the sliding
/// popups and the level screen start (below the screen's bottom edge) and the tutorial mask's size.
/// </summary>
public static class ConstantsForResolution
{
    public static readonly Vector3[] MixingStartPosition =
    {
        new Vector3(0, -1400, 0), new Vector3(0, -1200, 0), new Vector3(0, -1100, 0), new Vector3(0, -1000, 0), new Vector3(0, -900, 0)
    };

    public static readonly Vector3[] OptionsStartPosition =
    {
        new Vector3(0, -1300, 0), new Vector3(0, -1100, 0), new Vector3(0, -1000, 0), new Vector3(0, -900, 0), new Vector3(0, -800, 0)
    };

    public static readonly Vector3[] GameStartPosition =
    {
        new Vector3(0, -1500, 0), new Vector3(0, -1300, 0), new Vector3(0, -1200, 0), new Vector3(0, -1100, 0), new Vector3(0, -1000, 0)
    };

    public static readonly Vector2[] TutorMaskSize =
    {
        new Vector2(1f, 1f), new Vector2(1f, 1f), new Vector2(0.9f, 0.9f), new Vector2(0.85f, 0.85f), new Vector2(0.8f, 0.8f)
    };
}
