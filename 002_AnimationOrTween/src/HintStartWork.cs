/// <summary>
/// The model's hint: the candies of a possible move pulse.
/// </summary>
public class HintStartWork : BaseFieldWork
{
	public HintStartWork(ICandyFieldView fieldView, HintStartCommand command) : base(fieldView, command)
	{
		((CandyFieldView) fieldView).OnShowHint(command.Hint);
		_isDone = true;
	}
}
