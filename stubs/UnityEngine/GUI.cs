// Stand-in for Unity's immediate-mode GUI class: nothing is drawn. Draw runs an OnGUI pass on
// every active behaviour and keeps the texts it shows; Press runs a pass in which the button of
// that label is pressed, as a tap on it does, so that a test or the host can use the OnGUI screens.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();

		/// <summary>The buttons ("[label]"), labels and text fields of the last pass, in order.</summary>
		public static readonly List<string> Shown = new List<string>();

		private static string _pressed;

		public static void Draw()
		{
			Shown.Clear();
			Engine.SendToAll("OnGUI", null);
		}

		/// <summary>Presses the first button with that label; true when one took it.</summary>
		public static bool Press(string label)
		{
			_pressed = label;
			Draw();
			bool taken = _pressed == null;
			_pressed = null;
			Draw();
			return taken;
		}

		public static bool Button(Rect position, string text)
		{
			Shown.Add("[" + text + "]");
			if (_pressed == null || _pressed != text)
				return false;
			_pressed = null;
			return true;
		}

		public static void Label(Rect position, string text)
		{
			Shown.Add(text);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Shown.Add(text);
		}

		public static string TextField(Rect position, string text)
		{
			Shown.Add(text);
			return text;
		}
	}
}
