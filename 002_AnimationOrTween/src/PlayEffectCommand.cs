/// <summary>
/// Names a visual effect to play at a field index, and its public Timeout stays 0 because the
/// constructor leaves it unset.
/// </summary>
public class PlayEffectCommand : ICommand {
    public enum Effects {
        CrossBlow,
        DoubleCrossBlow,
        TwistVerticalBlow,
        TwistHorisontalBlow,
        DoubleTwistBlow,
        CrossTwistBlow
    }

    public Effects EffectToPlay;
    public Index2D FieldIndex;
    public float Timeout;

    public PlayEffectCommand(Effects effectToPlay, Index2D fieldIndex) {
        EffectToPlay = effectToPlay;
        FieldIndex = fieldIndex;
    }
}
