// Stand-in for Unity's IMGUI: GUI.Button returns true in the pass after the player clicked that label.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static string clicked, pending;
		/// The labels of the buttons drawn in the last pass (the player shows them).
		public static readonly List<string> Labels = new List<string>();
		static readonly List<string> drawing = new List<string>();

		/// Clicks the button with this label (or whose first line is this label) in the next pass.
		public static void Click(string label) { pending = label; }
		internal static void BeginPass() { clicked = pending; pending = null; drawing.Clear(); }
		internal static void EndPass() { Labels.Clear(); Labels.AddRange(drawing); clicked = null; }

		public static bool Button(Rect position, string text)
		{
			drawing.Add(text);
			if (clicked == null || (text != clicked && text.Split('\n')[0] != clicked)) return false;
			clicked = null;
			return true;
		}
		public static void Box(Rect position, string text) { }
		public static void Label(Rect position, string text) { }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
