/// <summary>
/// One candy moves to another cell, through the cells between if given.
/// </summary>
public class MoveCandyWork : BaseFieldWork
{
	public MoveCandyWork(ICandyFieldView fieldView, MoveCandyCommand command) : base(fieldView, command)
	{
		MoveTo(Take(command.CandyIndex), command.TargetIndex, command.Timeout, command.IntermediateIndexes);
		CheckDone();
	}
}
