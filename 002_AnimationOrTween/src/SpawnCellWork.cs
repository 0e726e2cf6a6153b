/// <summary>
/// A layer grows on a cell (popcorn spreading).
/// </summary>
public class SpawnCellWork : BaseFieldWork
{
	public SpawnCellWork(ICandyFieldView fieldView, SpawnCellCommand command) : base(fieldView, command)
	{
		var view = ViewFactory.CreateCellView(command.Cell);
		if (view != null)
			fieldView.CellViews.GetItem(command.SpawnIndex).AddChild(command.Cell, view);
		if (command.Cell is PopcornCell)
			GameSoundsManager.PlayAddPopcornEffect();
		_isDone = true;
	}
}
