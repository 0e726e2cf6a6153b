/// <summary>
/// The kind of border drawn at a corner point between four cells.
/// </summary>
public enum BorderStatus
{
	ConerInner,
	ConerInnerDouble,
	Linear,
	CornerOuter
}
