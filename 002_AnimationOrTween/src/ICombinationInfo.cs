/*
 * Read-only description of a match: combination type, color and the matched indexes.
 */
using System.Collections.Generic;

public interface ICombinationInfo
{
    CandyCombinations    CombinationType { get; }
    CandyColors    Color { get; }
    List<Index2D>  MatchIndexes { get; }

}
