/// <summary>
/// The result of the level being played: how it ended, how many moves were made and the fruit
/// spawned so far.
/// </summary>
public class LevelStats
{
	public GameState GameStatus;
	public int CandyMoves;
	public int SpawnedBlackberryCount;
	public int SpawnedWatermelonsCount;
	public int FruitsOnScene;

	public int SpawnedFruitsCount { get { return SpawnedBlackberryCount + SpawnedWatermelonsCount; } }
}
