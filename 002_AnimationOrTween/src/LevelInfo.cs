/// <summary>
/// Saved result for one level. A level counts as bonus when flagged or when its id is 10000 or
/// more, so 10003 is bonus.
/// </summary>
public class LevelInfo {
	public const int BonusIdFrom = 10000;
	
	public int LevelId;
	public int Score;
	public int StarsCount;
	public int LooseCount;
	public bool UnlockShowed;
	
	bool _isBonus;
	public bool IsBonus { get { return _isBonus || LevelId >= BonusIdFrom; } }
	
	public LevelInfo(int levelId, int score, int starsCount, bool unlockShowed = false, bool isBonus = false, int looseCount = 0) {
		LevelId = levelId;
		Score = score;
		StarsCount = starsCount;
		LooseCount = looseCount;
		UnlockShowed = unlockShowed;
		_isBonus = isBonus;
	}
}
