/// <summary>
/// Gives access to level stats, a score actions hub and a game state controller.
/// </summary>
public interface ILevelProvider
{
	LevelStats LevelStats { get; }
	
	IScoreActionsHub ActionsHub { get; }

	IGameStateController GameStateController { get; }
}
