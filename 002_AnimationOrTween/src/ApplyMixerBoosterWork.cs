/// <summary>
/// The mixer booster turns one candy into another.
/// </summary>
public class ApplyMixerBoosterWork : BaseFieldWork
{
	public ApplyMixerBoosterWork(ICandyFieldView fieldView, ApplyMixerBoosterCommand command) : base(fieldView, command)
	{
		GameSoundsManager.PlayMixerEffect();
		ShowCandy(command.CandyIndex, command.NewCandy).Appear(Pending());
		CheckDone();
	}
}
