/// <summary>
/// Lists four game modes with explicit values from 0 to 3.
/// </summary>
public enum GameMode
{
	Classic = 0,
	DropDown = 1,
	LightUp = 2,
	Order = 3,
}
