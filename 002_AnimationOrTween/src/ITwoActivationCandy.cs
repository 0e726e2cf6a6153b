/// <summary>
/// Requires a readable and writable integer ActivationIndex property.
/// </summary>
public interface ITwoActivationCandy
{
	int ActivationIndex{get;set;}
}
