/*
 * Loads the JSON level asset at the path LevelsMetaABTest gives for an index, and installs it as
 * AppModel.LevelModel.
 */
using UnityEngine;

public static class LevelDataLoader {
	public static LevelsMetaABTest LevelsMetaABTest = new LevelsMetaABTest();
	public static void SetupLevelModel(int levelIndex) {
		var levelTextAsset = Resources.Load(LevelsMetaABTest.GetMetaPath(levelIndex), typeof(TextAsset)) as TextAsset;
		var data = JSONToLevel.GetLevel(levelTextAsset.text);
		AppModel.LevelModel = new LevelModel(data);
	}
}
