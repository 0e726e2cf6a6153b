/// <summary>
/// The level's outcome as ProcessGameState reports it: still playing, won or lost.
/// </summary>
public enum GameState
{
	Playing,
	Win,
	Lose
}
