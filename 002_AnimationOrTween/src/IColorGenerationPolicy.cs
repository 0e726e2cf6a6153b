/// <summary>
/// Read-only color generation settings: weighting toggle, saved-color count, two weights, and a
/// name.
/// </summary>
public interface IColorGenerationPolicy
{
	bool WeightedRandomEnabled          { get; }
	int  SaveLastColorsCount { get; }
	int  BaseWeight { get; }
	int  WeightPerIntersection { get; }

	//Policy property
	string Name { get; }
}
