/// <summary>
/// A special candy's blow: its effect and its sound.
/// </summary>
public class PlayEffectWork : BaseFieldWork
{
	public PlayEffectWork(ICandyFieldView fieldView, PlayEffectCommand command) : base(fieldView, command)
	{
		// The effect is named after the enum value and placed at the cell, converted from board
		// space to world space.
		EffectsManager.PlayEffect(command.EffectToPlay.ToString(), fieldView.transform.TransformPoint(Position(command.FieldIndex)));
		// Each blow kind has its own sound; any other effect plays the twist blow sound.
		switch (command.EffectToPlay)
		{
			case PlayEffectCommand.Effects.CrossBlow:
				GameSoundsManager.PlayCrossBlowEffect();
				break;
			case PlayEffectCommand.Effects.DoubleCrossBlow:
				GameSoundsManager.PlayDoubleCrossBlowEffect();
				break;
			case PlayEffectCommand.Effects.DoubleTwistBlow:
				GameSoundsManager.PlayDoubleTwistBlowEffect();
				break;
			case PlayEffectCommand.Effects.CrossTwistBlow:
				GameSoundsManager.PlayCrossTwistBlowEffect();
				break;
			default:
				GameSoundsManager.PlayTwistBlowEffect();
				break;
		}
		// The work stays pending for the command's timeout.
		Wait(command.Timeout);
		CheckDone();
	}
}
