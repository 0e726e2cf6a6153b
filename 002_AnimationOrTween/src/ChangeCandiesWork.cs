/// <summary>
/// Candies turn into others (the bonus twists of a won level).
/// </summary>
public class ChangeCandiesWork : BaseFieldWork
{
	public ChangeCandiesWork(ICandyFieldView fieldView, ChangeCandiesCommand command) : base(fieldView, command)
	{
		foreach (var pair in command.CandiesToChange)
		{
			ShowCandy(pair.Key, pair.Value).Appear(Pending());
			if (command.OnCandyChanged != null)
				command.OnCandyChanged(pair.Key);
		}
		CheckDone();
	}
}
