/// <summary>
/// A bomb whose moves ran out blows up.
/// </summary>
public class BlastBombWork : BaseFieldWork
{
	public BlastBombWork(ICandyFieldView fieldView, BlastBombCommand command) : base(fieldView, command)
	{
		EffectsManager.PlayEffect("BombBlast", fieldView.transform.TransformPoint(Position(command.BombIndex)));
		Wait(FieldSettings.CrossExplosionEffectTime);
	}
}
