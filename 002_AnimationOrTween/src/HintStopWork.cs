/// <summary>
/// The hinted candies stop pulsing.
/// </summary>
public class HintStopWork : BaseFieldWork
{
	public HintStopWork(ICandyFieldView fieldView, HintStopCommand command) : base(fieldView, command)
	{
		EventsBus.Publish(new HideHintEvent());
		_isDone = true;
	}
}
