/*
 * Command that collects spawn info entries for special candies, added in order through Add.
 */
using System.Collections.Generic;

public class SpawnCandiesCommand : ICommand {
    private readonly List<SpawnSpecialCandyInfo> _spawnInfos;

    public SpawnCandiesCommand() {
        _spawnInfos = new List<SpawnSpecialCandyInfo>();
    }

    public SpawnCandiesCommand(List<SpawnSpecialCandyInfo> spawnInfos) {
        // Keeps the caller's list instead of copying it, so Add also changes that list.
        _spawnInfos = spawnInfos;
    }

    public List<SpawnSpecialCandyInfo> SpawnInfos {
        get { return _spawnInfos; }
    }

    public void Add(SpawnSpecialCandyInfo info) {
        _spawnInfos.Add(info);
    }
}
