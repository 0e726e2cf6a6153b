/*
 * The constructor builds the target list once from the level metadata: first the move or time
 * limit, then the targets of the game mode. It also subscribes to EventsBus. After that,
 * UpdateTargetsEvent changes target values, and LastTargetEvent is published once when every item
 * target is done. ProcessTime subtracts the frame's Time.deltaTime on each call, and
 * ProcessGameState reads the outcome. Destroy takes the handlers off the static bus, which
 * otherwise keeps them.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// The level's rules: its targets by game mode, its move or time limit, and when it is won or
/// lost. It follows UpdateTargetsEvent to count the targets down.
/// </summary>
public class GameStateController : IGameStateController {
    private readonly LevelModel _levelModel;
    private readonly LevelStats _levelStats;
    private readonly IScoreActionsHub _actionsHub;
    private readonly List<Target> _targets = new List<Target>();
    private bool _isPaused;
    private bool _wrongTimeMode;
    private bool _targetsReached;

    public int MovesLeft;

    public GameStateController(LevelModel levelModel, LevelStats levelStats, IScoreActionsHub actionsHub) {
        _levelModel = levelModel;
        _levelStats = levelStats;
        _actionsHub = actionsHub;
        // MovesLeft is set from MoveLimit even on timed levels, where OnUserAction never changes
        // it.
        MovesLeft = levelModel.Metadata.MoveLimit;
        InitTargets();
        EventsBus.AddEventListener(typeof(UpdateTargetsEvent), OnUpdateTargets);
        EventsBus.AddEventListener(typeof(PauseGameTimerEvent), OnPauseGameTimer);
    }

    public List<Target> Targets {
        get { return _targets; }
    }

    private LevelMetadata Metadata {
        get { return _levelModel.Metadata; }
    }

    private void InitTargets() {
        // The limit always comes first, at index 0; IsItemTarget keeps it out of TargetsReached.
        _targets.Add(Metadata.IsTimeLimitedLevel
            ? new Target(TargetType.Time, Metadata.TimeLimit) : new Target(TargetType.Turn, Metadata.MoveLimit));
        switch (Metadata.GameMode) {
            case GameMode.Classic:
                // Classic reads ScoreTargets[0], so the level must list at least one score; an
                // empty list throws here.
                _targets.Add(new Target(TargetType.Score, Metadata.ScoreTargets[0]));
                break;
            case GameMode.LightUp:
                AddTarget(TargetType.Jelly, CountLayers<JellyCell>());
                AddTarget(TargetType.JellyStars, CountLayers<StarJellyCell>());
                break;
            case GameMode.DropDown:
                AddTarget(TargetType.Blackberry, Metadata.BlackberryCount);
                AddTarget(TargetType.Watermelon, Metadata.WatermelonsCount);
                break;
            case GameMode.Order:
                // A null order list counts as empty. Two order items of one type give two targets,
                // but OnUpdateTargets changes only the first.
                foreach (var item in Metadata.ItemsToOrder ?? new ItemMetadata[0]) {
                    var type = OrderTarget(item.Id);
                    if (type.HasValue)
                        AddTarget(type.Value, item.Quantity);
                }
                break;
        }
    }

    private void AddTarget(TargetType type, int value) {
        // A zero count adds no target; a level with no jelly, for example, has no Jelly target to
        // wait for.
        if (value > 0)
            _targets.Add(new Target(type, value));
    }

    private int CountLayers<T>() {
        var count = 0;
        foreach (var column in Metadata.CellsMap) {
            foreach (var cell in column) {
                // Only JellyCell and StarJellyCell are recognised; any other T counts 0.
                if (typeof(T) == typeof(JellyCell) && cell.IsJelly || typeof(T) == typeof(StarJellyCell) && cell.IsJellyStar)
                    count++;
            }
        }
        return count;
    }

    private bool IsItemTarget(Target target) {
        return target.Type != TargetType.Time && target.Type != TargetType.Turn && target.Type != TargetType.Score;
    }

    /// <summary>
    /// True when every item target is collected, and in Classic mode the first score target is
    /// reached.
    /// </summary>
    public bool TargetsReached {
        get {
            // All is true on an empty sequence, so with no item targets only Classic's score check
            // can fail.
            return _targets.Where(IsItemTarget).All(target => target.Value <= 0)
                   && (Metadata.GameMode != GameMode.Classic || _actionsHub.Score >= Metadata.ScoreTargets[0]);
        }
    }

    private void OnUpdateTargets(IEvent @event) {
        var update = (UpdateTargetsEvent) @event;
        var index = _targets.FindIndex(target => target.Type == update.Type);
        if (index < 0)
            return;
        // For example, a value of 3 with Delta -1 becomes 2, and a value of 1 with Delta -5 is
        // clamped to 0.
        _targets[index] = new Target(update.Type, Mathf.Max(0, _targets[index].Value + update.Delta));
        // _targetsReached limits LastTargetEvent to a single publish; Classic never sends it.
        if (!_targetsReached && Metadata.GameMode != GameMode.Classic && TargetsReached) {
            _targetsReached = true;
            // This runs inside a delivery, so EventsBus queues the publish until the current
            // event's handlers finish.
            EventsBus.Publish(new LastTargetEvent(true));
        }
    }

    private void OnPauseGameTimer(IEvent @event) {
        _isPaused = ((PauseGameTimerEvent) @event).IsPaused;
    }

    public void Destroy() {
        // Method-group delegates for the same instance and method compare equal, so these removals
        // match the handlers added in the constructor.
        EventsBus.RemoveEventListener(OnUpdateTargets);
        EventsBus.RemoveEventListener(OnPauseGameTimer);
    }

    /// <summary>
    /// Counts a move the player made.
    /// </summary>
    public void OnUserAction() {
        _levelStats.CandyMoves++;
        if (Metadata.IsTimeLimitedLevel)
            return;
        // MovesLeft may drop below zero; ProcessGameState treats any value at or under zero as the
        // end.
        MovesLeft--;
        EventsBus.Publish(new PlayerMovesCountChangedEvent(MovesLeft));
    }

    public void AddMoves(int moves) {
        MovesLeft += moves;
        EventsBus.Publish(new PlayerMovesCountChangedEvent(MovesLeft));
    }

    /// <summary>
    /// Won when the targets are collected (Classic: when the limit ends with the first score
    /// target reached), lost when the limit ends first; a status already decided stays.
    /// </summary>
    public GameState ProcessGameState() {
        if (_levelStats.GameStatus != GameState.Playing)
            return _levelStats.GameStatus;
        var limitIsOver = Metadata.IsTimeLimitedLevel ? _levelModel.ControllerTimeLeft <= 0 : MovesLeft <= 0;
        if (Metadata.GameMode != GameMode.Classic && TargetsReached)
            return GameState.Win;
        if (limitIsOver)
            return TargetsReached ? GameState.Win : GameState.Lose;
        return GameState.Playing;
    }

    /// <summary>
    /// Runs the time of a timed level down while the game is not paused, and tells when fewer
    /// than WrongGameTime seconds are left.
    /// </summary>
    public void ProcessTime() {
        if (!Metadata.IsTimeLimitedLevel || _isPaused || _levelStats.GameStatus != GameState.Playing)
            return;
        // Both clocks fall by the frame time and stop at zero; only ControllerTimeLeft drives the
        // outcome and the warning.
        _levelModel.ControllerTimeLeft = Mathf.Max(0f, _levelModel.ControllerTimeLeft - Time.deltaTime);
        _levelModel.ViewTimeLeft = Mathf.Max(0f, _levelModel.ViewTimeLeft - Time.deltaTime);
        var wrongTimeMode = _levelModel.ControllerTimeLeft < FieldSettings.WrongGameTime;
        // The event goes out only when the mode flips: once as the time drops under WrongGameTime,
        // and again if it rises above.
        if (wrongTimeMode != _wrongTimeMode) {
            _wrongTimeMode = wrongTimeMode;
            EventsBus.Publish(new WrongTimeModeEnabledEvent(wrongTimeMode));
        }
    }

    public static TargetType ColorTarget(CandyColors color) {
        switch (color) {
            case CandyColors.Red: return TargetType.RedCandy;
            case CandyColors.Blue: return TargetType.BlueCandy;
            case CandyColors.Green: return TargetType.GreenCandy;
            case CandyColors.Violet: return TargetType.PurpleCandy;
            case CandyColors.Yellow: return TargetType.YellowCandy;
            // Any color not listed maps to OrangeCandy.
            default: return TargetType.OrangeCandy;
        }
    }

    public static TargetType? CellTarget(ICell cell) {
        // The first matching type wins, so StarJellyCell is tested before JellyCell.
        if (cell is StarJellyCell) return TargetType.JellyStars;
        if (cell is JellyCell) return TargetType.Jelly;
        if (cell is IceCell) return TargetType.Ice;
        if (cell is PopcornCell) return TargetType.Popcorn;
        if (cell is CannonLockCell) return TargetType.Locks;
        return null;
    }

    /// <summary>
    /// The target of an order item (OrderTypesBinary); COLOR_ANY has none.
    /// </summary>
    public static TargetType? OrderTarget(int itemId) {
        switch (itemId) {
            case OrderTypesBinary.COLOR_ANY: return null;
            case OrderTypesBinary.TWIST: return TargetType.Twist;
            case OrderTypesBinary.BEAR: return TargetType.Bear;
            case OrderTypesBinary.JOKER: return TargetType.Jocker;
            case OrderTypesBinary.TWIST_TWIST: return TargetType.TwistTwist;
            case OrderTypesBinary.TWIST_BEAR: return TargetType.TwistBear;
            case OrderTypesBinary.TWIST_JOKER: return TargetType.TwistJocker;
            case OrderTypesBinary.BEAR_BEAR: return TargetType.BearBear;
            case OrderTypesBinary.BEAR_JOKER: return TargetType.BearJocker;
            case OrderTypesBinary.JOKER_JOKER: return TargetType.JockerJocker;
            // Other ids are colors offset by one: id n maps to the CandyColors value n - 1.
            default: return ColorTarget((CandyColors) (itemId - 1));
        }
    }
}
