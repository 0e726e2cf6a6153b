/// <summary>
/// Two version kinds: Update and Critical, ordinals 0 and 1.
/// </summary>
public enum VersionType
{
	Update,
	Critical
}
