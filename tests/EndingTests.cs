/*
 * Plays the three last-choice endings and the epilogue in English Main sessions, checking saved
 * flags, dialogue rows, scene changes and which objects exist. Saved builds the prefs for each
 * session: today's KEY_DAY and both greeting counts at 1, so no greeting opens at start, and
 * creatures 1 to collected marked found. ToLastChoice takes a game from tapping creature 36
 * through both dialogue runs to the last-choice window. Each ending test then presses one of
 * BtnLastChoice1–3 and steps through its rows with Rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class EndingTests
	{
		/// <summary>
		/// Repeats the whole command list n times in order, so Rep(2, "a", "b") gives a, b, a, b.
		/// </summary>
		static string[] Rep(int n, params string[] commands) { return Enumerable.Repeat(commands, n).SelectMany(c => c).ToArray(); }
		/// A tap on the dialogue per row.
		static string[] Rows(int n) { return Rep(n, "press NovelPanel", "wait 0.5"); }

		/// Main in English with creatures 1..collected found and no greeting at start, whatever the hour.
		static (string, object)[] Saved(int collected, params (string, object)[] more)
		{
			// KEY_DAY is today's local date read as a yyyyMMdd number, so the saved day matches
			// the day the test runs on.
			var prefs = new List<(string, object)> { ("KEY_PLAY_COUNT", 2), ("KEY_LANGUAGE", 2), ("KEY_DAY", int.Parse(DateTime.Now.ToString("yyyyMMdd"))),
				("KEY_NIGHT_MESSAGE_COUNT", 1), ("KEY_MORNING_MESSAGE_COUNT", 1), ("KEY_REVIEW_USER", 0) };
			for (int i = 1; i <= collected; i++) prefs.Add(("KEY_POCKLE_" + i, 1));
			prefs.AddRange(more);
			return prefs.ToArray();
		}

		/// Creature 36 is out: tap it (rows 250–290), tap it again (rainbow, rows 300–337) up to the last choice.
		static void ToLastChoice(Game game)
		{
			game.Run("tap pockle36/BODY", "wait 1");
			Assert.Equal("Line 1-250", game.Text("NovelText"));
			Assert.False(game.Get<MainScript>().MainPanel.activeSelf);
			// Rows 250 to 290 inclusive are 41 rows, so 41 presses step through the whole first
			// dialogue.
			game.Run(Rows(41));
			game.Run("tap pockle36/GOD_BODY", "wait 1");
			Assert.Equal("Line 1-300", game.Text("NovelText"));
			Assert.NotNull(game.Find("RainbowScreen"));
			// Rows 300 to 337 inclusive are 38 rows, and after the last one the last-choice window
			// must exist.
			game.Run(Rows(38));
			Assert.NotNull(game.Find("LastChoiceWindow"));
		}

		[Fact]
		public void CreditsEndingShowsEveryCreatureSavesTheClearAndCreditRowsLeadToTitle()
		{
			using (var game = new Game("Main", Saved(35, ("KEY_LEVEL", 35), ("KEY_MAX_POCKLE", 7), ("KEY_POINT", 1850))))
			{
				// two creatures out, level 36 unlocks creature 36: it comes next, alone and floating
				game.Run("wait 120", "press levelUpBtn", "press BtnLevelUpOK", "wait 60");
				var pockles = game.Find("Pockle").transform;
				Assert.Equal(1, pockles.childCount);
				Assert.NotNull(game.Find("pockle36").GetComponent<GodFloatSky>());
				Assert.False(game.Get<PockleManager>().enabled);

				ToLastChoice(game);
				game.Run("press BtnLastChoice1", "wait 0.5");
				Assert.Equal("Line 1-400", game.Text("NovelText"));
				game.Run(Rows(13));
				game.Run("wait 2");
				// After the 13 rows that start at 400, the ending roll begins with creature 1,
				// named "Belly Warmer" and moving with EndingMotion.
				Assert.Equal("Belly Warmer", game.Text("EndingPockleName"));
				Assert.NotNull(game.Find("pockle1").GetComponent<EndingMotion>());
				game.Run("wait 4");
				Assert.Equal("Line 1-420", game.Text("NovelText"));
				// The 75-second wait covers the rest of the roll. By its end the clear, creature
				// 36 and choice 1 are saved and the credit window is open.
				game.Run("wait 75");
				Assert.Equal(1, PlayerPrefs.GetInt("KEY_CLEAR_GAME"));
				Assert.Equal(1, PlayerPrefs.GetInt("KEY_POCKLE_36"));
				Assert.Equal(1, PlayerPrefs.GetInt("KEY_LAST_CHOICE"));
				Assert.NotNull(game.Find("CreditWindow"));

				game.Run("press BtnCloseCredit", "wait 0.5");
				Assert.Equal("Line 1-440", game.Text("NovelText"));
				// Ten rows from 440 end this ending, and a second later the scene is Title.
				game.Run(Rows(10));
				game.Run("wait 1");
				Assert.Equal("Title", game.Scene);
				Assert.Null(Engine.LastException);
			}
		}

		[Fact]
		public void RingEndingTappingTheMoneyGoesToTitleAndTheNextStartGreetsOnce()
		{
			using (var game = new Game("Main", Saved(35, ("KEY_POCKLE_36", 0))))
			{
				game.Run("wait 61");
				ToLastChoice(game);
				game.Run("press BtnLastChoice2", "wait 0.5");
				Assert.Equal("Line 1-350", game.Text("NovelText"));
				game.Run(Rows(11));
				game.Run("wait 2");
				Assert.Equal(1, PlayerPrefs.GetInt("KEY_RETURN_ENDHING"));
				// Find throws ArgumentException for a name that is not in the scene, so this
				// asserts that creature 36 is gone after this ending.
				Assert.Throws<ArgumentException>(() => game.Find("pockle36"));

				// the money lies on the floor in view
				game.Run("tap MoneyModel(Clone)", "wait 0.5");
				Assert.Equal("Line 1-365", game.Text("NovelText"));
				game.Run(Rows(5));
				game.Run("wait 1");
				Assert.Equal("Title", game.Scene);

				// The next start from Title shows row 340 and resets KEY_RETURN_ENDHING to 0, so
				// this greeting is a one-time event.
				game.Run("press StartBtn", "wait 2");
				Assert.Equal("Main", game.Scene);
				Assert.Equal("Line 1-340", game.Text("NovelText"));
				Assert.Equal(0, PlayerPrefs.GetInt("KEY_RETURN_ENDHING"));
				Assert.Null(Engine.LastException);
			}
		}

		[Fact]
		public void SatokoEndingLeavesPlayWithTheObapockleAndNoTapThrows()
		{
			using (var game = new Game("Main", Saved(35, ("KEY_POCKLE_36", 0))))
			{
				game.Run("wait 61");
				ToLastChoice(game);
				game.Run("press BtnLastChoice3", "wait 0.5");
				Assert.Equal("Line 1-375", game.Text("NovelText"));
				game.Run(Rows(14));
				Assert.Equal("Line 1-390", game.Text("NovelText"));
				// The camera rig is the main camera's parent, and this ending swaps its MoveCamera
				// for ObapockleMoveCamera.
				var rig = Camera.main.transform.parent.gameObject;
				Assert.Null(rig.GetComponent<MoveCamera>());
				Assert.NotNull(rig.GetComponent<ObapockleMoveCamera>());
				game.Run(Rows(7));
				Assert.False(game.Get<TextManager>().NovelPanel.activeSelf);

				// the god is behind the camera; the user walks the obapockle, taps round and the back key asks to quit
				Assert.Throws<InvalidOperationException>(() => game.Run("tap pockle36/GOD_BODY"));
				game.Run("hold 1 0 100", "tap obapockle/OBA_BODY", "tap Switch", "wait 5", "key escape");
				Assert.NotNull(game.Find("QuitAppPanel"));
				Assert.Equal("Main", game.Scene);
				Assert.Null(Engine.LastException);
				// Beyond having no exception, no log line may start with "Error:" during the free
				// play.
				Assert.DoesNotContain(game.Log, l => l.StartsWith("Error:"));
			}
		}

		[Fact]
		public void EpilogueButtonAfterClearBringsCreature36BackForTheEnding()
		{
			// Starts after a clear, with KEY_CLEAR_GAME and KEY_CLEAR_AFTER_TEXT both 1 and all 36
			// creatures found. The epilogue leaves KEY_RETURN_ENDHING at 0 but sets
			// isReturnEnding, brings creature 36 back floating, and tapping it starts again at row
			// 250.
			using (var game = new Game("Main", Saved(36, ("KEY_CLEAR_GAME", 1), ("KEY_CLEAR_AFTER_TEXT", 1))))
			{
				game.Run("press btn_setting", "press BtnEpilogue", "wait 2");
				Assert.Equal(0, PlayerPrefs.GetInt("KEY_RETURN_ENDHING"));
				Assert.True(game.Get<PockleManager>().isReturnEnding);
				Assert.NotNull(game.Find("pockle36").GetComponent<GodFloatSky>());
				game.Run("tap pockle36/BODY", "wait 1");
				Assert.Equal("Line 1-250", game.Text("NovelText"));
			}
		}
	}
}
