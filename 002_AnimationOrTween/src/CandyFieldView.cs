using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board's view in the game scene. It starts the level for AppModel.LevelModel and plays the
/// model's commands off CommandsQueue one after another, each as its work (cells, candies, moves,
/// effects, hints); the model waits while HasActiveWork. A FieldBackBuilder beside it builds the
/// cells' backs and borders.
/// </summary>
public class CandyFieldView : MonoBehaviour, ICandyFieldView
{
	private static CandyFieldView _instance;

	private readonly Matrix2D<ICandyView> _candyViews = new Matrix2D<ICandyView>(FieldSettings.Width, FieldSettings.Height);
	private readonly Matrix2D<ICellView> _cellViews = new Matrix2D<ICellView>(FieldSettings.Width, FieldSettings.Height);
	private readonly List<ICandyView> _hinted = new List<ICandyView>();
	private IFieldWork _work;

	public Matrix2D<ICandyView> CandyViews
	{
		get { return _candyViews; }
	}

	public Matrix2D<ICellView> CellViews
	{
		get { return _cellViews; }
	}

	public Vector2 FieldDimensions
	{
		get { return new Vector2(FieldSettings.Width, FieldSettings.Height); }
	}

	public bool HasActiveWork
	{
		get { return _work != null || !CommandsQueue.Instance.IsFree; }
	}

	/// <summary>
	/// A cell is free when it has a back, that is any cell but a blocked one; out of the field none
	/// is.
	/// </summary>
	public bool CellIsFree(int x, int y)
	{
		return _cellViews.Contains(x, y) && _cellViews.GetItem(x, y) != null;
	}

	private void Awake()
	{
		_instance = this;
		EventsBus.AddEventListener(typeof(HideHintEvent), OnHideHint);
	}

	private void Start()
	{
		LevelController.StartLevel(AppModel.LevelModel, () => HasActiveWork);
	}

	private void Update()
	{
		if (_work != null)
			_work.ProcessWork();
		while (_work == null || _work.IsDone)
		{
			if (_work != null)
				_work.CloseWork();
			_work = null;
			if (CommandsQueue.Instance.IsFree)
				return;
			_work = CreateWork(this, CommandsQueue.Instance.Pop());
		}
	}

	private void OnDestroy()
	{
		EventsBus.RemoveEventListener(OnHideHint);
		if (_instance == this)
			_instance = null;
	}

	/// <summary>
	/// Pulses the candies at the indexes until the hint is hidden.
	/// </summary>
	public void OnShowHint(List<Index2D> hint)
	{
		OnHideHint(null);
		foreach (var index in hint)
		{
			var view = _candyViews.GetItem(index);
			if (view == null)
				continue;
			new HintTween().Start(view, GameTweenManager.Instance.LinearCurve);
			_hinted.Add(view);
		}
	}

	private void OnHideHint(IEvent @event)
	{
		foreach (var view in _hinted)
			if (view.gameObject != null)
				new HintTween().Stop(view, GameTweenManager.Instance.LinearCurve);
		_hinted.Clear();
	}

	/// <summary>
	/// Gives the candies' views back to the pool before the game scene goes.
	/// </summary>
	public static void FreeField()
	{
		if (_instance == null)
			return;
		_instance._candyViews.ForEach((x, y, view) => {
			if (view != null)
				view.DestroyCandy(false);
			_instance._candyViews.SetItem(x, y, null);
		});
	}

	public static IFieldWork CreateWork(ICandyFieldView fieldView, ICommand command)
	{
		switch (command)
		{
			case ParallelCommand c: return new ParallelWork(fieldView, c);
			case AddCellsCommand c: return new AddCellsWork(fieldView, c);
			case AddCandiesCommand c: return new AddCandiesWork(fieldView, c);
			case SwitchCandiesCommand c: return new SwitchCandiesWork(fieldView, c);
			case AggregateCandiesCommand c: return new AggregateCandiesWork(fieldView, c);
			case DestroyItemsCommand c: return new DestroyItemsWork(fieldView, c);
			case AddScoreCommand c: return new AddScoreWork(fieldView, c);
			case ChangeTimeCommand c: return new ChangeTimeWork(fieldView, c);
			case SpawnCandiesCommand c: return new SpawnCandiesWork(fieldView, c);
			case MoveItemsCommand c: return new MoveItemsWork(fieldView, c);
			case MoveCandyCommand c: return new MoveCandyWork(fieldView, c);
			case MoveInCandiesCommand c: return new MoveInCandiesWork(fieldView, c);
			case TeleportCandiesCommand c: return new TeleportCandiesWork(fieldView, c);
			case PlayEffectCommand c: return new PlayEffectWork(fieldView, c);
			case ActivateSpecialCandiesCommand c: return new ActivateSpecialCandiesWork(fieldView, c);
			case ChangeCandiesCommand c: return new ChangeCandiesWork(fieldView, c);
			case ChangeCandyColorCommand c: return new ChangeCandyColorWork(fieldView, c);
			case MixingCandiesCommand c: return new MixingCandiesWork(fieldView, c);
			case ApplyMixerBoosterCommand c: return new ApplyMixerBoosterWork(fieldView, c);
			case ApplyManipulatorBoosterCommand c: return new ApplyManipulatorBoosterWork(fieldView, c);
			case HintStartCommand c: return new HintStartWork(fieldView, c);
			case HintStopCommand c: return new HintStopWork(fieldView, c);
			case SpawnCellCommand c: return new SpawnCellWork(fieldView, c);
			case CannonSpawnCellCommand c: return new CannonSpawnCellWork(fieldView, c);
			case UpdateBombTimerCommand c: return new UpdateBombTimerWork(fieldView, c);
			case BlastBombCommand c: return new BlastBombWork(fieldView, c);
			case EndGameCommand c: return new EndGameWork(fieldView, c);
			default: throw new System.ArgumentException("No work for " + command.GetType().Name);
		}
	}
}
