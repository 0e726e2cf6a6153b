/*
 * Command that maps grid indexes to candies for a mix, with a flag that marks mixes driven by a
 * booster.
 */
using System.Collections.Generic;

public class MixingCandiesCommand : ICommand {
    private readonly Dictionary<Index2D, ICandy> _candies;

    public MixingCandiesCommand() {
        _candies = new Dictionary<Index2D, ICandy>();
    }

    public Dictionary<Index2D, ICandy> Candies {
        get { return _candies; }
    }

    public void Add(Index2D index, ICandy candy) {
        // Dictionary.Add throws ArgumentException if the index is already present, so each index
        // appears at most once.
        _candies.Add(index, candy);
    }

    public bool IsBoosterMixing {
        get;
        set;
    }
}
