global using briveRaUtils;

namespace briveRaUtils
{
	/// <summary>
	/// Touch input helpers. A swipe's direction is what a move carries to the board.
	/// </summary>
	public static class InputUtils
	{
		public enum TouchDirection
		{
			None,
			Top,
			Right,
			Bottom,
			Left
		}
	}
}
