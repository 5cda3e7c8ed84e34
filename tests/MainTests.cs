/*
 * Checks the main room on launches that skip the first visit and today's greetings: creatures
 * arriving on a one-minute timer, sending them off for hearts, points counting up, levelling up
 * and what each level unlocks. One test runs the first-visit dialogue from empty saved values.
 * Helpers tap through dialogue, send a creature off with five taps and test whether an object is
 * active. Tests drive the scene with waits and presses, then read texts, saved values and the
 * DataManager and PockleManager components. Most end by checking for exceptions and error lines.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class MainTests
	{
		/// A later launch in English with today's greetings already given, plus the test's own values.
		static Game Launch(params (string, object)[] prefs)
		{
			// The test's values follow these, so a repeated key takes the test's value.
			var common = new (string, object)[] { ("KEY_PLAY_COUNT", 2), ("KEY_LANGUAGE", 2), ("KEY_DAY", int.Parse(DateTime.Now.ToString("yyyyMMdd"))),
				("KEY_MORNING_MESSAGE_COUNT", 1), ("KEY_NIGHT_MESSAGE_COUNT", 1) };
			return new Game("Main", common.Concat(prefs).ToArray());
		}

		/// <summary>
		/// GameObject.Find returns only active objects, so false means inactive or absent.
		/// </summary>
		static bool Active(string name) { return GameObject.Find(name) != null; }

		static void NoErrors(Game game)
		{
			Assert.Null(Engine.LastException);
			// A run passes only with no recorded exception and no log line starting with "Error:".
			Assert.DoesNotContain(game.Log, l => l.StartsWith("Error:"));
		}

		/// Taps through the dialogue until it closes or only the next button can go on.
		static void Talk(Game game)
		{
			// Stops when the panel closes or its Button is disabled, which leaves the next button
			// as the only way on; the 40-press cap ends the loop if neither happens.
			for (int i = 0; i < 40 && Active("NovelPanel") && game.Find("NovelPanel").GetComponent<Button>().enabled; i++)
				game.Run("press NovelPanel", "wait 0.5");
		}

		static void SendOff(Game game, string name)
		{
			// Five taps 0.3 s apart: the first makes the creature the camera's target and the
			// fifth sends it off.
			for (int i = 0; i < 5; i++) game.Run("tap " + name, "wait 0.3");
		}

		[Fact]
		public void FirstVisitTalksThenStartsTheGameWithTheManual()
		{
			using (var game = new Game("Main"))
			{
				game.Run("wait 0.5");
				Talk(game);
				// Tapping stops at row 7, where the panel's Button is disabled; only NovelNextBtn
				// moves on to row 8, and the main panel stays hidden until the dialogue ends.
				Assert.Equal("Line 1-7", game.Text("NovelText"));
				Assert.False(Active("MainPanel"));
				game.Run("press NovelNextBtn", "wait 0.5");
				Assert.Equal("Line 1-8", game.Text("NovelText"));
				Talk(game);
				Assert.False(Active("NovelPanel"));
				Assert.True(game.Get<PockleManager>().enabled);
				Assert.True(Active("ManualPanel"));
				game.Run("wait 0.1");
				Assert.True(Active("pockle1"));
				// The first visit leaves the play count at 2, the value the other launches use.
				Assert.Equal(2, PlayerPrefs.GetInt("KEY_PLAY_COUNT"));
				NoErrors(game);
			}
		}

		[Fact]
		public void CreaturesAppearEveryMinuteNewestFirstAndTheCutButtonSavesTenSeconds()
		{
			using (var game = Launch(("KEY_LEVEL", 3), ("KEY_MAX_POCKLE", 2), ("KEY_POCKLE_2", 0), ("KEY_POCKLE_3", 0)))
			{
				game.Run("wait 1");
				Assert.Equal("60", game.Text("TimerText"));
				Assert.Equal(1f, game.Find("TimeBar").GetComponent<Image>().fillAmount);
				game.Run("wait 13.9");
				// The cut button is hidden 14.9 s after the first second and shown 1.6 s later;
				// pressing it shows an interstitial ad and takes ten seconds off, so the timer
				// reads 34.
				Assert.False(Active("cut10sBtn"));
				game.Run("wait 1.6", "press cut10sBtn");
				Assert.True(game.Printed("[Ad] interstitial shown"));
				Assert.Equal("34", game.Text("TimerText"));
				// 33 more seconds are not enough and one more brings the first creature, pockle2,
				// with its notice and 1/2; pockle1 follows a full minute later.
				game.Run("wait 33");
				Assert.False(Active("pockle2"));
				game.Run("wait 1");
				Assert.True(Active("pockle2"));
				Assert.True(Active("NewPockleInfo"));
				Assert.Equal("1/2", game.Text("ApperText"));
				game.Run("wait 60");
				Assert.True(Active("pockle1"));
				Assert.Equal("2/2", game.Text("ApperText"));
				NoErrors(game);
			}
		}

		[Fact]
		public void FiveTapsSendACreatureOffForItsHearts()
		{
			using (var game = Launch())
			{
				// 61 s lets pockle1 appear; the first tap only makes it the camera's target, and
				// four more send it off.
				game.Run("wait 61", "tap pockle1");
				var creature = game.Find("pockle1");
				Assert.Same(creature, game.Find("Player").GetComponent<MoveCamera>().targetPockle);
				game.Run("wait 0.3");
				for (int i = 0; i < 4; i++) game.Run("tap pockle1", "wait 0.3");
				// A destroyed Unity object converts to false, so this checks that pockle1 was
				// destroyed.
				Assert.False(creature);
				Assert.True(game.Printed("plays SE_delete"));
				Assert.True(Active("Particle_smoke(Clone)"));
				Assert.Equal(1, game.Find("HeartBox").transform.childCount);
				Assert.Equal(2, PlayerPrefs.GetInt("KEY_POCKLE_1"));
				Assert.Equal("60", game.Text("TimerText"));
				NoErrors(game);
			}
		}

		[Fact]
		public void PressedHeartsCountUpAndLeavingBanksTheRest()
		{
			using (var game = Launch())
			{
				game.Run("wait 61");
				SendOff(game, "pockle1");
				// The pressed heart adds 10: KEY_POINT is saved by 0.9 s, while the text still
				// reads 0pt at 0.7 s and reaches 10pt by 1.4 s.
				game.Run("press Heart(Clone)", "wait 0.7");
				Assert.Equal("0pt", game.Text("point_Text"));
				game.Run("wait 0.2");
				Assert.Equal(10, PlayerPrefs.GetInt("KEY_POINT"));
				game.Run("wait 0.5");
				Assert.Equal("10pt", game.Text("point_Text"));
				game.Run("wait 60");
				SendOff(game, "pockle1");
				// The second creature's heart stays unpressed; leaving for the shop banks it, so
				// KEY_POINT reaches 20.
				Assert.Single(game.Find("HeartBox").transform);
				game.Run("press tab_shop", "wait 1.1");
				Assert.Equal("Shop", game.Scene);
				Assert.Equal(20, PlayerPrefs.GetInt("KEY_POINT"));
				NoErrors(game);
			}
		}

		[Fact]
		public void LevelUpSpendsThePointsAndTellsWhatIsNew()
		{
			using (var game = Launch(("KEY_POINT", 160)))
			{
				// Level 2 costs 150 of the 160 points, leaving 10; the next level asks 200.
				game.Run("wait 0.5", "press levelUpBtn");
				Assert.Equal("10pt", game.Text("point_Text"));
				Assert.Equal("02", game.Text("levelInfo"));
				Assert.Equal("Next 200pt", game.Text("nextPoint"));
				// Exactly one of creatures 2 and 3 reads 0 after the level up.
				Assert.Equal(1, new[] { 2, 3 }.Count(n => PlayerPrefs.GetInt("KEY_POCKLE_" + n) == 0));
				Assert.True(Active("LevelUp1"));
				game.Run("press BtnLevelUpOK", "wait 0.5");
				Assert.False(Active("LevelUpPanel"));
				Assert.Equal("Line 1-20", game.Text("NovelText"));
				NoErrors(game);
			}
		}

		[Fact]
		public void LevelSixTeachesSittingAndTheReviewRequestComesOnce()
		{
			// Creatures 2 through 7 are set to -1, with level 5 and ample points, so one press
			// reaches level 6.
			var reached = Enumerable.Range(2, 6).Select(n => ("KEY_POCKLE_" + n, (object)-1));
			using (var game = Launch(reached.Concat(new[] { ("KEY_LEVEL", (object)5), ("KEY_POINT", 100000) }).ToArray()))
			{
				game.Run("wait 0.5", "press levelUpBtn");
				Assert.Equal("Ojipockles learned\n [Sitting]", game.Text("LevelUp4Text"));
				game.Run("press BtnLevelUpOK");
				Assert.True(Active("RequestReviewPanel"));
				// After No, the next level up shows no request and KEY_REVIEW_USER stays 0.
				game.Run("press BtnReviewNo", "press levelUpBtn", "press BtnLevelUpOK");
				Assert.False(Active("RequestReviewPanel"));
				Assert.Equal(0, PlayerPrefs.GetInt("KEY_REVIEW_USER"));
			}
		}

		[Fact]
		public void EachLevelUnlocksItsCreaturesAndRaisesTheMaximumAtItsLevels()
		{
			// unlocks[level] lists the creature numbers that level adds, up to level 40; null
			// means none. Levels 19–24 and 30–40 each add the creature of their own number.
			var unlocks = new int[41][];
			unlocks[2] = new[] { 2, 3 }; unlocks[3] = new[] { 4, 5, 6 }; unlocks[4] = new[] { 7 }; unlocks[7] = new[] { 13 };
			unlocks[8] = new[] { 8, 14 }; unlocks[9] = new[] { 9, 15 }; unlocks[10] = new[] { 10, 16, 25, 26, 27, 28, 29 };
			unlocks[11] = new[] { 11, 17 }; unlocks[12] = new[] { 12, 18 };
			foreach (int n in Enumerable.Range(19, 6).Concat(Enumerable.Range(30, 11))) unlocks[n] = new[] { n };
			// maxPockle starts at 1 and gains one at each of these levels, reaching 1 + 6 = 7 at
			// level 40; LevelUp2 shows exactly at these levels.
			var raises = new[] { 3, 7, 12, 18, 25, 31 };
			using (var game = Launch(("KEY_POINT", 10000000)))
			{
				var data = game.Get<DataManager>();
				var pockles = game.Get<PockleManager>();
				game.Run("wait 0.5");
				var unlocked = new System.Collections.Generic.HashSet<int>();
				for (int level = 2; level <= 40; level++)
				{
					game.Run("press levelUpBtn");
					Assert.Equal(level, data.level);
					if (unlocks[level] != null) unlocked.UnionWith(unlocks[level]);
					// Creatures 2–40 above -100 must be exactly the unlocked set, and level − 1 of
					// them must read 0.
					Assert.Equal(unlocked.OrderBy(n => n), Enumerable.Range(2, 39).Where(n => data.pockleData[n] > -100));
					Assert.Equal(level - 1, Enumerable.Range(2, 39).Count(n => data.pockleData[n] == 0));
					Assert.Equal(1 + raises.Count(r => r <= level), pockles.maxPockle);
					Assert.Equal(raises.Contains(level), Active("LevelUp2"));
				}
				Assert.Equal(7, PlayerPrefs.GetInt("KEY_MAX_POCKLE"));
				Assert.Equal("Level Max", game.Text("nextPoint"));
				Assert.False(Active("levelUpBtn"));
			}
		}

		[Fact]
		public void PointTextCountsUpByHundredsTensThenOnes()
		{
			using (var game = Launch())
			{
				// The debug GUI button adds 100000 points; a 0.017 s wait is about one frame.
				game.Run("wait 0.5", "press BtnDebug", "gui 100000pt追加", "wait 0.017");
				// The text climbs 100 a frame: 100 after one frame, and 60 × 100 = 6000 after
				// about one second.
				Assert.Equal("100pt", game.Text("point_Text"));
				Assert.False(Active("levelUpBtn"));
				game.Run("wait 0.017");
				Assert.True(Active("levelUpBtn"));
				game.Run("wait 0.967");
				Assert.Equal("6000pt", game.Text("point_Text"));
				// Hundreds stop at 99000 with 1000 left. Tens then add 900 in 1.5 s, reaching
				// 99900. Ones add 60 in the next second and the last 40 in the one after.
				game.Run("wait 15.5");
				Assert.Equal("99000pt", game.Text("point_Text"));
				game.Run("wait 1.5");
				Assert.Equal("99900pt", game.Text("point_Text"));
				game.Run("wait 1");
				Assert.Equal("99960pt", game.Text("point_Text"));
				game.Run("wait 1");
				Assert.Equal("100000pt", game.Text("point_Text"));
			}
		}

		[Fact]
		public void SendingOneOfTwoOffDelaysTheNextByOneInterval()
		{
			using (var game = Launch(("KEY_MAX_POCKLE", 2), ("KEY_POCKLE_2", 0)))
			{
				// Both creatures are in after 121 s; after pockle2 is sent off, the second place
				// fills between 57 and 60 s later, a full one-minute interval.
				game.Run("wait 121");
				Assert.Equal("2/2", game.Text("ApperText"));
				SendOff(game, "pockle2");
				Assert.Equal("1/2", game.Text("ApperText"));
				game.Run("wait 57");
				Assert.Equal("1/2", game.Text("ApperText"));
				game.Run("wait 3");
				Assert.Equal("2/2", game.Text("ApperText"));
			}
		}
	}
}
