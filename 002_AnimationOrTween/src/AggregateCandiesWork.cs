/// <summary>
/// The first candy goes onto the second and is held by it from then on.
/// </summary>
public class AggregateCandiesWork : BaseFieldWork
{
	public AggregateCandiesWork(ICandyFieldView fieldView, AggregateCandiesCommand command) : base(fieldView, command)
	{
		var first = Take(command.FirstIndex);
		var second = fieldView.CandyViews.GetItem(command.SecondIndex);
		if (first != null && second != null)
			MoveView(first, command.SecondIndex, FieldSettings.AggregateCandiesTime, null, second.Aggregate);
		CheckDone();
	}
}
