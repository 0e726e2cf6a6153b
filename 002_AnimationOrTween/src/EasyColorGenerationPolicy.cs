/*
 * Returns fixed color-generation settings named "Easy", with weighted random on; every getter
 * returns a literal.
 */
using UnityEngine;

public class EasyColorGenerationPolicy: IColorGenerationPolicy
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

  public int BaseWeight
  {
    get
    {
      return 2;
    }
  }

  /// <summary>
  /// This is positive, whereas the Hard and VeryHard policies both return -1 here.
  /// </summary>
  public int WeightPerIntersection
  {
    get
    {
      return 1;
    }
  }

  public string Name
  {
    get
    {
      return "Easy";
    }
  }
}
