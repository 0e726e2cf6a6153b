/// <summary>
/// The result of the level being played: how it ended and how many moves were made.
/// </summary>
public class LevelStats
{
	public GameState GameStatus;
	public int CandyMoves;
}
