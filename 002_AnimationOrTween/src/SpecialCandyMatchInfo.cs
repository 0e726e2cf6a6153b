using System.Collections.Generic;

/// <summary>
/// What a matcher decided for one candy: the effect to play, the candies to remove, the special
/// candies to activate next, the cells that take a hit and one more command for the view.
/// </summary>
public class SpecialCandyMatchInfo {
    public PlayEffectCommand EffectCommand;
    public DestroyItemsCommand RemoveCommand;
    public List<Index2D> SpecialCandies;
    public List<Index2D> CellsToProcess;
    public ICommand AdditionalCommand;

    public SpecialCandyMatchInfo(PlayEffectCommand effectCommand, DestroyItemsCommand removeCommand,
                                 List<Index2D> specialCandies, List<Index2D> cellsToProcess, ICommand additionalCommand) {
        EffectCommand = effectCommand;
        RemoveCommand = removeCommand;
        SpecialCandies = specialCandies ?? new List<Index2D>();
        CellsToProcess = cellsToProcess ?? new List<Index2D>();
        AdditionalCommand = additionalCommand;
    }
}
