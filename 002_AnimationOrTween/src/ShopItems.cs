

/// <summary>
/// String keys for shop items: a life and two boosters offered on loss.
/// </summary>
public static class ShopItems
{
	public const string Life = "life";
	
	public const string BonusTimeOnLoose = "booster25";
	public const string BonusMovesOnLoose = "booster26";

}
