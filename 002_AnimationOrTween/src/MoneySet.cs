/// <summary>
/// Four coin set identifiers, with ordinals 0 through 3.
/// </summary>
public enum MoneySet
{
	coins1,
	coins2,
	coins3,
	coins4
}
