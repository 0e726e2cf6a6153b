/// <summary>
/// The board is shuffled: every moved candy shows anew at its new place.
/// </summary>
public class MixingCandiesWork : BaseFieldWork
{
	public MixingCandiesWork(ICandyFieldView fieldView, MixingCandiesCommand command) : base(fieldView, command)
	{
		GameSoundsManager.PlayMixFieldEffect();
		foreach (var pair in command.Candies)
			ShowCandy(pair.Key, pair.Value).Appear(Pending());
		CheckDone();
	}
}
