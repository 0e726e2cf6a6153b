/*
 * Returns fixed settings named "Neutral" with weighted random switched off, keeping one last color
 * and base weight 1.
 */
using UnityEngine;

public class NeytralColorGenerationPolicy : IColorGenerationPolicy
{
  public bool WeightedRandomEnabled
  {
    get
    {
      return false;
    }
  }

  public int SaveLastColorsCount
  {
    get
    {
      return 1;
    }
  }

  public int BaseWeight
  {
    get
    {
      return 1;
    }
  }

  /// <summary>
  /// Zero lies between the Easy policy's 1 and the Hard policy's -1.
  /// </summary>
  public int WeightPerIntersection
  {
    get
    {
      return 0;
    }
  }

  public string Name
  {
    get
    {
      return "Neutral";
    }
  }
}
