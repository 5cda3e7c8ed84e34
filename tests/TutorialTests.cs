/*
 * Plays the Tutorial scene with a fixed command script whose number of taps, waits and touches
 * must match the dialogue, and checks that it ends in Main with a play count of 1. The skip panel
 * is also tested: No closes it, and Yes jumps straight to Main.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TutorialTests
	{
		/// <summary>
		/// Repeats the whole command list n times and flattens it: Rep(2, "a", "b") gives a, b, a,
		/// b.
		/// </summary>
		static string[] Rep(int n, params string[] commands) { return Enumerable.Repeat(commands, n).SelectMany(c => c).ToArray(); }
		/// A tap on the dialogue per row.
		static string[] Rows(int n) { return Rep(n, "press NovelPanel", "wait 0.5"); }

		[Fact]
		public void PlayingItThroughEndsInMainWithPlayCountOne()
		{
			using (var game = new Game("Tutorial", ("KEY_LANGUAGE", 2)))
			{
				game.Run("press ProloguePanel", "wait 0.5");
				// Each count matches the number of dialogue lines before the next action, so
				// changing the script means changing these counts.
				game.Run(Rows(23));
				game.Run("wait 8");
				game.Run(Rows(2));
				game.Run("hold 6", "wait 3");
				Assert.Equal("Line 0-34", game.Text("NovelText"));
				game.Run(Rows(2));
				game.Run(Rep(5, "tap POCKLE/BODY", "wait 1"));
				Assert.NotNull(game.Find("GOD"));
				game.Run(Rows(5));
				game.Run("wait 2");
				game.Run(Rows(8));
				game.Run("press HintBtn", "wait 0.5");
				game.Run("press NovelPanel", "press CamPosBtn", "wait 2");
				game.Run(Rep(4, "tap POCKLE/BODY", "wait 1"));
				game.Run(Rows(12));
				game.Run("swipe Heart(Clone)", "wait 1");
				Assert.Equal("Line 0-102", game.Text("NovelText"));
				game.Run(Rows(5));
				// The play count is saved before the scene changes, and the following two-second
				// wait lets Main load.
				Assert.Equal(1, PlayerPrefs.GetInt("KEY_PLAY_COUNT"));
				Assert.Null(Engine.LastException);
				game.Run("wait 2");
				Assert.Equal("Main", game.Scene);
			}
		}

		[Fact]
		public void SkipPanelNoClosesItYesGoesToMainWithPlayCountOne()
		{
			using (var game = new Game("Tutorial"))
			{
				game.Run("press SkipBtn", "press SkipPanel/NoBtn");
				Assert.False(game.Get<TutorialScript>().SkipPanel.activeSelf);
				game.Run("press SkipBtn", "press SkipPanel/YesBtn");
				// Yes saves the play count at once, and Main loads within 1.5 seconds.
				Assert.Equal(1, PlayerPrefs.GetInt("KEY_PLAY_COUNT"));
				game.Run("wait 1.5");
				Assert.Equal("Main", game.Scene);
			}
		}
	}
}
