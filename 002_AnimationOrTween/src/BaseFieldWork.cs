using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view's work for one of the model's commands. It starts when it is made and is done when
/// its tweens have arrived and its wait has passed; the view runs one work at a time.
/// </summary>
public abstract class BaseFieldWork : IFieldWork
{
	/// <summary>
	/// While a parallel command's works start, the candies' views as they stood before them: each
	/// work takes the candies it moves from here, so the order of the works does not matter.
	/// </summary>
	protected static Matrix2D<ICandyView> TakeFrom;

	protected readonly ICandyFieldView _fieldView;
	protected readonly ICommand _command;
	protected bool _isDone;

	private int _pending;
	private float _waitTime;

	protected BaseFieldWork(ICandyFieldView fieldView, ICommand command)
	{
		_fieldView = fieldView;
		_command = command;
	}

	public bool IsDone
	{
		get { return _isDone; }
	}

	public virtual void ProcessWork()
	{
		if (_waitTime <= 0f)
			return;
		_waitTime -= Time.deltaTime;
		CheckDone();
	}

	public virtual void CloseWork()
	{
	}

	protected void Wait(float seconds)
	{
		_waitTime = Mathf.Max(_waitTime, seconds);
	}

	/// <summary>
	/// A callback that the work waits for.
	/// </summary>
	protected Action<ICandyView> Pending()
	{
		_pending++;
		return view => {
			_pending--;
			CheckDone();
		};
	}

	protected void CheckDone()
	{
		_isDone = _pending <= 0 && _waitTime <= 0f;
	}

	protected Vector3 Position(Index2D index)
	{
		return index.IndexToWorld(_fieldView.FieldDimensions);
	}

	/// <summary>
	/// Shows the candy at the index in place of the view standing there.
	/// </summary>
	protected ICandyView ShowCandy(Index2D index, ICandy candy)
	{
		var old = _fieldView.CandyViews.GetItem(index);
		if (old != null)
			old.DestroyCandy(false);
		return AddCandy(index, candy);
	}

	/// <summary>
	/// Shows the candy at the index, where another candy's view may still be on its way out.
	/// </summary>
	protected ICandyView AddCandy(Index2D index, ICandy candy)
	{
		var view = ViewFactory.CreateCandyView(candy);
		view.transform.parent = _fieldView.transform;
		view.transform.localPosition = Position(index);
		_fieldView.CandyViews.SetItem(index, view);
		return view;
	}

	/// <summary>
	/// Takes the candy's view off the board to move it elsewhere.
	/// </summary>
	protected ICandyView Take(Index2D index)
	{
		var views = TakeFrom ?? _fieldView.CandyViews;
		var view = views.GetItem(index);
		views.SetItem(index, null);
		if (_fieldView.CandyViews.GetItem(index) == view)
			_fieldView.CandyViews.SetItem(index, null);
		return view;
	}

	/// <summary>
	/// Puts the view on the board at the index and moves it there (through the cells between).
	/// </summary>
	protected void MoveTo(ICandyView view, Index2D to, float time, List<Index2D> through = null)
	{
		if (view == null)
			return;
		_fieldView.CandyViews.SetItem(to, view);
		MoveView(view, to, time, through);
	}

	protected void MoveView(ICandyView view, Index2D to, float time, List<Index2D> through = null, Action<ICandyView> onArrived = null)
	{
		var arrived = Pending();
		Action<ICandyView> callback = candy => {
			if (onArrived != null)
				onArrived(candy);
			arrived(candy);
		};
		if (through == null || through.Count == 0)
			new MoveCandyTween().Start(view, 0f, time, Position(to), GameTweenManager.Instance.LinearCurve, callback, UITweener.Method.Linear);
		else
			new PathMoveCandyTween().Start(view, 0f, time, Position(to), through.ConvertAll(Position), GameTweenManager.Instance.LinearCurve, callback, UITweener.Method.Linear);
	}
}
