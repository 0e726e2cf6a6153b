/// <summary>
/// The quarter a border sprite is turned to; First is 0.
/// </summary>
public enum BorderQuarter
{
	First = 0,
	Second,
	Third,
	Fourth
}
