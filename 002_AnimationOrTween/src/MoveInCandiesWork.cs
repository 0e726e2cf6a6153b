/// <summary>
/// New candies come in at a spawn point from above the board, the first lowest.
/// </summary>
public class MoveInCandiesWork : BaseFieldWork
{
	public MoveInCandiesWork(ICandyFieldView fieldView, MoveInCandiesCommand command) : base(fieldView, command)
	{
		for (var i = 0; i < command.Candies.Count; i++)
		{
			var index = new Index2D(command.SpawnIndex.x, command.SpawnIndex.y - i);
			var view = AddCandy(index, command.Candies[i]);
			view.transform.localPosition = Position(new Index2D(index.x, index.y - command.MoveDeltaY));
			MoveView(view, index, command.Timeout * command.MoveDeltaY);
		}
		CheckDone();
	}
}
