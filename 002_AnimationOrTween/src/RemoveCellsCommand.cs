/*
 * Batch command listing index-to-cell pairs to remove, in insertion order. Pairs come from the
 * constructor or later Append calls, and duplicates are kept.
 */
using System.Collections.Generic;

public class RemoveCellsCommand : ICommand {
	readonly List<KeyValuePair<Index2D, ICell>> _cellsToRemove = new List<KeyValuePair<Index2D, ICell>>();

	public RemoveCellsCommand() {}
	/// <summary>
	/// The given sequence is copied into the internal list, so later changes to the caller's
	/// collection do not show up here.
	/// </summary>
	public RemoveCellsCommand(IEnumerable<KeyValuePair<Index2D, ICell>> cellsToRemove) {
		_cellsToRemove.AddRange(cellsToRemove);
	}
		
	public void Append(Index2D index, ICell cell) {
		_cellsToRemove.Add(new KeyValuePair<Index2D, ICell>(index, cell));
	}
	
	public void Append(IEnumerable<KeyValuePair<Index2D, ICell>> cellsToRemove) {
		_cellsToRemove.AddRange(cellsToRemove);
	}

	public List<KeyValuePair<Index2D, ICell>> CellsToRemove {
		get {return _cellsToRemove;}
	}
}
