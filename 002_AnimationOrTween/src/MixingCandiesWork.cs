/// <summary>
/// The board is shuffled: every moved candy shows anew at its new place. A reshuffle for want of
/// moves (not the booster's) shows PopupMixing while it lasts.
/// </summary>
public class MixingCandiesWork : BaseFieldWork
{
	public MixingCandiesWork(ICandyFieldView fieldView, MixingCandiesCommand command) : base(fieldView, command)
	{
		GameSoundsManager.PlayMixFieldEffect();
		if (!command.IsBoosterMixing)
		{
			WindowManager.Instance.ShowWidget<PopupMixing>();
			Wait(FieldSettings.StartMixingTimeout);
		}
		foreach (var pair in command.Candies)
			ShowCandy(pair.Key, pair.Value).Appear(Pending());
		CheckDone();
	}

	public override void CloseWork()
	{
		if (!((MixingCandiesCommand) _command).IsBoosterMixing)
			WindowManager.Instance.HideWidget<PopupMixing>();
	}
}
