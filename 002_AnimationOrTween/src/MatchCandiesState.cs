/*
 * Turns every line on the board into a score entry and, for lines that earn one, a queued special
 * candy. It then clears the matched cells and reacts in the cells beside them. Special candies in
 * a line are activated rather than removed. Candies whose matcher returns info follow that info,
 * and the rest are destroyed and hit. Destroy and score commands go to CommandsQueue in that
 * order. The next state is special-candy activation while any candy is activated, and filling
 * otherwise.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// Removes and scores every line on the board, queues the special candies the lines make,
/// activates the special candies in them and hits the cells beside them. With nothing to do the
/// board rests (null).
/// </summary>
public class MatchCandiesState : BaseCandyFieldState {
    public MatchCandiesState(ICandyField field, ILevelProvider levelProvider) : base(field, levelProvider) {}

    public override ICandyFieldState ProcessState() {
        var matches = Field.FindMatches();
        // With no lines, activations left from an earlier step still run before the board rests.
        if (matches.Count == 0)
            return _field.ActivatedSpecialCandies.Count > 0 ? new SpecialCandiesActivationState(_field, _levelProvider) : null;

        var scoreCommand = new AddScoreCommand();
        // A set, so a cell shared by two crossing lines is handled once below.
        var matched = new HashSet<Index2D>();
        foreach (var match in matches) {
            var center = CandyFactory.GetCenterPositionFromMatch(_field, match);
            // Each line adds one entry at its centre cell, with the value the actions hub returns
            // for that match.
            scoreCommand.Append(center, _levelProvider.ActionsHub.OnCandiesMatched(match), 0, match.Color);
            var special = CandyFactory.CreateCandyFromMatch(match);
            if (special != null) {
                _field.SpawnCandyQueue.Add(new SpawnSpecialCandyInfo(center, special));
                // A TwistCandy counts toward Twist and a CrossCandy toward Bear; any other special
                // counts toward Jocker.
                EventsBus.Publish(new UpdateTargetsEvent(special is TwistCandy ? TargetType.Twist
                    : special is CrossCandy ? TargetType.Bear : TargetType.Jocker));
            }
            matched.UnionWith(match.MatchIndexes);
        }

        var destroyCommand = new DestroyItemsCommand();
        var hitCells = new List<Index2D>();
        foreach (var index in matched) {
            var candy = _field.Candies.GetItem(index);
            if (candy is ISpecialCandy) {
                // A special candy in a line is activated instead of destroyed, so its cell is not
                // hit here.
                _field.ActivateCandyAtIndex(index);
                continue;
            }
            var matcher = Field.GetMatcher(candy);
            // When the matcher gives info, ApplyMatchInfo handles the candy and it skips the plain
            // removal below.
            var info = matcher != null ? matcher.OnCandyMatched(candy, index, _field) : null;
            if (info != null) {
                ApplyMatchInfo(info, false);
                continue;
            }
            RemoveCandy(index);
            destroyCommand.AppendCandies(index);
            hitCells.Add(index);
        }

        // Neighbours leaves out matched cells and returns a set, so each adjacent cell is visited
        // once.
        foreach (var index in Neighbours(matched)) {
            var cell = _field.Cells.GetItem(index);
            // A crystal paints a nearby candy instead of being hit.
            if (cell is CrystalCell)
                StrikeFromCrystal(index, (CrystalCell) cell);
            else if (cell.DestroyFromAroundMatches)
                hitCells.Add(index);
            var bow = _field.Candies.GetItem(index) as BowCandy;
            // A bow beside a line reacts only if its cell is not locked.
            if (bow != null && !cell.IsLockedForActions)
                ApplyMatchInfo(Field.GetMatcher(bow).OnCandyMatched(bow, index, _field), true);
        }

        var cells = RemoveCellsInIndexes(hitCells);
        destroyCommand.AppendCells(cells);
        // The destroy command is queued before the score command.
        CommandsQueue.Instance.Push(destroyCommand);
        CommandsQueue.Instance.Push(scoreCommand);
        GetScoresForRmeovedCells(cells);
        SpawnQueuedCandies(false);

        return _field.ActivatedSpecialCandies.Count > 0
            ? (ICandyFieldState) new SpecialCandiesActivationState(_field, _levelProvider)
            : new FillingCandiesState(_field, _levelProvider);
    }

    private IEnumerable<Index2D> Neighbours(HashSet<Index2D> matched) {
        var result = new HashSet<Index2D>();
        foreach (var index in matched) {
            foreach (var next in new[] {new Index2D(index.x - 1, index.y), new Index2D(index.x + 1, index.y),
                                        new Index2D(index.x, index.y - 1), new Index2D(index.x, index.y + 1)}) {
                // Contains drops indexes off the board, for example (-1, 0) beside a line at
                // column 0; cells holding null are skipped too.
                if (_field.Cells.Contains(next) && _field.Cells.GetItem(next) != null && !matched.Contains(next))
                    result.Add(next);
            }
        }
        return result;
    }

    /// <summary>
    /// A crystal beside a match paints one ordinary candy around it in the crystal's colour.
    /// </summary>
    private void StrikeFromCrystal(Index2D crystalIndex, CrystalCell crystal) {
        var targets = new List<Index2D>();
        // Scans the 3×3 block centred on the crystal, its own cell included.
        for (var x = crystalIndex.x - 1; x <= crystalIndex.x + 1; x++) {
            for (var y = crystalIndex.y - 1; y <= crystalIndex.y + 1; y++) {
                var index = new Index2D(x, y);
                var candy = Field.IsMovable(index) ? _field.Candies.GetItem(index) as OrdynaryCandy : null;
                if (candy != null && candy.Color != crystal.Color)
                    targets.Add(index);
            }
        }
        // With no candy to paint, no colour changes and no command is queued.
        if (targets.Count == 0)
            return;
        // The integer Random.Range excludes its upper bound, so each target is equally likely.
        var target = targets[Random.Range(0, targets.Count)];
        var painted = (OrdynaryCandy) _field.Candies.GetItem(target);
        painted.Color = crystal.Color;
        CommandsQueue.Instance.Push(new ChangeCandyColorCommand(crystalIndex, target, painted));
    }
}
