/*
 * Holds cells keyed by grid index for a command. The map is either a new empty one or the caller's
 * own map; Add throws on a repeated index.
 */
using System.Collections.Generic;

public class AddCellsCommand : ICommand
{
	private readonly Dictionary<Index2D, ICell> _cells;

    public AddCellsCommand()
    {
        _cells = new Dictionary<Index2D, ICell>();
    }

    public AddCellsCommand(Dictionary<Index2D, ICell> cells)
    {
        _cells = cells;
    }

    public Dictionary<Index2D, ICell> Cells
	{
		get { return _cells; }
	}

	public void Add(Index2D index, ICell cells)
	{
		Cells.Add(index, cells);
	}
}
