/*
 * Carries two grid indices for a command; they are set once in the constructor and read back
 * unchanged.
 */
using UnityEngine;

public class AggregateCandiesCommand : ICommand
{
	private Index2D _firstIndex;
	private Index2D _secondIndex;

    public AggregateCandiesCommand(Index2D firstIndex, Index2D secondIndex)
    {
        _firstIndex = firstIndex;
        _secondIndex = secondIndex;
    }

    public Index2D FirstIndex
	{
		get { return _firstIndex; }
	}

	public Index2D SecondIndex
	{
		get { return _secondIndex; }
	}
}
