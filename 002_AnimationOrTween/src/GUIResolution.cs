using UnityEngine;

/// <summary>
/// The screen's shape class, from the tallest (index 0) to the widest (index 4); it picks the
/// per-resolution values of ConstantsForResolution and the board camera's zoom.
/// </summary>
public static class GUIResolution
{
    /// <summary>
    /// Height over width of each class: 2:1, 16:9, 5:3, 3:2, 4:3.
    /// </summary>
    static readonly float[] Aspects = { 2f, 16f / 9f, 5f / 3f, 1.5f, 4f / 3f };

    public static int ResolutionIndex
    {
        get
        {
            float aspect = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
            int index = 0;
            for (int i = 1; i < Aspects.Length; i++)
            {
                if (Mathf.Abs(Aspects[i] - aspect) < Mathf.Abs(Aspects[index] - aspect))
                {
                    index = i;
                }
            }
            return index;
        }
    }
}
