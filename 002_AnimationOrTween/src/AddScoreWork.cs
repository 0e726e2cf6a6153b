/// <summary>
/// The score itself is the model's; the view has nothing to wait for.
/// </summary>
public class AddScoreWork : BaseFieldWork
{
	public AddScoreWork(ICandyFieldView fieldView, AddScoreCommand command) : base(fieldView, command)
	{
		_isDone = true;
	}
}
