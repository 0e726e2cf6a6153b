/*
 * Turns a detected match into the special candy it earns and picks the field index where that
 * candy appears. Match4 gives a twist candy, Match5 a jocker candy and a cross match a cross candy
 * in the match color, and any other type yields null. For four in a row the position is one of the
 * most recently changed cells, chosen at random among ties.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public static class CandyFactory {
    public static ICandy CreateCandyFromMatch(ICombinationInfo match) {
        switch (match.CombinationType) {
            case CandyCombinations.Match4:
                return CreateTwistCandy(match);

            case CandyCombinations.Match5:
                return new JockerCandy();

            case CandyCombinations.MatchCross:
                return new CrossCandy(match.Color);
        }
        return null;
    }

    public static Index2D GetCenterPositionFromMatch(ICandyField field, ICombinationInfo match) {
        switch (match.CombinationType) {
            case CandyCombinations.Match3:
                // Takes the middle element of the match list, e.g. element 1 of three.
                return match.MatchIndexes[match.MatchIndexes.Count / 2];

            case CandyCombinations.Match4: {
                    return FindIndexWithLatestChanges(field, match.MatchIndexes);
                }
            case CandyCombinations.Match5:
                    // A five-candy match shaped as a cross is placed at its crossing point instead
                    // of the middle.
                    if(match is CrossMatchCombinationInfo)
                        return (match as CrossMatchCombinationInfo).CrossIndex;
                    else
                        return match.MatchIndexes[match.MatchIndexes.Count / 2];

            case CandyCombinations.MatchCross:
                return (match as CrossMatchCombinationInfo).CrossIndex;
        }
        return default(Index2D);
    }

    /// <summary>
    /// Keeps the indexes whose cell ChangeStateIndex is highest and clears the list whenever a
    /// higher value appears, e.g. values 3, 5, 5, 2 leave the two cells with 5.
    /// </summary>
    private static Index2D FindIndexWithLatestChanges(ICandyField field, List<Index2D> indexes) {
        int latestStateNumber = 0;
        var latestStateIndexes = new List<Index2D>();
        indexes.ForEach(index => {
            var changeNumber = field.Cells.GetItem(index).ChangeStateIndex;
            if (changeNumber > latestStateNumber) {
                latestStateIndexes.Clear();
                latestStateNumber = changeNumber;
            }

            if (changeNumber == latestStateNumber)
                latestStateIndexes.Add(index);
        });

        return latestStateIndexes[Random.Range(0, latestStateIndexes.Count)];
    }

    private static ICandy CreateTwistCandy(ICombinationInfo match) {
        var linearCombInfo = match as LinearMatchCombinationInfo;
        // The twist runs across the match, so a horizontal line gives a vertical twist and any
        // other disposition gives a horizontal one.
        Disposition disposition = linearCombInfo.CombinationDisposition == Disposition.Horisontal
                                      ? Disposition.Vertical
                                      : Disposition.Horisontal;
        var candy = new TwistCandy(match.Color, disposition);
        return candy;
    }
}
