/*
 * Runs one level from the component StartLevel creates. Init fills the shared models and the
 * board, pushes the build commands and subscribes to the bus; OnDestroy unsubscribes and tears the
 * board down. Each frame Update advances the clock, and once the view is idle it checks for an
 * end, asks for a combinations check when _checkCombinations is set, and shows a hint after a
 * quiet spell. Moves and boosters come as bus events; a made move runs AfterUserAction, and Finish
 * records the result, with PublishFinish retried each frame until the view is idle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The level being played. The board's view starts it for AppModel.LevelModel through StartLevel
/// and then takes the board's commands off CommandsQueue. It builds the board, reports the
/// targets, turns MoveActionEvent and ApplyBoosterEvent into board changes, runs the level's
/// time, finds hints or reshuffles, and decides the end (EndGameCommand, LevelFinishedEvent).
/// Whatever must wait for the view's animations waits while viewHasActiveWork says so; with no
/// view it never waits.
/// </summary>
public class LevelController : MonoBehaviour, ILevelProvider {
    private LevelModel _levelModel;
    private Func<bool> _viewHasActiveWork;
    private CandyField _field;
    private ScoreActionsHub _actionsHub;
    private GameStateController _gameStateController;
    private LevelStats _levelStats;
    private int _levelId;
    /// <summary>
    /// Pairs of indexes from the last combinations check; null until the first answer, and a hint
    /// is only drawn from a non-empty list.
    /// </summary>
    private List<KeyValuePair<Index2D, Index2D>> _possibleMoves;
    /// <summary>
    /// The two cells of the hint on screen; null while none is shown, which lets Update start
    /// another.
    /// </summary>
    private List<Index2D> _hint;
    /// <summary>
    /// Seconds counted by Update since the last check, action or hidden hint; a hint starts once it
    /// reaches FieldSettings.CheckCombinationsTimeout.
    /// </summary>
    private float _idleTime;
    /// <summary>
    /// Set at the start, after a move and after a booster; Update clears it and publishes one
    /// CheckCombinationsEvent when the view is idle.
    /// </summary>
    private bool _checkCombinations;
    /// <summary>
    /// Once set, Update only tries to publish the end.
    /// </summary>
    private bool _isFinished;
    /// <summary>
    /// Keeps LevelFinishedEvent to one publish per finish.
    /// </summary>
    private bool _finishPublished;
    /// <summary>
    /// A bomb blast makes a loss final: a later booster can't reopen the level.
    /// </summary>
    private bool _bombBlasted;

    /// <summary>
    /// Starts levelModel's level on a new object of the scene and queues AddCellsCommand and
    /// AddCandiesCommand for the view to build the board from.
    /// </summary>
    public static LevelController StartLevel(LevelModel levelModel, Func<bool> viewHasActiveWork = null) {
        // A component on its own GameObject, so Update and OnDestroy are called on it each frame
        // and at teardown.
        var controller = new GameObject("LevelController").AddComponent<LevelController>();
        controller.Init(levelModel, viewHasActiveWork);
        return controller;
    }

    public LevelModel LevelModel { get { return _levelModel; } }
    public LevelStats LevelStats { get { return _levelStats; } }
    public IScoreActionsHub ActionsHub { get { return _actionsHub; } }
    public IGameStateController GameStateController { get { return _gameStateController; } }
    public CandyField Field { get { return _field; } }
    public int MovesLeft { get { return _gameStateController.MovesLeft; } }

    private bool ViewIsBusy {
        // With no callback the view never counts as busy.
        get { return _viewHasActiveWork != null && _viewHasActiveWork(); }
    }

    private void Init(LevelModel levelModel, Func<bool> viewHasActiveWork) {
        // Also stored globally, for code such as the jocker matcher that reads
        // AppModel.LevelModel.
        _levelModel = AppModel.LevelModel = levelModel;
        _viewHasActiveWork = viewHasActiveWork;
        var metadata = levelModel.Metadata;
        // A non-numeric id falls back to GameplaySettings.Level.
        if (!int.TryParse(metadata.Id, out _levelId))
            _levelId = GameplaySettings.Level;
        CandyColorHelper.SetupRandomGenerationPolicy(ColorGenerationPolicyFactory.GetPolicy(_levelId));
        Statistic.LevelStarted(_levelId, CandyColorHelper.ActivePolicy.Name);

        _levelStats = new LevelStats();
        GameplaySettings.CurrentLevelResult = _levelStats;
        _actionsHub = new ScoreActionsHub();
        levelModel.GameIsEnding = false;
        levelModel.PopcornsOnFieldCount = 0;
        levelModel.TimeBonusesCountAtScene = 0;
        // The limit grows by the saved bonus factor: 60 seconds with a factor of 0.25 gives 75.
        levelModel.TimeLeft = metadata.TimeLimit * (1f + TimeLevelsPrefs.GetBonusTimeFactor(_levelId));
        levelModel.StartLevelTime = Time.time;
        // Cleared before the build commands are pushed, so nothing queued earlier reaches the view
        // ahead of the new board.
        CommandsQueue.Instance.Clear();

        _gameStateController = new GameStateController(levelModel, _levelStats, _actionsHub);
        _field = new CandyField(metadata, this);
        EventsBus.Publish(new InitTargetsEvent(_gameStateController.Targets));
        // Runs before the candies are collected, so AddCandiesCommand already carries the bought
        // candies.
        ApplyStartBonuses(levelModel.Bonuses);

        var cells = new AddCellsCommand();
        var candies = new AddCandiesCommand();
        _field.ForEachIndex(index => {
            if (_field.Cells.GetItem(index) != null)
                cells.Add(index, _field.Cells.GetItem(index));
            if (_field.Candies.GetItem(index) != null)
                candies.Add(index, _field.Candies.GetItem(index));
        });
        CommandsQueue.Instance.Push(cells);
        CommandsQueue.Instance.Push(candies);

        // Subscribed once the board exists; OnDestroy removes all three.
        EventsBus.AddEventListener(typeof(MoveActionEvent), OnMoveAction);
        EventsBus.AddEventListener(typeof(ApplyBoosterEvent), OnApplyBooster);
        EventsBus.AddEventListener(typeof(HideHintEvent), OnHideHint);
        // The first idle frame asks for the board's possible moves.
        _checkCombinations = true;
    }

    /// <summary>
    /// The boosters bought before the level: a jocker, a cross or a twist in place of ordinary
    /// candies, and more moves or time.
    /// </summary>
    private void ApplyStartBonuses(ActivatedBonuses bonuses) {
        // The shuffled ordinary cells: each bonus takes the next one, so no two share a cell, and
        // a bonus finding none left is dropped.
        var places = OrdinaryCandiesIndexes();
        Action<Func<CandyColors, ICandy>> place = create => {
            if (places.Count == 0)
                return;
            var index = places[0];
            places.RemoveAt(0);
            // The new candy gets the replaced candy's colour; the jocker's factory ignores it.
            _field.Candies.SetItem(index, create(((OrdynaryCandy) _field.Candies.GetItem(index)).Color));
        };
        if (bonuses.Jocker)
            place(color => new JockerCandy());
        if (bonuses.Cross)
            place(color => new CrossCandy(color));
        if (bonuses.Twist)
            place(color => new TwistCandy(color, Random.value < 0.5f ? Disposition.Horisontal : Disposition.Vertical));
        if (bonuses.BonusResource) {
            // On timed levels TimeLeft becomes ControllerTimeLeft plus the bonus; on move levels
            // moves are added instead.
            if (_levelModel.Metadata.IsTimeLimitedLevel)
                _levelModel.TimeLeft = _levelModel.ControllerTimeLeft + BoostersValues.BoosterBonusTime;
            else
                _gameStateController.AddMoves(BoostersValues.BoosterBonusMoves);
        }
    }

    private List<Index2D> OrdinaryCandiesIndexes() {
        var result = new List<Index2D>();
        _field.ForEachIndex(index => {
            var candy = _field.Candies.GetItem(index) as OrdynaryCandy;
            // Bonus-time candies and cells that can't move are left out, so no booster or win
            // twist replaces them.
            if (candy != null && !candy.WithBonusTime && _field.IsMovable(index))
                result.Add(index);
        });
        // A random sort key shuffles the list.
        return result.OrderBy(index => Random.value).ToList();
    }

    private void Update() {
        if (_field == null)
            return;
        if (_isFinished) {
            PublishFinish();
            return;
        }
        // The clock keeps running while the view animates; everything below waits for it.
        _gameStateController.ProcessTime();
        if (ViewIsBusy)
            return;

        var state = _gameStateController.ProcessGameState();
        if (state != GameState.Playing) {
            Finish(state);
            return;
        }

        if (_checkCombinations) {
            _checkCombinations = false;
            // Zeroed so the hint's timeout counts from this check.
            _idleTime = 0f;
            EventsBus.Publish(new CheckCombinationsEvent(OnCombinationsChecked));
        }
        _idleTime += Time.deltaTime;
        // At most one hint at a time, chosen at random among the known moves.
        if (_hint == null && _possibleMoves != null && _possibleMoves.Count > 0 && _idleTime >= FieldSettings.CheckCombinationsTimeout) {
            var move = _possibleMoves[Random.Range(0, _possibleMoves.Count)];
            _hint = new List<Index2D> {move.Key, move.Value};
            CommandsQueue.Instance.Push(new HintStartCommand(_hint));
        }
    }

    /// <summary>
    /// With no move left the board is reshuffled.
    /// </summary>
    private void OnCombinationsChecked(List<KeyValuePair<Index2D, Index2D>> possibleMoves) {
        _possibleMoves = possibleMoves;
        if (possibleMoves.Count > 0)
            return;
        // If the mixed board still has no move, _possibleMoves stays empty and no hint shows until
        // the next check.
        _field.Mix();
        _possibleMoves = _field.FindPossibleMoves();
    }

    private void StopHint() {
        // Reset even when no hint is shown, so any action postpones the next one.
        _idleTime = 0f;
        if (_hint == null)
            return;
        CommandsQueue.Instance.Push(new HintStopCommand(_hint));
        _hint = null;
    }

    /// <summary>
    /// Whatever hid the hint (a touch, a tutorial, its stop), the next one comes after the idle time.
    /// </summary>
    private void OnHideHint(IEvent @event) {
        _idleTime = 0f;
        _hint = null;
    }

    private void OnMoveAction(IEvent @event) {
        var moveEvent = (MoveActionEvent) @event;
        var result = false;
        // The target may lie off the board; the Contains checks below refuse such a move.
        var target = Index2DUtility.GetIndexFromDirection(moveEvent.MovedCandyIndex, moveEvent.Direction);
        // The state is asked again here, so a move made after the end is reached but before Update
        // calls Finish is refused.
        if (!_isFinished && _gameStateController.ProcessGameState() == GameState.Playing && _field.Cells.Contains(moveEvent.MovedCandyIndex) && _field.Cells.Contains(target)) {
            StopHint();
            // Null means the swap was refused: nothing changes and the result stays false.
            var state = _field.TrySwap(moveEvent.MovedCandyIndex, target);
            if (state != null) {
                result = true;
                _actionsHub.ResetScoreMultiplier();
                _gameStateController.OnUserAction();
                _field.ProcessStates(state);
                AfterUserAction();
            }
        }
        // The caller always hears back, with true only for a swap that was made.
        if (moveEvent.ResultCallback != null)
            moveEvent.ResultCallback(result);
    }

    private void OnApplyBooster(IEvent @event) {
        var boosterEvent = (ApplyBoosterEvent) @event;
        var isTimeLimited = _levelModel.Metadata.IsTimeLimitedLevel;
        var applied = false;
        // The 25 boosters may still be applied after the end, to continue a lost level.
        var lastChance = boosterEvent.Booster == Boosters.Time25 || boosterEvent.Booster == Boosters.Moves25;
        // A tap on a square with no cell applies nothing; WindowGame hands on no tap outside the board.
        var onCell = boosterEvent.TargetIndex.HasValue && _field.Cells.GetItem(boosterEvent.TargetIndex.Value) != null;
        if (!_isFinished || lastChance) {
            switch (boosterEvent.Booster) {
                case Boosters.Mixer:
                    applied = onCell && MixerBooster.Apply(_field, boosterEvent.TargetIndex.Value);
                    break;
                case Boosters.Manipulator:
                    if (!onCell)
                        break;
                    ICandyFieldState nextState = null;
                    applied = ManipulatorBooster.Apply(_field, boosterEvent.TargetIndex.Value, new MatchCandiesState(_field, this), this, ref nextState);
                    if (applied)
                        _field.ProcessStates(nextState);
                    break;
                case Boosters.Time:
                case Boosters.Time25:
                    // Time is ignored on move levels and moves on timed levels; applied then stays
                    // false and the callback gets false.
                    if (!isTimeLimited)
                        break;
                    var time = boosterEvent.IsFreeFromAd ? BoostersValues.FreeBoosterBonusTime : BoostersValues.BoosterBonusTime;
                    _levelModel.ControllerTimeLeft += time;
                    CommandsQueue.Instance.Push(new ChangeTimeCommand(time));
                    applied = true;
                    break;
                case Boosters.Moves:
                case Boosters.Moves25:
                    if (isTimeLimited)
                        break;
                    _gameStateController.AddMoves(boosterEvent.IsFreeFromAd ? BoostersValues.FreeBoosterBonusMoves : BoostersValues.BoosterBonusMoves);
                    applied = true;
                    break;
            }
        }
        if (applied) {
            StopHint();
            _checkCombinations = true;
            // A booster after a loss reopens the level, so Update checks the state again; not
            // after a bomb blast.
            if (_isFinished && _levelStats.GameStatus == GameState.Lose && !_bombBlasted) {
                _isFinished = false;
                _levelStats.GameStatus = GameState.Playing;
                _levelModel.GameIsEnding = false;
            }
        }
        if (boosterEvent.Callback != null)
            boosterEvent.Callback(applied);
    }

    /// <summary>
    /// What a move sets going once the board rests: bombs count down, popcorn grows when none was
    /// broken, free cannons shoot jelly.
    /// </summary>
    private void AfterUserAction() {
        _field.ForEachIndex(index => {
            var bomb = _field.Candies.GetItem(index) as BombCandy;
            // A bomb whose CreationMoveCount is not below CandyMoves doesn't count down on this
            // move.
            if (bomb == null || bomb.CreationMoveCount >= _levelStats.CandyMoves)
                return;
            bomb.Timer--;
            CommandsQueue.Instance.Push(new UpdateBombTimerCommand(index, bomb.Timer));
            // At zero the bomb blasts and the level is lost.
            if (bomb.Timer > 0)
                return;
            CommandsQueue.Instance.Push(new BlastBombCommand(index));
            _bombBlasted = true;
            _levelStats.GameStatus = GameState.Lose;
        });

        // Popcorn grows only after a move that removed none; the flag is cleared below for the
        // next move.
        if (!_field.PopcornRemoved) {
            var sources = _field.AllCellsByType(typeof(PopcornCell)).Concat(_field.AllCellsByType(typeof(PopcornPecsCell)));
            // Neighbours of every popcorn cell, each once, that are free for a layer; one of them
            // at random gets new popcorn.
            var places = sources.SelectMany(Neighbours).Distinct().Where(IsFreeForLayer).ToList();
            if (places.Count > 0) {
                var index = places[Random.Range(0, places.Count)];
                var popcorn = new PopcornCell();
                _field.Cells.GetItem(index).AddChild(popcorn);
                _levelModel.PopcornsOnFieldCount++;
                CommandsQueue.Instance.Push(new SpawnCellCommand(index, popcorn));
            }
        }
        _field.PopcornRemoved = false;

        // Each cannon with no lock shoots one jelly onto a random free cell anywhere; once none is
        // free, the remaining cannons don't fire.
        foreach (var cannon in _field.AllCellsByType(typeof(FreeCell), true)) {
            var cell = _field.Cells.GetItem(cannon) as FreeCell;
            if (!cell.IsCannon || cell.FindChild(typeof(CannonLockCell)) != null)
                continue;
            var places = new List<Index2D>();
            _field.ForEachIndex(index => {
                if (IsFreeForLayer(index))
                    places.Add(index);
            });
            if (places.Count == 0)
                break;
            var target = places[Random.Range(0, places.Count)];
            var jelly = new JellyCell();
            _field.Cells.GetItem(target).AddChild(jelly);
            CommandsQueue.Instance.Push(new CannonSpawnCellCommand(cannon, target, jelly));
            // The jelly target grows by one for each jelly shot.
            EventsBus.Publish(new UpdateTargetsEvent(TargetType.Jelly, 1));
        }
        _checkCombinations = true;
    }

    /// <summary>
    /// May yield indexes off the board; IsFreeForLayer checks Contains before reading a cell.
    /// </summary>
    private static IEnumerable<Index2D> Neighbours(Index2D index) {
        yield return new Index2D(index.x - 1, index.y);
        yield return new Index2D(index.x + 1, index.y);
        yield return new Index2D(index.x, index.y - 1);
        yield return new Index2D(index.x, index.y + 1);
    }

    private bool IsFreeForLayer(Index2D index) {
        var cell = _field.Cells.Contains(index) ? _field.Cells.GetItem(index) as FreeCell : null;
        // Free means a FreeCell that is no cannon, has no child layer and holds an ordinary candy.
        return cell != null && !cell.IsCannon && cell.GetChild == null && _field.Candies.GetItem(index) is OrdynaryCandy;
    }

    /// <summary>
    /// Ends the level: a win first turns the moves (or each BonusWinTwistForSeconds seconds) left
    /// into bonus twists that go off; then the result is kept and EndGameCommand queued.
    /// </summary>
    private void Finish(GameState state) {
        StopHint();
        // Runs before the score is read below, so the score comes from the hub after the bonus.
        if (state == GameState.Win)
            PlayWinBonus();
        _levelStats.GameStatus = state;
        _levelModel.GameIsEnding = true;
        _isFinished = true;
        _finishPublished = false;
        var score = _actionsHub.Score;
        // Stars count the score targets reached, at least one on a win: targets 1000, 2000 and
        // 3000 with 2500 points give 2, and 500 points still give 1; a loss gives 0.
        var stars = state == GameState.Win ? Mathf.Max(1, _levelModel.Metadata.ScoreTargets.Count(target => score >= target)) : 0;
        GameplaySettings.TotalScore = score;
        GameplaySettings.Stars = stars;
        GameplaySettings.CurrentLevelResult = _levelStats;
        // Only a win clears the saved bonus time factor.
        if (state == GameState.Win)
            TimeLevelsPrefs.ClearBonusTimeFactor(_levelId);
        CommandsQueue.Instance.Push(new EndGameCommand(_levelStats, score));
        // Publishes at once if the view is idle; otherwise Update retries each frame.
        PublishFinish();
    }

    private void PublishFinish() {
        if (_finishPublished || ViewIsBusy)
            return;
        _finishPublished = true;
        EventsBus.Publish(new LevelFinishedEvent(GameplaySettings.TotalScore, GameplaySettings.Stars));
    }

    private void PlayWinBonus() {
        // Timed levels get one twist per BonusWinTwistForSeconds whole seconds left: 25 seconds at
        // 10 per twist gives 2.
        var twists = _levelModel.Metadata.IsTimeLimitedLevel
            ? (int) (_levelModel.ControllerTimeLeft / FieldSettings.BonusWinTwistForSeconds)
            : _gameStateController.MovesLeft;
        if (twists <= 0)
            return;
        var places = OrdinaryCandiesIndexes();
        var changeCommand = new ChangeCandiesCommand();
        var scoreCommand = new AddScoreCommand();
        // Take caps the twists at the ordinary cells available.
        foreach (var index in places.Take(twists)) {
            var twist = new TwistCandy(((OrdynaryCandy) _field.Candies.GetItem(index)).Color,
                Random.value < 0.5f ? Disposition.Horisontal : Disposition.Vertical) {IsBonus = true};
            _field.Candies.SetItem(index, twist);
            changeCommand.Append(index, twist);
            scoreCommand.Append(index, _actionsHub.OnBonusTwistCreated());
            _field.ActivateCandyAtIndex(index);
        }
        _actionsHub.FinishTwistFreeCellsBonus(places.Count, twists);
        // Moves are zeroed even when no cell took a twist.
        _gameStateController.MovesLeft = 0;
        if (changeCommand.CandiesToChange.Count == 0)
            return;
        // The change, then the score, then the twists' activation.
        CommandsQueue.Instance.Push(changeCommand);
        CommandsQueue.Instance.Push(scoreCommand);
        _field.ProcessStates(new SpecialCandiesActivationState(_field, this));
    }

    private void OnDestroy() {
        EventsBus.RemoveEventListener(OnMoveAction);
        EventsBus.RemoveEventListener(OnApplyBooster);
        EventsBus.RemoveEventListener(OnHideHint);
        // The null checks cover a component destroyed before Init ran.
        if (_field != null)
            _field.Destroy();
        if (_gameStateController != null)
            _gameStateController.Destroy();
    }
}
