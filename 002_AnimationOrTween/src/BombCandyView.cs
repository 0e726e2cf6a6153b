/// <summary>
/// A bomb shows the moves left before it blasts.
/// </summary>
public class BombCandyView : BaseColoredCandyView
{
	public int Timer;
}
