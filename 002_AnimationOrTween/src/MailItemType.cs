/// <summary>
/// Mail item kinds; Award is pinned to 10, the others take 0 to 2.
/// </summary>
public enum MailItemType
{
	Undefined,
	Life,
	DailyBonus,
	Award = 10
}
