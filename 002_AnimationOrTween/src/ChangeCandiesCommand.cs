/*
 * Batch command that collects index-to-candy replacements in insertion order, with a score for
 * each candy and a callback for each changed index. Entries come from a constructor or later
 * Append calls, and entries for the same index are all kept, not merged.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class ChangeCandiesCommand : ICommand {
    public Action<Index2D> OnCandyChanged = null;
    public int ScoreForCandy;
    readonly List<KeyValuePair<Index2D, ICandy>> _candiesToChange = new List<KeyValuePair<Index2D, ICandy>>();

    public ChangeCandiesCommand(int scoreForCandy = 0) {
        ScoreForCandy = scoreForCandy;
    }

    /// <summary>
    /// This overload leaves ScoreForCandy at zero, and the given sequence is copied into the
    /// internal list.
    /// </summary>
    public ChangeCandiesCommand(IEnumerable<KeyValuePair<Index2D, ICandy>> candiesToChange) {
        _candiesToChange.AddRange(candiesToChange);
    }

    public void Append(Index2D index, ICandy candy) {
        _candiesToChange.Add(new KeyValuePair<Index2D, ICandy>(index, candy));
    }

    public void Append(IEnumerable<KeyValuePair<Index2D, ICandy>> candiesToChange) {
        _candiesToChange.AddRange(candiesToChange);
    }

    public List<KeyValuePair<Index2D, ICandy>> CandiesToChange {
        get { return _candiesToChange; }
    }
}
