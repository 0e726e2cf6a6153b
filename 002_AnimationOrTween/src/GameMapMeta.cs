/*
 * Container for map metadata whose three collections start empty, so callers can add entries
 * without null checks.
 */
using System.Collections.Generic;

public class GameMapMeta
{
    public List<MapSectorMeta> Sectors = new List<MapSectorMeta>();
    public List<BonusLevelMeta> BonusLevels = new List<BonusLevelMeta>();
    public Dictionary<int, LevelAwardMeta> Awards = new Dictionary<int, LevelAwardMeta>();
}
