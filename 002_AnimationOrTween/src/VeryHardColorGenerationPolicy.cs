/*
 * Returns fixed settings named "VeryHard" that share Hard's -1 per intersection but keep two last
 * colors.
 */
using UnityEngine;

public class VeryHardColorGenerationPolicy : IColorGenerationPolicy
{
  public bool WeightedRandomEnabled
  {
    get
    {
      return true;
    }
  }

  public int SaveLastColorsCount
  {
    get
    {
      return 2;
    }
  }

  /// <summary>
  /// This is the lowest base weight among the weighted policies here, where Easy uses 2 and Hard
  /// uses 3.
  /// </summary>
  public int BaseWeight
  {
    get
    {
      return 1;
    }
  }

  public int WeightPerIntersection
  {
    get
    {
      return -1;
    }
  }

  public string Name
  {
    get
    {
      return "VeryHard";
    }
  }
}
