using System.Collections.Generic;

/// <summary>
/// Runs the works of a parallel command together (one step of the falling candies); each takes
/// the candies it moves from where they stood before the step.
/// </summary>
public class ParallelWork : BaseFieldWork
{
	private readonly List<IFieldWork> _works = new List<IFieldWork>();

	public ParallelWork(ICandyFieldView fieldView, ParallelCommand command) : base(fieldView, command)
	{
		var outer = TakeFrom;
		TakeFrom = new Matrix2D<ICandyView>(FieldSettings.Width, FieldSettings.Height);
		fieldView.CandyViews.ForEach((x, y, view) => TakeFrom.SetItem(x, y, view));
		try
		{
			command.Commands.ForEach(inner => _works.Add(CandyFieldView.CreateWork(fieldView, inner)));
		}
		finally
		{
			TakeFrom = outer;
		}
		_isDone = _works.TrueForAll(work => work.IsDone);
	}

	public override void ProcessWork()
	{
		_works.ForEach(work => {
			if (!work.IsDone)
				work.ProcessWork();
		});
		_isDone = _works.TrueForAll(work => work.IsDone);
	}

	public override void CloseWork()
	{
		_works.ForEach(work => work.CloseWork());
	}
}
