using UnityEngine;

/// <summary>
/// Underlying values follow declaration order, so inserting a shape before NotMatch shifts the
/// values of those after it.
/// </summary>
public enum CandyCombinations
{
	Match3,   	 // 3 combination
	Match4,   	 // 4 combination: ___
	Match5,   	 // 5 combination: ____
	MatchCross,  // Cross
	NotMatch
}
