/*
 * Holds the board's model: a grid of cells built from the level's metadata, each free cell
 * possibly carrying stacked layers, and a grid of candies over it. The constructor builds the
 * cells, fills the candies and subscribes to CheckCombinationsEvent, and Destroy removes that
 * subscription. A player's swap goes through TrySwap, which returns the first resolution state or
 * null. ProcessStates then runs the states in turn, each returning the next, until one returns
 * null. Changes meant for the view are pushed to CommandsQueue as they happen. All matching reads
 * colours through ColorAt, so locked or candy-disabled cells and unmatchable candies break lines
 * in the same way everywhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The board's model: cells and candies built from the level's metadata, the matches and the
/// possible moves on it, and the states that resolve a move until the board rests. Every change
/// is queued on CommandsQueue for the view. It answers CheckCombinationsEvent with the swaps that
/// would make a match.
/// </summary>
public class CandyField : ICandyField {
    private readonly LevelMetadata _metadata;
    private readonly ILevelProvider _levelProvider;
    /// <summary>
    /// Both grids are FieldSettings.Width by Height. A null cell means there is no cell at that
    /// place, and a null candy means an empty place.
    /// </summary>
    private readonly Matrix2D<ICandy> _candies = new Matrix2D<ICandy>(FieldSettings.Width, FieldSettings.Height);
    private readonly Matrix2D<ICell> _cells = new Matrix2D<ICell>(FieldSettings.Width, FieldSettings.Height);
    /// <summary>
    /// Filled by ActivateCandyAtIndex. Marking the same index twice keeps one entry, though
    /// Activate is called on the candy each time.
    /// </summary>
    private readonly HashSet<Index2D> _activatedSpecialCandies = new HashSet<Index2D>();
    /// <summary>
    /// Special candies waiting for their cell to empty; BaseCandyFieldState.SpawnQueuedCandies
    /// places them and trims the list.
    /// </summary>
    private readonly List<SpawnSpecialCandyInfo> _spawnCandyQueue = new List<SpawnSpecialCandyInfo>();
    /// <summary>
    /// Results of AllCellsByType asked with cash. Each list is kept as first computed and handed
    /// out itself, so later changes to the cells do not show in it.
    /// </summary>
    private readonly Dictionary<Type, List<Index2D>> _cellsByTypeCash = new Dictionary<Type, List<Index2D>>();
    /// <summary>
    /// Looked up by exact runtime type in GetMatcher, so ordinary candies and any unlisted subclass
    /// get no matcher (null).
    /// </summary>
    private readonly Dictionary<Type, ICandyMatcher> _matchers = new Dictionary<Type, ICandyMatcher> {
        {typeof(CrossCandy), new CrossCandyMatcher()},
        {typeof(DoubleCrossCandy), new DoubleCrossCandyMatcher()},
        {typeof(TwistCandy), new TwistCandyMatcher()},
        {typeof(DoubleTwistCandy), new DoubleTwistCandyMatcher()},
        {typeof(CrossTwistCandy), new CrossTwistCandyMatcher()},
        {typeof(JockerCandy), new JockerCandyMatcher()},
        {typeof(BombCandy), new BombCandyMatcher()},
        {typeof(BowCandy), new BowCandyMatcher()},
    };
    /// <summary>
    /// Counts of what CreateNewCandy has made over the board's whole life, compared against the
    /// level's spawn limits.
    /// </summary>
    private int _bonusTimeSpawned;
    private int _bowsSpawned;
    private int _bombsSpawned;

    /// <summary>
    /// Set when a popcorn is destroyed; the level reads and clears it after each move.
    /// </summary>
    public bool PopcornRemoved;

    public CandyField(LevelMetadata metadata, ILevelProvider levelProvider) {
        _metadata = metadata;
        _levelProvider = levelProvider;
        // Cells must exist before FillCandies, which reads them through IsAvailableForCandy and
        // ColorAt.
        BuildCells();
        FillCandies();
        EventsBus.AddEventListener(typeof(CheckCombinationsEvent), OnCheckCombinations);
    }

    public Matrix2D<ICandy> Candies { get { return _candies; } }
    public Matrix2D<ICell> Cells { get { return _cells; } }
    public HashSet<Index2D> ActivatedSpecialCandies { get { return _activatedSpecialCandies; } }
    public List<SpawnSpecialCandyInfo> SpawnCandyQueue { get { return _spawnCandyQueue; } }
    public int CurrentProcessingStateIndex { get; set; }
    public LevelMetadata Metadata { get { return _metadata; } }
    public ILevelProvider LevelProvider { get { return _levelProvider; } }

    public void Destroy() {
        EventsBus.RemoveEventListener(OnCheckCombinations);
    }

    #region Building
    private void BuildCells() {
        var map = _metadata.CellsMap;
        // The map is indexed [x][y]. A map larger than the board is cut to Width by Height, and a
        // smaller one leaves the remaining places with no cell.
        for (var x = 0; x < map.Length && x < FieldSettings.Width; x++) {
            for (var y = 0; y < map[x].Length && y < FieldSettings.Height; y++) {
                var meta = map[x][y];
                if (!meta.IsCellExists)
                    continue;
                _cells.SetItem(x, y, CreateCell(meta));
            }
        }
    }

    /// <summary>
    /// Blocked, popcorn-pecs and crystal cells stand alone; only a FreeCell gets layers. Layers are
    /// added bottom up, so the last one added is on top and is removed first. For example, jelly
    /// with CannonLockStage 2, double ice and popcorn stacks jelly, lock, lock, ice, ice, popcorn.
    /// </summary>
    private static ICell CreateCell(CellMetadata meta) {
        if (meta.IsCellLocker)
            return new BlockedCell();
        if (meta.IsPopcornPecs)
            return new PopcornPecsCell();
        if (meta.IsCrystal)
            return new CrystalCell(CandyColorHelper.GetRandomColor());

        var cell = new FreeCell(meta);
        if (meta.IsJelly)
            cell.AddChild(new JellyCell());
        if (meta.IsJellyStar)
            cell.AddChild(new StarJellyCell());
        for (var i = 0; i < meta.CannonLockStage; i++)
            cell.AddChild(new CannonLockCell());
        if (meta.IsDoubleIce)
            cell.AddChild(new IceCell());
        if (meta.IsIce || meta.IsDoubleIce)
            cell.AddChild(new IceCell());
        if (meta.IsPopcorn) {
            cell.AddChild(new PopcornCell());
            // Counts the popcorn for the level; GetScoresForRmeovedCells decrements the count as
            // each popcorn layer is removed.
            AppModel.LevelModel.PopcornsOnFieldCount++;
        }
        return cell;
    }

    /// <summary>
    /// Fills every cell that takes a candy with colours that make no line of three, and tries
    /// again until at least one move is possible.
    /// </summary>
    private void FillCandies() {
        // Up to 100 fills are tried; if none of them leaves a move, the last fill stays.
        for (var attempt = 0; attempt < 100; attempt++) {
            ForEachIndex(index => {
                var cell = _cells.GetItem(index);
                // Each attempt rewrites every index, nulls included, so nothing from a failed
                // attempt survives.
                _candies.SetItem(index, cell != null && cell.IsAvailableForCandy ? CreateStartCandy(index) : null);
            });
            if (FindPossibleMoves().Count > 0)
                break;
        }
        // The fruit replaces a start candy on a random spawn point that holds one. It is placed
        // after the move check, so that check never sees it.
        if (_metadata.GameMode == GameMode.DropDown && _metadata.Ingredients != null
            && FruitAllocationHelper.NeedToAllocateFruit(_levelProvider.LevelStats, _metadata)) {
            var spawnPoints = GetAwailableSpawnPointIndexes().Where(index => _candies.GetItem(index) != null).ToList();
            if (spawnPoints.Count > 0) {
                _levelProvider.LevelStats.FruitsOnScene++;
                _candies.SetItem(spawnPoints[Random.Range(0, spawnPoints.Count)],
                    FruitAllocationHelper.GetFruitToAllocate(_levelProvider.LevelStats, _metadata));
            }
        }
    }

    /// <summary>
    /// ForEachIndex walks x outer and y inner, so the two candies at x-1, x-2 and at y-1, y-2 are
    /// already set. A colour those two already repeat is excluded; for example, red at x-1 and at
    /// x-2 forbids red here.
    /// </summary>
    private ICandy CreateStartCandy(Index2D index) {
        var ignored = new List<int>();
        // The cast holds because SameColorAt is true only when ColorAt found a coloured candy.
        if (SameColorAt(new Index2D(index.x - 1, index.y), new Index2D(index.x - 2, index.y)))
            ignored.Add((int) ((BaseColoredCandy) _candies.GetItem(index.x - 1, index.y)).Color);
        if (SameColorAt(new Index2D(index.x, index.y - 1), new Index2D(index.x, index.y - 2)))
            ignored.Add((int) ((BaseColoredCandy) _candies.GetItem(index.x, index.y - 1)).Color);
        return new OrdynaryCandy(CandyColorHelper.GetRandomColor(ignored.ToArray()));
    }

    private bool SameColorAt(Index2D first, Index2D second) {
        var firstColor = ColorAt(first);
        // Two colourless places do not count as the same colour, because firstColor must have a
        // value.
        return firstColor.HasValue && firstColor == ColorAt(second);
    }

    /// <summary>
    /// The colour a candy matches with at this index; null when it cannot join a line there.
    /// </summary>
    public CandyColors? ColorAt(Index2D index) {
        if (!_candies.Contains(index))
            return null;
        var candy = _candies.GetItem(index) as BaseColoredCandy;
        var cell = _cells.GetItem(index);
        // A candy on a locked or candy-disabled cell has no colour here, so it neither joins a
        // line nor bridges two runs.
        if (candy == null || !candy.IsMatchable || cell.IsLockedForActions || cell.CandyIsDisabled)
            return null;
        return candy.Color;
    }

    /// <summary>
    /// A candy for a spawn point: a fruit while the level needs one, else a time bonus, a bow or
    /// a bomb while their limits allow, else an ordinary candy coloured by the active policy.
    /// </summary>
    public ICandy CreateNewCandy() {
        var stats = _levelProvider.LevelStats;
        if (_metadata.GameMode == GameMode.DropDown && _metadata.Ingredients != null
            && FruitAllocationHelper.NeedToAllocateFruit(stats, _metadata)) {
            stats.FruitsOnScene++;
            return FruitAllocationHelper.GetFruitToAllocate(stats, _metadata);
        }
        // Time bonuses are bounded twice: by how many are on the board now and by how many this
        // board has ever spawned.
        if (_metadata.TimeBonusAvailable && AppModel.LevelModel.TimeBonusesCountAtScene < _metadata.BonusTimeCountLimit
            && _bonusTimeSpawned < _metadata.BonusTimeSpawnLimit) {
            _bonusTimeSpawned++;
            return new OrdynaryCandy(CandyColorHelper.GetRandomColorWithPolicy(), true);
        }
        // Bows and bombs use the same two bounds; CountCandies scans the whole board on each call.
        if (_bowsSpawned < _metadata.BowTimeSpawnLimit && CountCandies<BowCandy>() < _metadata.BowTimeCountLimit) {
            _bowsSpawned++;
            return new BowCandy();
        }
        if (_bombsSpawned < _metadata.BombTimeSpawnLimit && CountCandies<BombCandy>() < _metadata.BombTimeCountLimit) {
            _bombsSpawned++;
            return new BombCandy(CandyColorHelper.GetRandomColorWithPolicy(), _metadata.BombTimer, stats.CandyMoves);
        }
        return new OrdynaryCandy(CandyColorHelper.GetRandomColorWithPolicy());
    }

    private int CountCandies<T>() {
        var count = 0;
        // The is check also counts subclasses of T.
        ForEachIndex(index => { if (_candies.GetItem(index) is T) count++; });
        return count;
    }
    #endregion

    #region ICandyField
    /// <summary>
    /// Marks the special candy at index as activated, for SpecialCandiesActivationState to fire;
    /// false when there is no special candy.
    /// </summary>
    public bool ActivateCandyAtIndex(Index2D index, bool isUserAction = false) {
        // Any ISpecialCandy qualifies; for a plain candy or an empty place, the activated set is
        // left unchanged.
        var special = _candies.GetItem(index) as ISpecialCandy;
        if (special == null)
            return false;
        special.Activate(isUserAction);
        _activatedSpecialCandies.Add(index);
        return true;
    }

    public List<Index2D> GetAwailableSpawnPointIndexes() {
        // Uses the cached FreeCell list, so the set of candidate places is fixed at the first
        // call. Whether each place is free and unlocked is checked again on every call.
        return AllCellsByType(typeof(FreeCell), true).Where(index => {
            var cell = (FreeCell) _cells.GetItem(index);
            return cell.IsSpawnPoint && cell.IsAvailableForCandy && !cell.IsLockedForActions;
        }).ToList();
    }

    public List<Index2D> SpawnPointsInRow(int row) {
        return GetAwailableSpawnPointIndexes().Where(index => index.y == row).ToList();
    }

    public List<Index2D> PortalEnters() {
        return AllCellsByType(typeof(FreeCell), true).Where(index => ((FreeCell) _cells.GetItem(index)).IsPortalIn).ToList();
    }

    /// <summary>
    /// Indexes whose cell, or one of its layers, is of cellType; with cash the first answer is
    /// kept for the next calls.
    /// </summary>
    public List<Index2D> AllCellsByType(Type cellType, bool cash = false) {
        // The cell itself matches cellType including subclasses, while FindChild matches a layer
        // of the exact type only.
        List<Index2D> result;
        if (cash && _cellsByTypeCash.TryGetValue(cellType, out result))
            return result;
        result = new List<Index2D>();
        ForEachIndex(index => {
            var cell = _cells.GetItem(index);
            if (cell != null && (cellType.IsInstanceOfType(cell) || cell.FindChild(cellType) != null))
                result.Add(index);
        });
        if (cash)
            _cellsByTypeCash[cellType] = result;
        return result;
    }
    #endregion

    #region Moves
    public ICandyMatcher GetMatcher(ICandy candy) {
        ICandyMatcher matcher;
        return candy != null && _matchers.TryGetValue(candy.GetType(), out matcher) ? matcher : null;
    }

    public bool IsMovable(Index2D index) {
        // An off-board index is never movable, because Contains is checked before the grids are
        // read.
        return _candies.Contains(index) && _candies.GetItem(index) != null && !_cells.GetItem(index).IsLockedForActions;
    }

    /// <summary>
    /// Swaps the candies at first and second for the player. A swap that makes a line, or that
    /// moves a jocker or two special candies, returns the state that resolves it; any other swap
    /// is undone and returns null.
    /// </summary>
    public ICandyFieldState TrySwap(Index2D first, Index2D second) {
        if (!IsMovable(first) || !IsMovable(second))
            return null;
        // Raised before the swap so that both cells' ChangeStateIndex mark this move.
        CurrentProcessingStateIndex++;
        Swap(first, second);
        // The swap is queued at once with true. A swap that makes nothing is swapped back and
        // queued again with false.
        CommandsQueue.Instance.Push(new SwitchCandiesCommand(first, second, true));

        var firstCandy = _candies.GetItem(first);
        var secondCandy = _candies.GetItem(second);
        // A jocker takes precedence over every other case. With one jocker, ActivateJocker gets
        // the other candy's index first and then the jocker's.
        if (firstCandy is JockerCandy || secondCandy is JockerCandy) {
            ActivateJocker(firstCandy is JockerCandy ? second : first, secondCandy is JockerCandy ? second : first);
            return new SpecialCandiesActivationState(this, _levelProvider);
        }
        if (firstCandy is ISpecialCandy && secondCandy is ISpecialCandy) {
            // If the pair cannot be combined, both candies fire on their own. If it can, the
            // combined candy takes the second place, the first place empties, and only the second
            // is activated.
            var aggregated = CandyAggregator.AggregateCandies(firstCandy, secondCandy);
            if (aggregated == null) {
                ActivateCandyAtIndex(first, true);
                ActivateCandyAtIndex(second, true);
                return new SpecialCandiesActivationState(this, _levelProvider);
            }
            _candies.SetItem(first, null);
            _candies.SetItem(second, aggregated);
            CommandsQueue.Instance.Push(new AggregateCandiesCommand(first, second));
            PublishTarget(aggregated is DoubleTwistCandy ? TargetType.TwistTwist
                : aggregated is DoubleCrossCandy ? TargetType.BearBear : TargetType.TwistBear);
            ActivateCandyAtIndex(second, true);
            return new SpecialCandiesActivationState(this, _levelProvider);
        }
        // The swap counts when either moved candy completes three in a row or column.
        if (ColorAt(first).HasValue && LineAt(first) || ColorAt(second).HasValue && LineAt(second))
            return new MatchCandiesState(this, _levelProvider);

        // The board is restored, but CurrentProcessingStateIndex stays raised and both cells keep
        // this move's mark.
        Swap(first, second);
        CommandsQueue.Instance.Push(new SwitchCandiesCommand(first, second, false));
        return null;
    }

    private void ActivateJocker(Index2D otherIndex, Index2D jockerIndex) {
        var jocker = (JockerCandy) _candies.GetItem(jockerIndex);
        var other = _candies.GetItem(otherIndex);
        // Two jockers merge: the other one leaves the board and the kept jocker's CandyType
        // becomes JockerCandy.
        if (other is JockerCandy) {
            _candies.SetItem(otherIndex, null);
            CommandsQueue.Instance.Push(new AggregateCandiesCommand(otherIndex, jockerIndex));
            jocker.CandyType = typeof(JockerCandy);
            PublishTarget(TargetType.JockerJocker);
        } else {
            var colored = other as BaseColoredCandy;
            // A jocker swapped with a colourless candy gets a null MatchColor; its CandyType is
            // the other candy's runtime type.
            jocker.MatchColor = colored != null ? colored.Color : (CandyColors?) null;
            jocker.CandyType = other.GetType();
            if (other is TwistCandy)
                PublishTarget(TargetType.TwistJocker);
            else if (other is CrossCandy)
                PublishTarget(TargetType.BearJocker);
        }
        ActivateCandyAtIndex(jockerIndex, true);
    }

    private static void PublishTarget(TargetType type) {
        EventsBus.Publish(new UpdateTargetsEvent(type));
    }

    private void Swap(Index2D first, Index2D second) {
        var candy = _candies.GetItem(first);
        _candies.SetItem(first, _candies.GetItem(second));
        _candies.SetItem(second, candy);
        _cells.GetItem(first).ChangeStateIndex = CurrentProcessingStateIndex;
        _cells.GetItem(second).ChangeStateIndex = CurrentProcessingStateIndex;
    }

    /// <summary>
    /// Runs the states from the given one, each handing on to the next, until the board rests.
    /// </summary>
    public void ProcessStates(ICandyFieldState state) {
        // The counter rises once per state, so cells changed in different states carry different
        // marks. Each state is destroyed right after it returns its successor.
        while (state != null) {
            CurrentProcessingStateIndex++;
            var next = state.ProcessState();
            state.OnDestroy();
            state = next;
        }
    }

    private bool LineAt(Index2D index) {
        var color = ColorAt(index);
        // Neighbours on both sides are counted without the candy itself, so a sum of 2 means three
        // in a line. For example, the same colour at x-1 and at x+1 gives 1+1.
        return color.HasValue && (RunLength(index, 1, 0) + RunLength(index, -1, 0) >= 2
                                  || RunLength(index, 0, 1) + RunLength(index, 0, -1) >= 2);
    }

    private int RunLength(Index2D index, int dx, int dy) {
        var color = ColorAt(index);
        var length = 0;
        // Expects the index to have a colour, as in each call here. Off-board and colourless
        // places give null and end the walk.
        for (var next = new Index2D(index.x + dx, index.y + dy); ColorAt(next) == color; next = new Index2D(next.x + dx, next.y + dy))
            length++;
        return length;
    }

    /// <summary>
    /// Every line of three or more; a horizontal and a vertical line that share a candy become
    /// one cross combination (L and T shapes), a line of four or five its own kind.
    /// </summary>
    public List<ICombinationInfo> FindMatches() {
        var lines = new List<LinearMatchCombinationInfo>();
        ForEachIndex(index => {
            var color = ColorAt(index);
            if (!color.HasValue)
                return;
            // A line is recorded only from its lowest-index end, so each run is listed once. For
            // example, reds at x = 2..5 give one horizontal Match4 starting at x = 2.
            if (ColorAt(new Index2D(index.x - 1, index.y)) != color && RunLength(index, 1, 0) >= 2)
                lines.Add(CreateLine(index, 1, 0, color.Value, Disposition.Horisontal));
            if (ColorAt(new Index2D(index.x, index.y - 1)) != color && RunLength(index, 0, 1) >= 2)
                lines.Add(CreateLine(index, 0, 1, color.Value, Disposition.Vertical));
        });

        var result = new List<ICombinationInfo>();
        var used = new HashSet<LinearMatchCombinationInfo>();
        foreach (var horisontal in lines.Where(line => line.CombinationDisposition == Disposition.Horisontal)) {
            // Each horizontal joins only the first unused vertical it crosses, and each vertical
            // joins at most one horizontal. Any other crossing lines stay separate.
            foreach (var vertical in lines.Where(line => line.CombinationDisposition == Disposition.Vertical && !used.Contains(line))) {
                var crossIndexes = horisontal.MatchIndexes.Intersect(vertical.MatchIndexes).ToList();
                if (crossIndexes.Count == 0)
                    continue;
                used.Add(horisontal);
                used.Add(vertical);
                // Example: a row of three and a column of three sharing a corner give a MatchCross
                // of five indexes. If either line is five or more long, the result is Match5
                // instead.
                var type = horisontal.MatchIndexes.Count >= 5 || vertical.MatchIndexes.Count >= 5
                    ? CandyCombinations.Match5 : CandyCombinations.MatchCross;
                result.Add(new CrossMatchCombinationInfo(type, horisontal.Color,
                    horisontal.MatchIndexes.Union(vertical.MatchIndexes).ToList(), crossIndexes[0]));
                break;
            }
        }
        result.AddRange(lines.Where(line => !used.Contains(line)).Cast<ICombinationInfo>());
        return result;
    }

    private LinearMatchCombinationInfo CreateLine(Index2D start, int dx, int dy, CandyColors color, Disposition disposition) {
        var indexes = new List<Index2D>();
        // RunLength counts the candies after start, so i from 0 through it covers the whole run. A
        // run of six or more is still typed Match5.
        for (var i = 0; i <= RunLength(start, dx, dy); i++)
            indexes.Add(new Index2D(start.x + dx * i, start.y + dy * i));
        var type = indexes.Count == 3 ? CandyCombinations.Match3
            : indexes.Count == 4 ? CandyCombinations.Match4 : CandyCombinations.Match5;
        return new LinearMatchCombinationInfo(type, color, indexes, disposition);
    }

    /// <summary>
    /// Every pair of neighbours whose swap would make a line, or that holds a jocker or two
    /// special candies.
    /// </summary>
    public List<KeyValuePair<Index2D, Index2D>> FindPossibleMoves() {
        var result = new List<KeyValuePair<Index2D, Index2D>>();
        ForEachIndex(index => {
            // Only the neighbour at x+1 and the one at y+1 are tried, so each adjacent pair is
            // checked exactly once.
            foreach (var other in new[] {new Index2D(index.x + 1, index.y), new Index2D(index.x, index.y + 1)}) {
                if (!IsMovable(index) || !IsMovable(other))
                    continue;
                var first = _candies.GetItem(index);
                var second = _candies.GetItem(other);
                var isMove = first is JockerCandy || second is JockerCandy || first is ISpecialCandy && second is ISpecialCandy;
                // The trial swap is made straight in _candies and undone before the next pair, so
                // no command is queued and no ChangeStateIndex changes.
                if (!isMove) {
                    _candies.SetItem(index, second);
                    _candies.SetItem(other, first);
                    isMove = LineAt(index) || LineAt(other);
                    _candies.SetItem(index, first);
                    _candies.SetItem(other, second);
                }
                if (isMove)
                    result.Add(new KeyValuePair<Index2D, Index2D>(index, other));
            }
        });
        return result;
    }

    private void OnCheckCombinations(IEvent @event) {
        var callback = ((CheckCombinationsEvent) @event).Callback;
        if (callback != null)
            callback(FindPossibleMoves());
    }

    /// <summary>
    /// Shuffles the movable candies until the board has no line and at least one move, and
    /// queues the new places.
    /// </summary>
    public void Mix(bool isBoosterMixing = false) {
        var indexes = new List<Index2D>();
        ForEachIndex(index => {
            // Fruits and candies on locked cells keep their places; the other candies are shuffled
            // only among their own indexes.
            if (IsMovable(index) && !(_candies.GetItem(index) is IFruit))
                indexes.Add(index);
        });
        var candies = indexes.Select(index => _candies.GetItem(index)).ToList();
        for (var attempt = 0; attempt < 100; attempt++) {
            // Ordering by Random.value gives a new random order on each attempt.
            var shuffled = candies.OrderBy(candy => Random.value).ToList();
            for (var i = 0; i < indexes.Count; i++)
                _candies.SetItem(indexes[i], shuffled[i]);
            if (FindMatches().Count == 0 && FindPossibleMoves().Count > 0)
                break;
            // After 50 failed attempts, the plain candies are recoloured before each further
            // attempt, while time bonuses and special candies keep their kind. After 100 attempts,
            // the last arrangement stays.
            if (attempt >= 50)
                candies = candies.Select(candy => candy is OrdynaryCandy && !((OrdynaryCandy) candy).WithBonusTime
                    ? new OrdynaryCandy(CandyColorHelper.GetRandomColor()) : candy).ToList();
        }
        var command = new MixingCandiesCommand {IsBoosterMixing = isBoosterMixing};
        // The command lists every shuffled index with its final candy, including indexes whose
        // candy did not change.
        indexes.ForEach(index => command.Add(index, _candies.GetItem(index)));
        CommandsQueue.Instance.Push(command);
    }
    #endregion

    public void ForEachIndex(Action<Index2D> action) {
        // x is the outer loop and y the inner one; CreateStartCandy relies on this order.
        for (var x = 0; x < FieldSettings.Width; x++)
            for (var y = 0; y < FieldSettings.Height; y++)
                action(new Index2D(x, y));
    }
}
