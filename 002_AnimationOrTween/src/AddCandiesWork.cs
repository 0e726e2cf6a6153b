/// <summary>
/// Shows the board's first candies where they stand.
/// </summary>
public class AddCandiesWork : BaseAddWork
{
	public AddCandiesWork(ICandyFieldView fieldView, AddCandiesCommand command) : base(fieldView, command)
	{
		foreach (var pair in command.Candies)
		{
			var view = ViewFactory.CreateCandyView(pair.Value);
			InitView(pair.Key, view.transform);
			fieldView.CandyViews.SetItem(pair.Key, view);
		}
		_isDone = true;
	}
}
