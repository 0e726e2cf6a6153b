/// <summary>
/// Five layout values, ordinals 0 to 4, from _2X3 to _10X16.
/// </summary>
public enum Layout
{
	_2X3,
	_3X4,
	_3X5,
	_9X16,
	_10X16
}
