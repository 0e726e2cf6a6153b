/*
 * Loads the map layout from the Xml/GameMap resource once, on first access to Instance. It answers
 * chapter, sector, bonus-level and lock queries against that layout. The sector searches go in
 * list order, so they rely on sectors being sorted by ascending end level and chapter. Chapter ids
 * in use run from 1 to ChaptersCount - 1, and the level helpers clamp into that range.
 */
using System.Collections.Generic;

public class GameMapMetaManager {
	public const int MaxLevelInGroup = 20;
	
	private static GameMapMetaManager _instance;
	private GameMapMeta _meta;
	private readonly Dictionary<int, LockMeta> _lockMetas = new Dictionary<int, LockMeta>();

	private GameMapMetaManager() {
		_meta = GameMapXmlParser.ReadMetaFile("Xml/GameMap");
		// ChaptersCount must be set before GetLastLevelInChapter runs, because that method clamps
		// its argument with it.
		ChaptersCount = _meta.Sectors[_meta.Sectors.Count - 1].ChapterId + 1;
		LastLevel = GetLastLevelInChapter(ChaptersCount - 1);

		Meta.Sectors.ForEach(meta => {
			if (meta.EndSectorLockInfo != null) {
				// Keys are sector end levels; Dictionary.Add throws if two sectors end on the same
				// level.
				_lockMetas.Add(meta.LastLevelIndex, meta.EndSectorLockInfo);
			}
		});
	}

	public Dictionary<int, LockMeta> LockMetas {
		get { return _lockMetas; }
	}

	public List<BonusLevelMeta> BonusLevels {
		get { return _meta.BonusLevels; }
	}

	public static GameMapMetaManager Instance {
		get { return _instance ?? (_instance = new GameMapMetaManager()); }
	}

	public GameMapMeta Meta {
		get { return _meta; }
	}

	public Dictionary<int, LockMeta> GetChapterLocks(int chapterId) {
		var result = new Dictionary<int, LockMeta>();
		Meta.Sectors.ForEach(meta => {
			if (meta.ChapterId == chapterId && meta.EndSectorLockInfo != null) {
				result.Add(meta.LastLevelIndex, meta.EndSectorLockInfo);
			}
		});
		return result;
	}

	public LockMeta GetLockMeta(int levelId) {
		var sector = Meta.Sectors.Find(info => info.LastLevelIndex == levelId);
		if (sector != null) {
			return sector.EndSectorLockInfo;
		}

		var bonus = Meta.BonusLevels.Find(meta => meta.LevelId == levelId);
		return bonus != null ? bonus.UnlockInfo : null;
	}
	
	public List<BonusLevelMeta> GetChapterBonusLevels(int chapterId) {
		return Meta.BonusLevels.FindAll(meta => meta.ChapterId == chapterId);
	}
	
	public BonusLevelMeta GetBonusLevelMeta(int levelId) {
		return Meta.BonusLevels.Find(meta => meta.LevelId == levelId);
	}
	
	public int GetBonusLevelNumber(int bonusId) {
		for (int i = 0; i < Meta.BonusLevels.Count; i++) {
			if (Meta.BonusLevels[i].LevelId == bonusId) {
				// Numbering is 1-based by list position, so the first bonus level is 1; an unknown
				// id gives -1.
				return i + 1;
			}
		}
		return -1;
	}
	
	public bool LevelIsBonus(int levelId) {
		return GetBonusLevelMeta(levelId) != null;
	}

	public int GetFirstLevelInChapter(int chapterId) {
		// If chapter 1's last sector ends at level 20, chapter 2 starts at 21; chapters 0 and 1
		// both start at 1.
		return chapterId <= 1 ? 1 : Meta.Sectors.FindLast(meta => meta.ChapterId == chapterId - 1).LastLevelIndex + 1;
	}

	public int GetLastLevelInChapter(int chapterId) {
		// Out-of-range ids are clamped, so 0 maps to chapter 1 and a too-large id maps to the last
		// chapter.
		chapterId = UnityEngine.Mathf.Max(1, UnityEngine.Mathf.Min(chapterId, ChaptersCount - 1));
		return Meta.Sectors.FindLast(meta => meta.ChapterId == chapterId).LastLevelIndex;
	}
	
	public int GetChapterForLevel(int levelId) {
		// Takes the first sector ending at or after the level. Ids past the last sector fall back
		// to the bonus list, and the result is always clamped into valid chapters.
		var sector = Meta.Sectors.Find(meta => levelId <= meta.LastLevelIndex);
		var id = sector != null ? sector.ChapterId : -1;
		
		if (id == -1) {
			var bonusLevel = Meta.BonusLevels.Find(meta => levelId == meta.LevelId);
			id = bonusLevel != null ? bonusLevel.ChapterId : -1;
		}
		
		return UnityEngine.Mathf.Clamp(id, 1, ChaptersCount - 1);
	}

	public int LevelsCountInCnapter(int chapterId) {
		return GetLastLevelInChapter(chapterId) - GetFirstLevelInChapter(chapterId) + 1;
	}
	
	public int GroupsCountInCnapter(int chapterId) {
		var levels = LevelsCountInCnapter(chapterId) + GetChapterLocks(chapterId).Count;
		// Each lock takes a slot like a level: 25 levels plus 1 lock gives 26, and 26 / 20 rounds
		// up to 2 groups.
		return (int)UnityEngine.Mathf.Ceil(levels / (float) MaxLevelInGroup);
	}

	public int GetSectorForLevel(int levelId) {
		var result = -1;
		for (var i = 0; i < Meta.Sectors.Count; i++) {
			var sector = Meta.Sectors[i];
			// Sectors ending before the level are skipped; a level past every sector leaves -1.
			if (sector.LastLevelIndex < levelId) {
				continue;
			}
			result = sector.Id;
			break;
		}
		return result;
	}

	public int LastLevel { get; private set; }
	public int ChaptersCount { get; private set; }
}
