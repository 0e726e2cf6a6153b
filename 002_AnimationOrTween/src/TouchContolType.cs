/// <summary>
/// Two touch control kinds, Candy and Booster, ordinals 0 and 1.
/// </summary>
public enum TouchContolType
{
	Candy,
	Booster
}
