/// <summary>
/// How AudioManager plays a clip that may still be playing: ForcePlay starts it again,
/// HalfLapping starts it again only once half of it has played, SingleClip lets it finish.
/// </summary>
public enum AudioPlayMode
{
	ForcePlay,
	HalfLapping,
	SingleClip
}
