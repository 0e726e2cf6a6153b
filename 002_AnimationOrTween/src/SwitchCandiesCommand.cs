/// <summary>
/// Command with read-only properties for two grid indexes whose candies are swapped and whether the
/// swap came from a user swipe.
/// </summary>
public class SwitchCandiesCommand : ICommand {
	Index2D _firstIndex;
	Index2D _secondIndex;
	bool _isUserActionSwipe;

	public SwitchCandiesCommand(Index2D firstIndex, Index2D secondIndex, bool isUserActionSwipe) {
		_firstIndex = firstIndex;
		_secondIndex = secondIndex;
		_isUserActionSwipe = isUserActionSwipe;
	}

	public bool IsUserActionSwipe {
		get { return _isUserActionSwipe; }
	}

	public Index2D FirstIndex {
		get { return _firstIndex;}
	}

	public Index2D SecondIndex {
		get { return _secondIndex;}
	}
}
