/*
 * Picks candy colours for the current level from the integer colour list in
 * AppModel.LevelModel.Metadata, so a LevelModel must be set before any call.
 * GetRandomColorWithPolicy is the entry point that follows the active policy. It either draws
 * uniformly or uses a weighted draw. The weighted draw adjusts each colour's weight by how often
 * its index appears in a small ring buffer of recent picks. SetupRandomGenerationPolicy swaps the
 * policy and resizes that buffer, so the buffer's length and the shared write position stay tied
 * to the policy in use.
 */
using System.Linq;
using UnityEngine;

public static class CandyColorHelper
{
    public const int MaxColorsCount = 6;

    private static IColorGenerationPolicy _activePolicy = new DefaultColorGenerationPolicy();
    /// <summary>
    /// Ring buffer of the most recently picked positions in the level's colour array, not colour
    /// values. Its length comes from the policy's SaveLastColorsCount.
    /// </summary>
    private static int[] _lastColorIndexes = new int[3];
    /// <summary>
    /// Next write slot in _lastColorIndexes, shared by every weighted pick.
    /// </summary>
    private static int _currentLastColorShift = 0;

    public static IColorGenerationPolicy ActivePolicy
    {
        get { return _activePolicy; }
    }

    public static CandyColors GetRandomColor()
    {
        return (CandyColors)AppModel.LevelModel.Metadata.Colours[Random.Range(0, AppModel.LevelModel.Metadata.Colours.Length)];
    }

    public static CandyColors GetWeightedRandomColor(CandyColors? decreseWeight = null)
    {
        var gotIndex = 0;
        // Holds running totals, not single weights. For example, per-colour weights 2, 3 and 1
        // become 2, 5 and 6.
        var weights = new int[AppModel.LevelModel.Metadata.Colours.Length];
        var summaricWeight = 0;

        for (int i = 0; i < AppModel.LevelModel.Metadata.Colours.Length; i++)
        {
            var currentWeight = _activePolicy.BaseWeight;
            foreach (var lastColorIndex in _lastColorIndexes)
            {
                if (lastColorIndex == i)
                    currentWeight += _activePolicy.WeightPerIntersection;
            }
            if (decreseWeight.HasValue && (int) decreseWeight.Value == AppModel.LevelModel.Metadata.Colours[i])
                currentWeight = Mathf.Max(0, currentWeight + _activePolicy.WeightPerIntersection);
            weights[i] = summaricWeight + currentWeight;
            summaricWeight += currentWeight;
        }

        // Unity's integer Random.Range excludes its maximum, so the draw falls in 1..total. With
        // totals 2, 5 and 6, a draw of 4 stops at the first total that is at least 4, which is
        // index 1. If no total reaches the draw, index 0 is kept.
        var randomValue = 1 + Random.Range(0, summaricWeight);
        for (int i = 0; i < weights.Length; i++)
        {
            if (weights[i] >= randomValue)
            {
                gotIndex = i;
                break;
            }
        }
        // The wrap is checked before the write, so the slot stays in range even after
        // SetupRandomGenerationPolicy has installed a shorter buffer.
        if (_currentLastColorShift >= _lastColorIndexes.Length)
            _currentLastColorShift = 0;
        _lastColorIndexes[_currentLastColorShift] = gotIndex;
        _currentLastColorShift++;
        return (CandyColors)AppModel.LevelModel.Metadata.Colours[gotIndex];
    }

    /// <summary>
    /// At least one level colour must lie outside ignoredColors, so that the uniform pick has a
    /// candidate.
    /// </summary>
    public static CandyColors GetRandomColor(int[] ignoredColors)
    {
        var allowedColors = new System.Collections.Generic.List<int>();
        foreach(var col in AppModel.LevelModel.Metadata.Colours)
        {
            if (!ignoredColors.Contains(col))
                allowedColors.Add(col);
        }
        return (CandyColors)allowedColors[Random.Range(0, allowedColors.Count)];
    }

    public static void SetupRandomGenerationPolicy(IColorGenerationPolicy policy)
    {
        Debug.Log("Set random generation policy to " + policy.Name);
        _activePolicy = policy;
        // A fresh buffer starts empty, but _currentLastColorShift is not reset; the wrap check in
        // GetWeightedRandomColor keeps it in range.
        _lastColorIndexes = new int[policy.SaveLastColorsCount];
    }

    /// <summary>
    /// Применяет текущую активную политику генерации цветов
    /// </summary>
    public static CandyColors GetRandomColorWithPolicy(CandyColors? decreseWeight = null)
    {
        return _activePolicy.WeightedRandomEnabled ? GetWeightedRandomColor(decreseWeight) : GetRandomColor();
    }
}
