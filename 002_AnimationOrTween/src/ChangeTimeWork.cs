/// <summary>
/// The time the model gained shows on the level's clock.
/// </summary>
public class ChangeTimeWork : BaseFieldWork
{
	public ChangeTimeWork(ICandyFieldView fieldView, ChangeTimeCommand command) : base(fieldView, command)
	{
		AppModel.LevelModel.ViewTimeLeft += command.DeltaTime;
		_isDone = true;
	}
}
