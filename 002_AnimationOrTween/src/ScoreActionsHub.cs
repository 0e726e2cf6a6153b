/// <summary>
/// The level's score. Lines score more the longer the cascade of one move goes on; a new move
/// resets the multiplier.
/// </summary>
public class ScoreActionsHub : IScoreActionsHub {
    public const int Match3Score = 60;
    public const int Match4Score = 120;
    public const int Match5Score = 200;
    public const int MatchCrossScore = 200;
    public const int CandyFromSpecialScore = 100;
    public const int FruitScore = 10000;
    public const int BowScore = 1000;
    public const int JellyScore = 1000;
    public const int StarJellyScore = 2000;
    public const int BlockScore = 500;
    public const int BonusTwistScore = 3000;

    private int _score;
    private int _multiplier = 1;

    public int Score {
        get { return _score; }
    }

    public int OnCandiesMatched(ICombinationInfo match) {
        var baseScore = match.CombinationType == CandyCombinations.Match3 ? Match3Score
            : match.CombinationType == CandyCombinations.Match4 ? Match4Score
            : match.CombinationType == CandyCombinations.Match5 ? Match5Score : MatchCrossScore;
        return Add(baseScore * _multiplier++);
    }

    public int OnCandyRemovedFromSpecial() {
        return Add(CandyFromSpecialScore);
    }

    public int OnFruitCollected() {
        return Add(FruitScore);
    }

    public int OnBowRemoved() {
        return Add(BowScore);
    }

    public int OnCellRemoved(ICell cell) {
        return Add(cell is StarJellyCell ? StarJellyScore : cell is JellyCell ? JellyScore : BlockScore);
    }

    public int OnBonusTwistCreated() {
        return Add(BonusTwistScore);
    }

    /// <summary>
    /// Twists left over at the level's end, when the board had fewer free cells than twists
    /// won, score as if they were made.
    /// </summary>
    public int FinishTwistFreeCellsBonus(int cellsCount, int totalWinTwists) {
        return totalWinTwists > cellsCount ? Add((totalWinTwists - cellsCount) * BonusTwistScore) : 0;
    }

    public void ResetScoreMultiplier() {
        _multiplier = 1;
    }

    private int Add(int score) {
        _score += score;
        EventsBus.Publish(new UpdateTargetsEvent(TargetType.Score, -score));
        return score;
    }
}
