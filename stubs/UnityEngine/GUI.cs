// Stand-in for Unity's IMGUI: GUI.Button returns true in the pass after the player clicked that label.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static string clicked, pending;
		static int skip, pendingSkip;
		/// The labels of the buttons drawn in the last pass (the player shows them).
		public static readonly List<string> Labels = new List<string>();
		static readonly List<string> drawing = new List<string>();

		/// Clicks the button with this label (or whose first line is this label) in the next pass;
		/// nth picks among buttons that share the label (1 = the first drawn).
		public static void Click(string label, int nth = 1) { pending = label; pendingSkip = nth - 1; Hit = false; }
		/// Whether the last click found its button.
		public static bool Hit { get; private set; }
		internal static bool ClickPending { get { return pending != null; } }
		internal static void BeginPass() { clicked = pending; skip = pendingSkip; pending = null; drawing.Clear(); }
		internal static void EndPass() { Labels.Clear(); Labels.AddRange(drawing); clicked = null; }

		public static bool Button(Rect position, string text)
		{
			drawing.Add(text);
			if (clicked == null || (text != clicked && text.Split('\n')[0] != clicked)) return false;
			if (skip-- > 0) return false;
			clicked = null;
			return Hit = true;
		}
		public static void Box(Rect position, string text) { }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
