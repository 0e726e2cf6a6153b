/// <summary>
/// Candies go into a portal and come out of its exit.
/// </summary>
public class TeleportCandiesWork : BaseFieldWork
{
	public TeleportCandiesWork(ICandyFieldView fieldView, TeleportCandiesCommand command) : base(fieldView, command)
	{
		var views = command.TeleportRecords.ConvertAll(record => Take(record.Key));
		for (var i = 0; i < views.Count; i++)
		{
			var to = command.TeleportRecords[i].Value;
			if (views[i] == null)
				continue;
			views[i].transform.localPosition = Position(new Index2D(to.x, to.y - 1));
			MoveTo(views[i], to, FieldSettings.OneCellMovingTime);
		}
		CheckDone();
	}
}
