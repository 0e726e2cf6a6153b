/// <summary>
/// The special candies about to go off blink.
/// </summary>
public class ActivateSpecialCandiesWork : BaseFieldWork
{
	public ActivateSpecialCandiesWork(ICandyFieldView fieldView, ActivateSpecialCandiesCommand command) : base(fieldView, command)
	{
		foreach (var index in command.Indexes)
		{
			var view = fieldView.CandyViews.GetItem(index);
			if (view != null)
				view.EnableActivatedState();
		}
		Wait(FieldSettings.SpecialCandiesRowActivationTimeout);
	}
}
