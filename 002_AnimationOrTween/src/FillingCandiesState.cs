/*
 * ProcessState spawns queued candies and collects fruit, then repeats FillStep. Each step moves
 * candies in _field.Candies at once and records the matching animations in one ParallelCommand,
 * which is pushed to CommandsQueue. The loop ends when a step moves nothing, and control passes to
 * MatchCandiesState. Each changed cell gets the current ChangeStateIndex.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Refills the board step by step: candies fall one cell a step (MoveItemsCommand), pass through
/// portals (TeleportCandiesCommand), slide aside into cells nothing can fall into
/// (MoveCandyCommand), and spawn points bring in new candies (MoveInCandiesCommand). Fruit on an
/// exit is collected. Then the new lines are resolved.
/// </summary>
public class FillingCandiesState : BaseCandyFieldState {
    public FillingCandiesState(ICandyField field, ILevelProvider levelProvider) : base(field, levelProvider) {}

    public override ICandyFieldState ProcessState() {
        SpawnQueuedCandies(true);
        CollectFruit();
        // Width*Height is only an upper bound on the steps; a step that produces no command ends
        // the loop first.
        for (var step = 0; step < FieldSettings.Width * FieldSettings.Height; step++) {
            var command = new ParallelCommand();
            if (!FillStep(command))
                break;
            CommandsQueue.Instance.Push(command);
            CollectFruit();
        }
        return new MatchCandiesState(_field, _levelProvider);
    }

    private bool FillStep(ParallelCommand command) {
        var fallen = new List<Index2D>();
        var teleport = new TeleportCandiesCommand();
        // Scanning bottom-up lets a whole column shift one cell in a single step. With candies at
        // rows 0 and 1 over an empty row 2, row 2 takes from row 1; row 1 is then empty when
        // reached and takes from row 0.
        for (var y = FieldSettings.Height - 1; y >= 0; y--) {
            for (var x = 0; x < FieldSettings.Width; x++) {
                var index = new Index2D(x, y);
                if (!CanHold(index) || _field.Candies.GetItem(index) != null)
                    continue;
                var above = Above(index);
                if (above.HasValue && CanGive(above.Value)) {
                    Move(above.Value, index);
                    // A source one row up in the same column is a straight fall; any other source
                    // came through a portal's entry.
                    if (above.Value.x == x && above.Value.y == y - 1)
                        fallen.Add(index);
                    else
                        teleport.Append(above.Value, index);
                } else if (((FreeCell) _field.Cells.GetItem(index)).IsSpawnPoint && (!above.HasValue || !CanHold(above.Value))) {
                    // Only a spawn point that nothing above can feed gets a new candy.
                    var candy = Field.CreateNewCandy();
                    _field.Candies.SetItem(index, candy);
                    _field.Cells.GetItem(index).ChangeStateIndex = _field.CurrentProcessingStateIndex;
                    command.Append(new MoveInCandiesCommand(index, 1, new List<ICandy> {candy}, FieldSettings.OneCellMovingTime));
                } else if (!IsFedFromAbove(index)) {
                    foreach (var source in new[] {new Index2D(x - 1, y - 1), new Index2D(x + 1, y - 1)}) {
                        // A candy whose own cell below is empty is left to fall straight down.
                        if (!CanGive(source) || IsWaitingBelow(source))
                            continue;
                        Move(source, index);
                        command.Append(new MoveCandyCommand(source, index, FieldSettings.OneCellMovingTime, null));
                        break;
                    }
                }
            }
        }
        // Candies that fell straight down in one column, one under another, move as one block.
        foreach (var column in fallen.GroupBy(index => index.x)) {
            var rows = column.Select(index => index.y).OrderByDescending(row => row).ToList();
            for (var i = 0; i < rows.Count;) {
                var count = 1;
                while (i + count < rows.Count && rows[i + count] == rows[i] - count)
                    count++;
                // For example, rows [2, 1] in one column give count 2 and a MoveItemsCommand that
                // starts at row 0, the top source cell, and moves two candies down by one.
                command.Append(new MoveItemsCommand(new Index2D(column.Key, rows[i] - count), 1, count, new Index2D(0, 1)));
                i += count;
            }
        }
        if (teleport.TeleportRecords.Count > 0)
            command.Append(teleport);
        // Returning false when nothing moved ends ProcessState's loop.
        return command.Commands.Count > 0;
    }

    /// <summary>
    /// The target is overwritten without a check, so callers move only into empty cells. Only the
    /// target cell is marked as changed.
    /// </summary>
    private void Move(Index2D from, Index2D to) {
        _field.Candies.SetItem(to, _field.Candies.GetItem(from));
        _field.Candies.SetItem(from, null);
        _field.Cells.GetItem(to).ChangeStateIndex = _field.CurrentProcessingStateIndex;
    }

    private bool CanHold(Index2D index) {
        // A cell outside the grid, or one that is not a FreeCell, can't hold a candy.
        var cell = _field.Cells.Contains(index) ? _field.Cells.GetItem(index) as FreeCell : null;
        return cell != null && cell.IsAvailableForCandy && !cell.IsLockedForActions;
    }

    private bool CanGive(Index2D index) {
        return Field.IsMovable(index);
    }

    /// <summary>
    /// The cell a candy falls from: the one above, or for a portal exit its portal's entry.
    /// </summary>
    private Index2D? Above(Index2D index) {
        var cell = (FreeCell) _field.Cells.GetItem(index);
        var metadata = Field.Metadata;
        if (cell.IsPortalOut && metadata.HasPortals && metadata.Portals.Any(portal => portal.Exit == index))
            return metadata.GetPortalEnter(index);
        var above = new Index2D(index.x, index.y - 1);
        return _field.Cells.Contains(above) && _field.Cells.GetItem(above) != null ? above : (Index2D?) null;
    }

    private bool IsFedFromAbove(Index2D index) {
        // The walk goes up through empty cells that can hold a candy. It counts as fed on reaching
        // a spawn point or a movable candy, and not on a blocked cell or an unmovable candy. The
        // cap ends the walk even if it cycles.
        for (var i = 0; i < FieldSettings.Width * FieldSettings.Height; i++) {
            if (((FreeCell) _field.Cells.GetItem(index)).IsSpawnPoint)
                return true;
            var above = Above(index);
            if (!above.HasValue)
                return false;
            if (_field.Candies.GetItem(above.Value) != null)
                return CanGive(above.Value);
            if (!CanHold(above.Value))
                return false;
            index = above.Value;
        }
        return false;
    }

    private bool IsWaitingBelow(Index2D source) {
        var below = new Index2D(source.x, source.y + 1);
        return CanHold(below) && _field.Candies.GetItem(below) == null;
    }

    /// <summary>
    /// Fruit standing on an ingredient exit leaves the board: scored, counted for its target.
    /// </summary>
    private void CollectFruit() {
        foreach (var index in _field.AllCellsByType(typeof(FreeCell), true)) {
            var fruit = _field.Candies.GetItem(index) as IFruit;
            if (fruit == null || !((FreeCell) _field.Cells.GetItem(index)).IsIngredientOut)
                continue;
            RemoveCandy(index);
            _levelProvider.LevelStats.FruitsOnScene--;
            var score = _levelProvider.ActionsHub.OnFruitCollected();
            CommandsQueue.Instance.Push(new DestroyItemsCommand(new[] {index},
                new DestroyItemsCommand.RemoveSource(DestroyItemsCommand.RemoveSources.Basket, index, score)));
            CommandsQueue.Instance.Push(new AddScoreCommand(new List<AddScoreCommand.AddScoreInfo> {new AddScoreCommand.AddScoreInfo(index, score)}));
            // GameStateController's handler updates the matching target.
            EventsBus.Publish(new UpdateTargetsEvent(fruit is WatermelonFruit ? TargetType.Watermelon : TargetType.Blackberry));
        }
    }
}
