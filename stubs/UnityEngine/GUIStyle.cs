// Stand-in for Unity's GUIStyle, GUISkin, TextAnchor and FontStyle: a style's values are kept,
// nothing is drawn.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}

	public enum FontStyle
	{
		Normal, Bold, Italic, BoldAndItalic
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public FontStyle fontStyle;
		public int fontSize;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			alignment = other.alignment;
			fontStyle = other.fontStyle;
			fontSize = other.fontSize;
		}
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}
}
