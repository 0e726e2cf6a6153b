/*
 * Holds one found line match: its combination kind, colour, cell indexes and direction. It is
 * read-only from outside, but the list passed in is stored as given, so later changes by the
 * caller show through.
 */
using System.Collections.Generic;

/// <summary>
/// A straight line of candies of one colour.
/// </summary>
public class LinearMatchCombinationInfo : ICombinationInfo {
    public LinearMatchCombinationInfo(CandyCombinations combinationType, CandyColors color, List<Index2D> matchIndexes,
                                      Disposition disposition) {
        CombinationType = combinationType;
        Color = color;
        MatchIndexes = matchIndexes;
        CombinationDisposition = disposition;
    }

    public CandyCombinations CombinationType { get; private set; }
    public CandyColors Color { get; private set; }
    public List<Index2D> MatchIndexes { get; private set; }
    public Disposition CombinationDisposition { get; private set; }
}
