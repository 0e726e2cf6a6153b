/// <summary>
/// Command that sets the timer value for the bomb at the given index.
/// </summary>
public class UpdateBombTimerCommand : ICommand {
	public Index2D BombIndex;
	public int TimerValue;

	public UpdateBombTimerCommand(Index2D bombIndex, int timerValue) {
		BombIndex = bombIndex;
		TimerValue = timerValue;
	}
}
