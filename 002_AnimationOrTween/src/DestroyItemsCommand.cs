/*
 * Describes what one destruction step takes off the field: candy indexes, cells paired with their
 * indexes, and optionally the source that caused it. The constructors fill either list or both,
 * the Append methods add more later, and the properties return the live lists rather than copies,
 * so any change a caller makes shows up in the command.
 */
using System.Collections.Generic;

using UnityEngine;

public class DestroyItemsCommand : ICommand {
    /// <summary>
    /// Records what caused a removal, the index it came from and the score for each removed candy,
    /// while the AdditionalData fields carry extras that depend on the source, such as the radius a
    /// cross passes.
    /// </summary>
    public class RemoveSource {
        public RemoveSources SourceType;
        public Index2D SourceIndex;
        public int ScoreForRemovedCandy;
        public object AdditionalData;
        public object AdditionalData2;

        public RemoveSource(RemoveSources sourceType, Index2D sourceIndex, int scoreForRemovedCandy = 0,
                            object additionalData = null, object additionalData2 = null) {
            SourceType = sourceType;
            SourceIndex = sourceIndex;
			ScoreForRemovedCandy = scoreForRemovedCandy;
            AdditionalData = additionalData;
			AdditionalData2 = additionalData2;
        }
    }

    public enum RemoveSources {
        Twist,
        DoubleTwist,
        Cross,
        JockerSerias,
        JockerAll,
        JockerChange,
        CrossTwist,
        Basket,
    }

    /// <summary>
    /// No constructor sets Timeout, so it stays 0 unless assigned.
    /// </summary>
    public float Timeout;

    private readonly RemoveSource _removeSource;

    private readonly List<Index2D> _candyIndexes = new List<Index2D>();
    private readonly List<KeyValuePair<Index2D, ICell>> _cellsToRemove = new List<KeyValuePair<Index2D, ICell>>();

    /// <summary>
    /// Source stays null when no source is given, so code reading Source must handle null.
    /// </summary>
    public DestroyItemsCommand(RemoveSource removeSource = null) {
        _removeSource = removeSource;
    }

    public DestroyItemsCommand(IEnumerable<Index2D> candyIndexes, RemoveSource removeSource = null) {
        _candyIndexes.AddRange(candyIndexes);
        _removeSource = removeSource;
    }

    public DestroyItemsCommand(IEnumerable<KeyValuePair<Index2D, ICell>> cellsToRemove,
                               RemoveSource removeSource = null) {
        _cellsToRemove.AddRange(cellsToRemove);
        _removeSource = removeSource;
    }

    public DestroyItemsCommand(IEnumerable<Index2D> candyIndexes, IEnumerable<KeyValuePair<Index2D, ICell>> cellsToRemove,
                               RemoveSource removeSource = null) {
        _candyIndexes.AddRange(candyIndexes);
        _removeSource = removeSource;
        _cellsToRemove.AddRange(cellsToRemove);
    }

    public RemoveSource Source {
        get { return _removeSource; }
    }

    public void AppendCandies(Index2D index) {
        _candyIndexes.Add(index);
    }

    public void AppendCandies(IEnumerable<Index2D> indexes) {
        _candyIndexes.AddRange(indexes);
    }

    public void AppendCells(Index2D index, ICell cell) {
        _cellsToRemove.Add(new KeyValuePair<Index2D, ICell>(index, cell));
    }

    public void AppendCells(IEnumerable<KeyValuePair<Index2D, ICell>> cellsToRemove) {
        _cellsToRemove.AddRange(cellsToRemove);
    }

    public List<KeyValuePair<Index2D, ICell>> CellsToRemove {
        get { return _cellsToRemove; }
    }

    public List<Index2D> CandyIndexes {
        get { return _candyIndexes; }
    }
}
