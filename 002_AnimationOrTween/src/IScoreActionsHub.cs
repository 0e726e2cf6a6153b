/// <summary>
/// Contract that turns gameplay events into points: each event method returns an int, alongside a
/// running Score and a multiplier reset.
/// </summary>
public interface IScoreActionsHub
{
	int Score {get;}
	
	int OnCandiesMatched(ICombinationInfo match);
	int OnCandyRemovedFromSpecial();
	int OnFruitCollected();
	int OnBowRemoved();
	int OnCellRemoved(ICell cell);
	int OnBonusTwistCreated();
	
	int FinishTwistFreeCellsBonus(int cellsCount, int totalWinTwists);
	
	void ResetScoreMultiplier();
}
