/// <summary>
/// The candies' colours. Each value equals the integer that a level's "colours" lists, and is one
/// less than the colour's code in OrderTypesBinary.
/// </summary>
public enum CandyColors
{
	Red = 0,
	Blue = 1,
	Green = 2,
	Violet = 3,
	Yellow = 4,
	Orange = 5
}
