/*
 * Command carrying grid indexes of special candies to activate, supplied at construction or
 * accumulated through Append.
 */
using System.Collections.Generic;

public class ActivateSpecialCandiesCommand : ICommand
{
    private readonly List<Index2D> _indexes = new List<Index2D>();

    public ActivateSpecialCandiesCommand()
    {
    }

    public ActivateSpecialCandiesCommand(List<Index2D> indexes)
    {
        // Keeps the caller's list itself, so appends also change that list.
        _indexes = indexes;
    }

    public void Append(Index2D index)
    {
        _indexes.Add(index);
    }

    public void Append(IEnumerable<Index2D> indexes)
    {
        _indexes.AddRange(indexes);
    }

    public List<Index2D> Indexes
    {
        get { return _indexes; }
    }
}
