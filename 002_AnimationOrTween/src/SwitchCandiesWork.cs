/// <summary>
/// Two candies change places: the player's swap, or its way back when it made no line.
/// </summary>
public class SwitchCandiesWork : BaseFieldWork
{
	public SwitchCandiesWork(ICandyFieldView fieldView, SwitchCandiesCommand command) : base(fieldView, command)
	{
		var first = Take(command.FirstIndex);
		var second = Take(command.SecondIndex);
		MoveTo(first, command.SecondIndex, FieldSettings.SwitchingCandiesTime);
		MoveTo(second, command.FirstIndex, FieldSettings.SwitchingCandiesTime);
		CheckDone();
	}
}
