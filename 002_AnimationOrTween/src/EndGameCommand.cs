/// <summary>
/// Command carrying level stats and a total score; IsWin is true only when the stats report a Win
/// game status.
/// </summary>
public class EndGameCommand : ICommand {
    public LevelStats LevelStats;
    public int TotalScore;

    public EndGameCommand(LevelStats levelStats, int totalScore) {
        LevelStats = levelStats;
        TotalScore = totalScore;
    }

    public bool IsWin {
        get { return LevelStats.GameStatus == GameState.Win; }
    }
}
