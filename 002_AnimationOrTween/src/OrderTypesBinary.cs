/// <summary>
/// Integer order codes: 0 for any color, 1 to 6 for single colors, 7 to 9 for single special
/// candies, and 10 to 15 for each pairing of those specials.
/// </summary>
public static class OrderTypesBinary
{
	public const int COLOR_ANY = 0;
	public const int COLOR_RED = 1;
	public const int COLOR_BLUE = 2;
	public const int COLOR_GREEN = 3;
	public const int COLOR_PURPLE = 4;
	public const int COLOR_YELLOW = 5;
	public const int COLOR_ORANGE = 6;
	
	public const int TWIST = 7;
	public const int BEAR = 8;
	public const int JOKER = 9;
	public const int TWIST_TWIST = 10;
	public const int TWIST_BEAR = 11;
	public const int TWIST_JOKER = 12;
	public const int BEAR_BEAR = 13;
	public const int BEAR_JOKER = 14;
	public const int JOKER_JOKER= 15;
}
