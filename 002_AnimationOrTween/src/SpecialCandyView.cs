/// <summary>
/// The view of a candy of no colour: the jocker, the double twist, the cross twist, the double
/// cross and the bow.
/// </summary>
public class SpecialCandyView : BaseCandyView
{
}
