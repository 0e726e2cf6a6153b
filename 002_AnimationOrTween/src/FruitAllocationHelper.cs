/*
 * Decides whether a new fruit ingredient should spawn and which kind, and raises the spawn
 * counters on the level stats.
 */
using UnityEngine;

public static class FruitAllocationHelper {
    public static bool NeedToAllocateFruit(LevelStats levelStats, LevelMetadata meta) {
        int fruitsOnScene = levelStats.SpawnedFruitsCount;
        if (fruitsOnScene >= meta.TotalIngredientsCount) {
            return false;
        }

        // While fruit is on the scene, spawning waits until CandyMoves / IngredientSpawnDensity
        // exceeds the spawned count minus NumIngredientsOnScreen.
        if (levelStats.FruitsOnScene > 0
            && levelStats.CandyMoves/meta.IngredientSpawnDensity <= fruitsOnScene - meta.NumIngredientsOnScreen) {
            return false;
        }
        return true;
    }

    public static BaseFruit GetFruitToAllocate(LevelStats levelStats, LevelMetadata meta) {
        bool canAddBlackberries = levelStats.SpawnedBlackberryCount < meta.BlackberryCount;
        bool canAddWatermelons = levelStats.SpawnedWatermelonsCount < meta.WatermelonsCount;

        // When both kinds still have quota the choice is a coin flip, and otherwise a blackberry
        // is picked only if it has quota, else a watermelon.
        bool addBlackberry = canAddBlackberries && canAddWatermelons ? Random.value <= 0.5f : canAddBlackberries;
        if (addBlackberry) {
            levelStats.SpawnedBlackberryCount++;
            return new BlackberryFruit();
        }

        levelStats.SpawnedWatermelonsCount++;
        return new WatermelonFruit();
    }
}
