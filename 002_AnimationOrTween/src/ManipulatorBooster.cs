/*
 * Applies a booster that destroys what sits at one field index: it removes and scores the cell
 * layer, then clears only the cell, activates a special candy there, or removes an ordinary candy.
 * It then picks the next field state and pushes a booster command followed by a parallel destroy
 * command onto the shared queue.
 */
using System.Collections.Generic;
using System.Linq;

public class ManipulatorBooster {
    public static bool CanBeActivated(ICandyField field, Index2D targetIndex) {
        var cell = field.Cells.GetItem(targetIndex);
        var candy = field.Candies.GetItem(targetIndex);
        return cell.IsDestructable || candy != null && candy.IsDestoyable;
    }

    public static bool Apply(ICandyField field, Index2D targetIndex, BaseCandyFieldState fieldState,
                             ILevelProvider levelProvider, ref ICandyFieldState nextState) {
        if (!CanBeActivated(field, targetIndex))
            return false;

        var candy = field.Candies.GetItem(targetIndex);

        // Read before RemoveCellsInIndexes, so the branch below uses the state from before
        // removal, and a candy in a locked cell stays while only its cell is destroyed.
        var wasFreezen = field.Cells.GetItem(targetIndex).IsLockedForActions;
        var cells = fieldState.RemoveCellsInIndexes(new[] {targetIndex});
		fieldState.GetScoresForRmeovedCells(cells);

        var command = new ParallelCommand();
        if (wasFreezen || candy == null || !candy.IsDestoyable) {
            command.Append(new DestroyItemsCommand(cells));
            nextState = new FillingCandiesState(field, levelProvider);
        } else if (candy is ISpecialCandy) {
            // A special candy is activated, not removed, and play moves to the special-candies
            // activation state.
            field.ActivateCandyAtIndex(targetIndex, true);
            command.Append(new ActivateSpecialCandiesCommand(new List<Index2D> {targetIndex}));
            command.Append(new DestroyItemsCommand(cells));
            nextState = new SpecialCandiesActivationState(field, levelProvider);
        } else {
            fieldState.RemoveCandy(targetIndex);
            command.Append(new DestroyItemsCommand(new[] {targetIndex}, cells));
            nextState = new FillingCandiesState(field, levelProvider);
        }

        CommandsQueue.Instance.Push(new ApplyManipulatorBoosterCommand(targetIndex));
        CommandsQueue.Instance.Push(command);
        return true;
    }
}
