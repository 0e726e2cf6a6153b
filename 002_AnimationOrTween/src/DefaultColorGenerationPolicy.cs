/*
 * Returns fixed color-generation settings named "Hard", with weighted random on; every getter
 * returns a literal, so nothing changes at runtime.
 */
using UnityEngine;

public class DefaultColorGenerationPolicy : IColorGenerationPolicy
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
      return 3;
    }
  }

  public int BaseWeight
  {
    get
    {
      return 3;
    }
  }

  /// <summary>
  /// This is negative, the opposite sign of the Easy policy's +1.
  /// </summary>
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
      return "Hard";
    }
  }
}
