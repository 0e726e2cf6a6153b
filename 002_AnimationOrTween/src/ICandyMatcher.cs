/// <summary>
/// Contract for reacting to a matched candy at a field index and returning special-match info.
/// </summary>
public interface ICandyMatcher
{
	SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field);
}
