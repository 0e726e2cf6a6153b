/// <summary>
/// A bomb shows its moves left.
/// </summary>
public class UpdateBombTimerWork : BaseFieldWork
{
	public UpdateBombTimerWork(ICandyFieldView fieldView, UpdateBombTimerCommand command) : base(fieldView, command)
	{
		var bomb = fieldView.CandyViews.GetItem(command.BombIndex) as BombCandyView;
		if (bomb != null)
			bomb.Timer = command.TimerValue;
		_isDone = true;
	}
}
