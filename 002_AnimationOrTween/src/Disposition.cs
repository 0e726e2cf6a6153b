/// <summary>
/// The direction of a line of cells on the board.
/// </summary>
public enum Disposition
{
	Vertical,
	Horisontal
}
