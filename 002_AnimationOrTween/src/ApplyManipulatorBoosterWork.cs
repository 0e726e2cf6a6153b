/// <summary>
/// The manipulator booster grabs its cell before the cell is cleared.
/// </summary>
public class ApplyManipulatorBoosterWork : BaseFieldWork
{
	public ApplyManipulatorBoosterWork(ICandyFieldView fieldView, ApplyManipulatorBoosterCommand command) : base(fieldView, command)
	{
		GameSoundsManager.PlayManipulatorEffect();
		Wait(FieldSettings.ManipulatorGrabAnimationTimeout);
	}
}
