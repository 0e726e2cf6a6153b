using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A step of the board's resolution. It holds what every step does to the board: removing
/// candies and cell layers, scoring them and reporting the targets they count for.
/// </summary>
public abstract class BaseCandyFieldState : ICandyFieldState {
    protected readonly ICandyField _field;
    protected readonly ILevelProvider _levelProvider;

    protected BaseCandyFieldState(ICandyField field, ILevelProvider levelProvider) {
        _field = field;
        _levelProvider = levelProvider;
    }

    public abstract ICandyFieldState ProcessState();

    public virtual void OnDestroy() {}

    protected CandyField Field {
        get { return (CandyField) _field; }
    }

    /// <summary>
    /// Takes the top layer off each cell at the indexes (jelly, ice, popcorn, a cannon lock...)
    /// and returns the layers taken.
    /// </summary>
    public List<KeyValuePair<Index2D, ICell>> RemoveCellsInIndexes(IEnumerable<Index2D> indexes) {
        var removed = new List<KeyValuePair<Index2D, ICell>>();
        foreach (var index in indexes.Distinct()) {
            var cell = _field.Cells.Contains(index) ? _field.Cells.GetItem(index) : null;
            if (cell == null || cell.GetChild == null)
                continue;
            removed.Add(new KeyValuePair<Index2D, ICell>(index, cell.DestroyLastChild()));
            cell.ChangeStateIndex = _field.CurrentProcessingStateIndex;
        }
        return removed;
    }

    /// <summary>
    /// Scores the removed layers, reports the targets they count for and queues the scores.
    /// </summary>
    public void GetScoresForRmeovedCells(List<KeyValuePair<Index2D, ICell>> cells) {
        if (cells.Count == 0)
            return;
        var scoreCommand = new AddScoreCommand();
        foreach (var pair in cells) {
            scoreCommand.Append(pair.Key, _levelProvider.ActionsHub.OnCellRemoved(pair.Value), FieldSettings.CellsScoreDelay);
            var target = GameStateController.CellTarget(pair.Value);
            if (target.HasValue)
                EventsBus.Publish(new UpdateTargetsEvent(target.Value));
            if (pair.Value is PopcornCell) {
                AppModel.LevelModel.PopcornsOnFieldCount--;
                Field.PopcornRemoved = true;
            }
        }
        CommandsQueue.Instance.Push(scoreCommand);
    }

    /// <summary>
    /// Takes the candy off the board: a time bonus adds its time, a coloured candy counts for its
    /// colour's target.
    /// </summary>
    public void RemoveCandy(Index2D index) {
        var candy = _field.Candies.GetItem(index);
        if (candy == null)
            return;
        _field.Candies.SetItem(index, null);
        _field.Cells.GetItem(index).ChangeStateIndex = _field.CurrentProcessingStateIndex;

        var ordynaryCandy = candy as OrdynaryCandy;
        if (ordynaryCandy != null && ordynaryCandy.WithBonusTime) {
            AppModel.LevelModel.TimeBonusesCountAtScene--;
            AppModel.LevelModel.ControllerTimeLeft += FieldSettings.TimeFromBonus;
            CommandsQueue.Instance.Push(new ChangeTimeCommand(FieldSettings.TimeFromBonus));
        }
        var coloredCandy = candy as BaseColoredCandy;
        if (coloredCandy != null)
            EventsBus.Publish(new UpdateTargetsEvent(GameStateController.ColorTarget(coloredCandy.Color)));
    }

    /// <summary>
    /// Carries out a matcher's decision: queues its effect and extra command, removes (and, for
    /// special candies' blasts, scores) its candies, hits its cells and activates its special
    /// candies.
    /// </summary>
    protected void ApplyMatchInfo(SpecialCandyMatchInfo info, bool scoreCandies) {
        if (info.EffectCommand != null)
            CommandsQueue.Instance.Push(info.EffectCommand);
        if (info.AdditionalCommand != null)
            CommandsQueue.Instance.Push(info.AdditionalCommand);

        var removeCommand = info.RemoveCommand ?? new DestroyItemsCommand();
        var indexes = removeCommand.CandyIndexes.Distinct().Where(index => _field.Candies.GetItem(index) != null).ToList();
        removeCommand.CandyIndexes.Clear();
        removeCommand.CandyIndexes.AddRange(indexes);
        var scoreCommand = new AddScoreCommand();
        foreach (var index in indexes) {
            var candy = _field.Candies.GetItem(index);
            if (scoreCandies || candy is BowCandy) {
                var colored = candy as BaseColoredCandy;
                scoreCommand.Append(index, candy is BowCandy ? _levelProvider.ActionsHub.OnBowRemoved()
                    : _levelProvider.ActionsHub.OnCandyRemovedFromSpecial(), 0, colored != null ? colored.Color : (CandyColors?) null);
            }
            RemoveCandy(index);
        }
        var cells = RemoveCellsInIndexes(info.CellsToProcess);
        removeCommand.AppendCells(cells);
        CommandsQueue.Instance.Push(removeCommand);
        if (scoreCommand.ScoresToAdd.Count > 0)
            CommandsQueue.Instance.Push(scoreCommand);
        GetScoresForRmeovedCells(cells);
        info.SpecialCandies.ForEach(index => _field.ActivateCandyAtIndex(index));
    }

    /// <summary>
    /// Places the queued candies whose cells are free now and queues them for the view.
    /// </summary>
    protected void SpawnQueuedCandies(bool dropBlocked) {
        var spawned = _field.SpawnCandyQueue.Where(info => _field.Candies.GetItem(info.Index) == null).ToList();
        spawned.ForEach(info => _field.Candies.SetItem(info.Index, info.Candy));
        _field.SpawnCandyQueue.RemoveAll(info => spawned.Contains(info) || dropBlocked);
        if (spawned.Count > 0)
            CommandsQueue.Instance.Push(new SpawnCandiesCommand(spawned));
    }
}
