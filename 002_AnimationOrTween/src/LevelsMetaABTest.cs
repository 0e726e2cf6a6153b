/*
 * Resolves a level's metadata resource path by A/B variant: variant 0 uses the shared level path,
 * others use a numbered subfolder when that asset exists.
 */
using UnityEngine;

public class LevelsMetaABTest : BaseABTest
{
    public LevelsMetaABTest() : base() { }

    public string GetMetaPath(int levelId)
    {
        int caseIndex = CaseIndex;
        if (caseIndex == 0)
        {
            return GetDefaultPath(levelId);
        }

        string path = GetCasePath(levelId, caseIndex);
        // Falls back when the variant lacks that TextAsset, e.g. level 5 in case 1 checks
        // Metadata/Levels/1/level5 first.
        if (Resources.Load(path, typeof(TextAsset)) == null)
        {
            return GetDefaultPath(levelId);
        }
        return path;
    }

    private string GetDefaultPath(int levelId)
    {
        return "Metadata/Levels/level" + levelId;
    }

    private string GetCasePath(int levelId, int caseIndex)
    {
        return "Metadata/Levels/" + caseIndex + "/level" + levelId;
    }

    public override int VariantsCount
    {
        get { return 2; }
    }

    public override string Name
    {
        get { return "LevelsMetaABTest"; }
    }
}
