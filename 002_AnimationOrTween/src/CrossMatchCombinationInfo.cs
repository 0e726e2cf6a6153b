using System.Collections.Generic;

/// <summary>
/// A horizontal and a vertical line of one colour that share CrossIndex (L and T shapes).
/// </summary>
public class CrossMatchCombinationInfo : ICombinationInfo {
    public CrossMatchCombinationInfo(CandyCombinations combinationType, CandyColors color, List<Index2D> matchIndexes,
                                     Index2D crossIndex) {
        CombinationType = combinationType;
        Color = color;
        MatchIndexes = matchIndexes;
        CrossIndex = crossIndex;
    }

    public CandyCombinations CombinationType { get; private set; }
    public CandyColors Color { get; private set; }
    public List<Index2D> MatchIndexes { get; private set; }
    public Index2D CrossIndex { get; private set; }
}
