/// <summary>
/// A crystal paints a candy its colour.
/// </summary>
public class ChangeCandyColorWork : BaseFieldWork
{
	public ChangeCandyColorWork(ICandyFieldView fieldView, ChangeCandyColorCommand command) : base(fieldView, command)
	{
		ShowCandy(command.CandyIndex, command.NewCandy).Appear(Pending());
		CheckDone();
	}
}
