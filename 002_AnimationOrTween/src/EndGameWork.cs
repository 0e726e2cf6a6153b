/// <summary>
/// The level has ended; its result is shown by the game's window.
/// </summary>
public class EndGameWork : BaseFieldWork
{
	public EndGameWork(ICandyFieldView fieldView, EndGameCommand command) : base(fieldView, command)
	{
		_isDone = true;
	}
}
