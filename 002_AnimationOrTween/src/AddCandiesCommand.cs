/*
 * Holds candies keyed by grid index for a command. The map is either a new empty one filled
 * through Add or the caller's own map; Add throws on a repeated index.
 */
using System.Collections.Generic;

public class AddCandiesCommand :ICommand 
{
	private readonly Dictionary<Index2D, ICandy> _candies;

    public AddCandiesCommand()
    {
        _candies = new Dictionary<Index2D, ICandy>();
    }

    public AddCandiesCommand(Dictionary<Index2D, ICandy> candies)
    {
        _candies = candies;
    }

    public Dictionary<Index2D, ICandy> Candies
	{
		get { return _candies; }
	}

	public void Add(Index2D index, ICandy candy)
	{
		_candies.Add(index, candy);
	}
}
