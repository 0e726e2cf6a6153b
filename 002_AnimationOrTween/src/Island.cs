using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One chapter's island on the map, with a button a level (Prefabs/Map/Level from MapObjectPull)
/// showing its number and stars. An open level opens PopupTargets. The level behind a lock (the
/// one after a finished sector, or a bonus level after its level) opens at once when the player
/// has the lock's stars, else through PopupLock for money; other levels stay shut.
/// </summary>
public class Island : MonoBehaviour
{
    private const string LevelPrefab = "Level";
    private const string LevelPrefix = "Level";

    /// <summary>
    /// Levels climb the island from Margin above its foot to Margin below its top, zigzagging over
    /// four columns.
    /// </summary>
    private const float Margin = 100f;
    private const float ColumnWidth = 150f;

    public int Chapter;
    public float Height = 1280f;

    private readonly List<GameObject> _levels = new List<GameObject>();
    private EventDelegate _click;

    public Vector3 Position
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    /// <summary>
    /// Lays out the chapter's levels, bonus levels after the level they follow, with their state.
    /// </summary>
    public void UpdateLevels()
    {
        foreach (GameObject level in _levels)
        {
            MapObjectPull.Release(LevelPrefab, level);
        }
        _levels.Clear();
        if (_click == null)
        {
            _click = new EventDelegate(OnLevelClick);
        }

        var meta = GameMapMetaManager.Instance;
        var ids = new List<int>();
        for (int id = meta.GetFirstLevelInChapter(Chapter); id <= meta.GetLastLevelInChapter(Chapter); id++)
        {
            ids.Add(id);
        }
        foreach (BonusLevelMeta bonus in meta.GetChapterBonusLevels(Chapter))
        {
            ids.Insert(ids.IndexOf(bonus.AfterLevelId) + 1, bonus.LevelId);
        }

        float step = (Height - 2 * Margin) / Mathf.Max(1, ids.Count - 1);
        for (int i = 0; i < ids.Count; i++)
        {
            GameObject level = MapObjectPull.Get(LevelPrefab, transform);
            _levels.Add(level);
            level.name = LevelPrefix + ids[i];
            level.transform.localPosition = new Vector3((i % 4 - 1.5f) * ColumnWidth, Margin + i * step, 0);

            LevelInfo info = GameDbController.Instance.GetLevelInfo(ids[i]);
            int lockLevel;
            var button = level.GetComponent<UIButton>();
            button.onClick.Clear();
            button.onClick.Add(_click);
            button.isEnabled = info != null || GetLock(ids[i], out lockLevel) != null;
            level.GetComponentInChildren<UILabel>().text = (meta.LevelIsBonus(ids[i]) ? "B" + meta.GetBonusLevelNumber(ids[i]) : ids[i].ToString()) +
                                                           new string('*', info != null ? info.StarsCount : 0);
        }
    }

    /// <summary>
    /// The lock in front of a level that is not open yet: a bonus level's own once the level it
    /// follows is won, or the lock at the end of the sector whose last level is won; else null.
    /// lockLevel is the level the lock belongs to.
    /// </summary>
    private static LockMeta GetLock(int levelId, out int lockLevel)
    {
        var meta = GameMapMetaManager.Instance;
        BonusLevelMeta bonus = meta.GetBonusLevelMeta(levelId);
        lockLevel = bonus != null ? levelId : levelId - 1;
        LevelInfo previous = GameDbController.Instance.GetLevelInfo(bonus != null ? bonus.AfterLevelId : levelId - 1);
        return previous != null && previous.StarsCount > 0 ? meta.GetLockMeta(lockLevel) : null;
    }

    private void OnLevelClick()
    {
        int levelId = int.Parse(UIButton.current.name.Substring(LevelPrefix.Length));
        GameplaySettings.Chapter = Chapter;
        GameplaySettings.Level = levelId;
        if (GameDbController.Instance.GetLevelInfo(levelId) != null)
        {
            ShowTargets();
            return;
        }

        int lockLevel;
        LockMeta lockMeta = GetLock(levelId, out lockLevel);
        if (lockMeta == null)
        {
            return;
        }
        if (GameDbController.Instance.GetTotalStars() >= lockMeta.StarsAmount)
        {
            bool isBonus = lockLevel == levelId;
            GameDbController.Instance.UpdateLevelInfo(new LevelInfo(levelId, 0, 0, isBonus, isBonus, 0), false);
            OnUnlocked(levelId);
            return;
        }
        // PopupLock and MoneyService read the lock by the level it belongs to.
        GameplaySettings.Level = lockLevel;
        PopupLock.ShowPopup(() => OnUnlocked(levelId));
    }

    private void OnUnlocked(int levelId)
    {
        GameplaySettings.Level = levelId;
        UpdateLevels();
        ShowTargets();
    }

    /// <summary>
    /// The level's goals; with no life left, the lives popup instead, as a replay does.
    /// </summary>
    private static void ShowTargets()
    {
        if (PlayerLifes.Lifes == 0)
        {
            WindowManager.Instance.ShowWidget<PopupLifes>();
            return;
        }
        WindowManager.Instance.ShowWidget<PopupTargets>();
    }
}
