/*
 * Data for one tutorial step; Clone copies the candy list into a new List, so changes to the
 * copy's Candies leave the source untouched.
 */
using System.Collections.Generic;
using UnityEngine;

public struct TutorStep
{
    public string TextKey;
    public Vector2 Position;
    public int RandomSeed;
    public List<Index2D> Candies;

    public TutorStep Clone()
    {
        var temp = new TutorStep
        {
            TextKey = TextKey,
            Position = Position,
            Candies = new List<Index2D>(),
            RandomSeed = RandomSeed
        };
        temp.Candies.AddRange(Candies);
        return temp;
    }
}
