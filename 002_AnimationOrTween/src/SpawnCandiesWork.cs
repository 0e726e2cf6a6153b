/// <summary>
/// The special candies made by matches appear where they were made.
/// </summary>
public class SpawnCandiesWork : BaseFieldWork
{
	public SpawnCandiesWork(ICandyFieldView fieldView, SpawnCandiesCommand command) : base(fieldView, command)
	{
		command.SpawnInfos.ForEach(info => ShowCandy(info.Index, info.Candy).Appear(Pending()));
		CheckDone();
	}
}
