/*
 * Checks the item window's compass and wand, the magic a wand casts and the food left after time
 * away. Each scene is built through Game with saved values for ranks, points, use counts and
 * timestamps. Helpers fake time away by writing a past tick count, fix the next random pick by
 * searching seeds, and read the per-button counters and the food count. The tests drive input
 * through Game.Run, then compare the dialogue row, saved values and scene objects. One test
 * rewrites saved values between presses, and the next press picks them up.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class ItemTests
	{
		/// <summary>
		/// Writes the UTC tick count of a moment the given seconds back, the form lastTimeData and
		/// lastMagicalTimeData take here. Ago(120) subtracts 120 × 10,000,000 = 1,200,000,000
		/// ticks. TicksPerSecond is a long, so the product is a long and counts such as 864100
		/// seconds don't overflow.
		/// </summary>
		static string Ago(int seconds) { return (DateTime.UtcNow.Ticks - seconds * TimeSpan.TicksPerSecond).ToString(); }

		/// Main on a later visit, today's messages already seen (so no clock-dependent greeting).
		static Game InMain(params (string, object)[] prefs)
		{
			// The day is today's local date as an eight-digit year-month-day number and both
			// greeting counts are 1, so no greeting opens; play count 2 skips the first visit. The
			// test's values come after these and Game sets them in order, so a repeated key such
			// as KEY_DAY in the new-day case overrides the default.
			return new Game("Main", new (string, object)[] { ("KEY_PLAY_COUNT", 2), ("KEY_LANGUAGE", 2), ("KEY_DAY", int.Parse(DateTime.Now.ToString("yyyyMMdd"))),
				("KEY_MORNING_MESSAGE_COUNT", 1), ("KEY_NIGHT_MESSAGE_COUNT", 1) }.Concat(prefs).ToArray());
		}

		/// Seeds the random numbers so the next Random.Range(1, range) gives want.
		static void Roll(int want, int range)
		{
			// Tries seeds 0, 1, 2 … until the first integer draw lands on want. The int overload
			// of Range excludes its upper end, so want must lie in 1..range − 1 or the loop never
			// ends; Roll(2, 16) picks among 1..15.
			for (int s = 0; ; s++)
			{
				UnityEngine.Random.InitState(s);
				// Reseeding with the matching seed undoes the trial draw, so the game's next
				// Range(1, range) repeats it; any other random call the game makes first would use
				// it up instead.
				if (UnityEngine.Random.Range(1, range) == want) { UnityEngine.Random.InitState(s); return; }
			}
		}

		/// <summary>
		/// Follows ItemManager's ItemWindow to the button's Number child; its text and enabled
		/// state stand for the uses left.
		/// </summary>
		static Text Number(Game game, string button) { return game.Get<ItemManager>().ItemWindow.transform.Find(button + "/Number").GetComponent<Text>(); }
		/// <summary>
		/// Each piece of food is a child of FoodBox, so the child count is the food in the room.
		/// </summary>
		static int Foods(Game game) { return game.Find("FoodBox").transform.childCount; }

		[Fact]
		public void CompassPointsAtTheCreatureAndHidesWhenTheCameraTargetsIt()
		{
			// two minutes away: a creature is in the room
			using (var game = InMain(("KEY_COMPASS_RANK", 1), ("KEY_COMPASS_FIRST", 1), ("lastTimeData", Ago(120))))
			{
				// The wait lets the creature from the time away appear before the item tab opens.
				game.Run("wait 2", "press tab_item");
				Assert.Equal("Compass1_en", game.Find("BtnItemCompass").GetComponent<Image>().sprite.name);
				// Rank 1 shows no counter: its first use is free and later ones go through a paid
				// confirm.
				Assert.False(Number(game, "BtnItemCompass").enabled);
				game.Run("press BtnItemCompass", "wait 1");
				var compass = game.Find("CompassObj");
				var toCreature = (game.Find("pockle1").transform.position - compass.transform.position).normalized;
				// A dot product above 0.999 between the compass's forward axis and the unit vector
				// to pockle1 means they differ by under about 2.6 degrees, the arc cosine of
				// 0.999.
				Assert.True(Vector3.Dot(compass.transform.forward, toCreature) > 0.999f);
				Assert.Equal(0, PlayerPrefs.GetInt("KEY_COMPASS_FIRST"));
				game.Run("press tab_item", "press BtnItemCompass", "wait 1");
				Assert.Equal("Line 1-196", game.Text("NovelText"));
				// Two taps close the dialogue; tapping the creature's body makes it the camera's
				// target, and the compass then hides.
				game.Run("press NovelPanel", "press NovelPanel", "tap pockle1/BODY", "wait 0.5");
				Assert.False(compass.activeSelf);
				Assert.Null(Engine.LastException);
			}
		}

		[Fact]
		public void CompassRankZeroNoCreatureAndTheFiftyPointConfirm()
		{
			using (var game = InMain(("KEY_POINT", 60)))
			{
				game.Run("press tab_item");
				// Rank 0 greys the button; casting to Color32 compares whole bytes, so float
				// rounding in the Image color can't fail the check.
				Assert.Equal(new Color32(124, 124, 124, 255), (Color32)game.Find("BtnItemCompass").GetComponent<Image>().color);
				game.Run("press BtnItemCompass", "wait 1");
				Assert.Equal("Line 1-190", game.Text("NovelText"));
				// no creature: the free first use is kept, a paid one costs nothing
				PlayerPrefs.SetInt("KEY_COMPASS_RANK", 1);
				PlayerPrefs.SetInt("KEY_COMPASS_FIRST", 1);
				game.Run("press tab_item", "press BtnItemCompass", "wait 1");
				Assert.Equal("Line 1-200", game.Text("NovelText"));
				Assert.Equal(1, PlayerPrefs.GetInt("KEY_COMPASS_FIRST"));
				PlayerPrefs.SetInt("KEY_COMPASS_FIRST", 0);
				// With the free use cleared, the press goes through the confirm; Yes with no
				// creature again gives row 200 and leaves nowPoint at 60.
				game.Run("press tab_item", "press BtnItemCompass", "wait 1", "press BtnYes", "wait 1");
				Assert.Equal("Line 1-200", game.Text("NovelText"));
				Assert.Equal(60, game.Get<DataManager>().nowPoint);
			}
			using (var game = InMain(("KEY_COMPASS_RANK", 1), ("KEY_POINT", 60), ("lastTimeData", Ago(120))))
			{
				game.Run("wait 1", "press tab_item", "press BtnItemCompass", "wait 1");
				// With a creature present and no free use, the confirm shows the 50-point price
				// and row 202; Yes then spends it, 60 − 50 = 10.
				Assert.Equal("50pt", game.Text("PriceText"));
				Assert.Equal("Line 1-202", game.Text("NovelText"));
				game.Run("press BtnNo");
				Assert.False(game.Get<ItemManager>().ConfirmExchnage.activeSelf);
				game.Run("press tab_item", "press BtnItemCompass", "wait 1", "press BtnYes", "wait 0.5");
				Assert.True(game.Find("CompassObj").activeSelf);
				Assert.Equal(10, PlayerPrefs.GetInt("KEY_POINT"));
			}
			using (var game = InMain(("KEY_COMPASS_RANK", 1), ("KEY_POINT", 40), ("lastTimeData", Ago(120))))
			{
				// 40 points are under the 50-point price, so Yes yields row 193, no compass and no
				// deduction.
				game.Run("wait 1", "press tab_item", "press BtnItemCompass", "wait 1", "press BtnYes", "wait 1");
				Assert.Equal("Line 1-193", game.Text("NovelText"));
				Assert.False(game.Get<ItemManager>().CompassObj.activeSelf);
				Assert.Equal(40, PlayerPrefs.GetInt("KEY_POINT"));
			}
		}

		[Fact]
		public void RankTwoGivesFiveCompassesAndThreeWandsADayAndANewDayResetsThem()
		{
			// Rank 2 allows 5 compass and 3 wand uses a day; with 4 and 2 used today, each counter
			// reads 1.
			using (var game = InMain(("KEY_COMPASS_RANK", 2), ("KEY_WAND_RANK", 2), ("KEY_COMPASS_USECOUNT", 4), ("KEY_WAND_USECOUNT", 2),
				("lastTimeData", Ago(120))))
			{
				game.Run("wait 1", "press tab_item");
				Assert.Equal("1", Number(game, "BtnItemCompass").text);
				Assert.Equal("1", Number(game, "BtnItemWand").text);
				game.Run("press BtnItemCompass", "press tab_item", "press BtnItemWand", "wait 1");
				Assert.True(game.Find("CompassObj").activeSelf);
				Assert.Equal("Line 1-206", game.Text("NovelText"));
				game.Run("press tab_item");
				Assert.Equal("0", Number(game, "BtnItemCompass").text);
				Assert.Equal("0", Number(game, "BtnItemWand").text);
				// At 0 the wand falls back to the paid confirm, 500 points with row 204.
				game.Run("press BtnItemWand", "wait 1");
				Assert.Equal("500pt", game.Text("PriceText"));
				Assert.Equal("Line 1-204", game.Text("NovelText"));
			}
			using (var game = InMain(("KEY_COMPASS_RANK", 2), ("KEY_COMPASS_USECOUNT", 5), ("lastTimeData", Ago(120))))
			{
				// All 5 compass uses spent gives row 202, the row the paid compass prompt shows.
				game.Run("wait 1", "press tab_item", "press BtnItemCompass", "wait 1");
				Assert.Equal("Line 1-202", game.Text("NovelText"));
			}
			// KEY_DAY becomes a number from 1 to 28 (on the 28th, 28 % 28 + 1 = 1), which never
			// equals the eight-digit date. The launch counts as a new day: both counters return to
			// the rank-2 limits and KEY_DAY is rewritten to today.
			using (var game = InMain(("KEY_COMPASS_RANK", 2), ("KEY_WAND_RANK", 2), ("KEY_COMPASS_USECOUNT", 5), ("KEY_WAND_USECOUNT", 3),
				("KEY_DAY", DateTime.Now.Day % 28 + 1)))
			{
				game.Run("press tab_item");
				Assert.Equal("5", Number(game, "BtnItemCompass").text);
				Assert.Equal("3", Number(game, "BtnItemWand").text);
				Assert.Equal(int.Parse(DateTime.Now.ToString("yyyyMMdd")), PlayerPrefs.GetInt("KEY_DAY"));
			}
		}

		[Fact]
		public void WandRowsCastAMagicThatCountsDownAndAllowsNoSecond()
		{
			using (var game = InMain(("KEY_WAND_RANK", 3)))
			{
				// Two dialogue taps bring up the rainbow screen; the third tap draws the magic, so
				// the seed is set just before it.
				game.Run("press tab_item", "press BtnItemWand", "wait 1", "press NovelPanel", "wait 1", "press NovelPanel", "wait 1");
				Assert.True(game.Get<ItemManager>().RainbowScreen.activeSelf);
				Roll(2, 16);
				game.Run("press NovelPanel", "wait 1");
				Assert.False(game.Get<ItemManager>().RainbowScreen.activeSelf);
				Assert.Equal("Line 1-216", game.Text("NovelText"));
				// Roll 2 is the slow magic: Time.timeScale and the camera's timeSpeed both drop to
				// 0.5, and KEY_MAGICAL_TIME records magic 1.
				Assert.Equal(0.5f, Time.timeScale);
				Assert.Equal(0.5f, game.Get<MoveCamera>().timeSpeed);
				Assert.Equal(1, PlayerPrefs.GetInt("KEY_MAGICAL_TIME"));
				// The countdown starts at ten minutes; the pattern allows up to a few seconds of
				// ticking, 10:00 or 09:50–09:59.
				Assert.Matches("^(10:00|09:5\\d)$", game.Text("magicalTimeText"));
				game.Run("press tab_item", "press BtnItemWand", "wait 1");
				// While a magic runs, the wand gives row 198 and casts nothing.
				Assert.Equal("Line 1-198", game.Text("NovelText"));
				Assert.Null(Engine.LastException);
			}
		}

		[Fact]
		public void EachMagicTakesEffectAndRankOneWandIsFreeOnceThenFiveHundredPoints()
		{
			// roll → magical time number, time speed, creature scale, foods added, first row
			var outcomes = new[] { (1, 0, 1f, 1f, 50, 210), (11, 0, 1f, 1f, 100, 213), (2, 1, 0.5f, 1f, 0, 216), (3, 2, 3f, 1f, 0, 220),
				(4, 3, 1f, 0.4f, 0, 224), (5, 4, 1f, 5f, 0, 228), (12, 5, 1f, 20f, 0, 235) };
			// Level 4 runs all seven rolls; level 3 runs only rolls 1 and 11, the two that add
			// food at level 4.
			foreach (int level in new[] { 4, 3 })
				using (var game = InMain(("KEY_WAND_RANK", 3), ("KEY_LEVEL", level)))
					foreach (var (roll, no, speed, scale, foods, row) in outcomes.Where(o => level == 4 || o.Item1 == 1 || o.Item1 == 11))
					{
						int before = Foods(game);
						Roll(roll, 16);
						// Sending RandamMaigic to Common draws the magic directly, skipping the
						// wand dialogue; the seed set just before decides the roll.
						game.Find("Common").SendMessage("RandamMaigic");
						game.Run("wait 0.5");
						// below level 4 food turns into bigger (roll 1) or smaller (roll 11) creatures
						bool food = level == 4 || foods == 0;
						// At level 3 roll 1 gives magic 4, scale 5 and row 228, as roll 5 does at
						// level 4. Roll 11 gives magic 3, scale 0.4 and row 224, as roll 4 does.
						// Neither adds food.
						Assert.Equal(food ? no : roll == 1 ? 4 : 3, game.Get<TimeManager>().magicalTimeNo);
						Assert.Equal(speed, Time.timeScale);
						Assert.Equal(speed, game.Get<MoveCamera>().timeSpeed);
						Assert.Equal(food ? scale : roll == 1 ? 5f : 0.4f, game.Get<PockleManager>().pockleScale);
						Assert.Equal(food ? foods : 0, Foods(game) - before);
						Assert.Equal("Line 1-" + (food ? row : roll == 1 ? 228 : 224), game.Text("NovelText"));
						// Ending the magic and setting scale and speed back to 1 lets the next
						// roll's checks start from the defaults instead of the last magic's.
						game.Get<TimeManager>().UpdateMagicalTime(0);
						game.Get<ItemManager>().MagicScale(1);
						game.Get<ItemManager>().MagicTimeSpeed(1);
					}
			// Rank 1: the first use is free and clears KEY_WAND_FIRST; later uses cost 500, so 600
			// points cover one, leaving 100, and the next Yes finds too few and shows row 193.
			using (var game = InMain(("KEY_WAND_RANK", 1), ("KEY_WAND_FIRST", 1), ("KEY_POINT", 600)))
			{
				game.Run("press tab_item", "press BtnItemWand", "wait 1");
				Assert.Equal("Line 1-206", game.Text("NovelText"));
				Assert.Equal(0, PlayerPrefs.GetInt("KEY_WAND_FIRST"));
				game.Run("press NovelPanel", "press NovelPanel", "press tab_item", "press BtnItemWand", "wait 1");
				Assert.Equal("500pt", game.Text("PriceText"));
				game.Run("press BtnYes", "wait 1");
				Assert.Equal("Line 1-206", game.Text("NovelText"));
				Assert.Equal(100, PlayerPrefs.GetInt("KEY_POINT"));
				game.Run("press NovelPanel", "press NovelPanel", "press tab_item", "press BtnItemWand", "wait 1", "press BtnYes", "wait 1");
				Assert.Equal("Line 1-193", game.Text("NovelText"));
			}
			using (var game = InMain(("KEY_WAND_RANK", 0)))
			{
				// Rank 0 gives row 190, the same answer as a rank-0 compass.
				game.Run("press tab_item", "press BtnItemWand", "wait 1");
				Assert.Equal("Line 1-190", game.Text("NovelText"));
			}
		}

		[Fact]
		public void ARestartDuringMagicRestoresItAndItsEndRestoresScaleAndSpeed()
		{
			// A magic saved as running since five minutes ago is restored at launch with its
			// speed; one second of time away keeps food and creatures from time away out of the
			// check.
			using (var game = InMain(("KEY_MAGICAL_TIME", 2), ("lastMagicalTimeData", Ago(300)), ("lastTimeData", Ago(1))))
			{
				Assert.Equal(3f, Time.timeScale);
				Assert.Equal(3f, game.Get<MoveCamera>().timeSpeed);
				game.Run("wait 1");
				// Ten minutes less the five already gone leaves a little under five, so the timer
				// reads 04: or 05:.
				Assert.Matches("^0[45]:\\d\\d$", game.Text("magicalTimeText"));
			}
			// A magic started ten minutes ago is restored with scale 20, then ends within the
			// first second: row 240, hidden timer, scale and speed back to 1, and KEY_MAGICAL_TIME
			// cleared.
			using (var game = InMain(("KEY_MAGICAL_TIME", 5), ("lastMagicalTimeData", Ago(600)), ("lastTimeData", Ago(1))))
			{
				Assert.Equal(20f, game.Get<PockleManager>().pockleScale);
				game.Run("wait 1");
				Assert.Equal("Line 1-240", game.Text("NovelText"));
				Assert.False(game.Get<TimeManager>().magicalTimeText.activeSelf);
				Assert.Equal(1f, game.Get<PockleManager>().pockleScale);
				Assert.Equal(1f, Time.timeScale);
				Assert.Equal(0, PlayerPrefs.GetInt("KEY_MAGICAL_TIME"));
			}
		}

		[Fact]
		public void FoodWaitsAfterTimeAwayAndTappingItGivesItsHearts()
		{
			using (var game = InMain(("KEY_LEVEL", 4), ("lastTimeData", Ago(300))))
			{
				Assert.Equal(5, Foods(game));
				// Tapping a piece gives one heart; the piece is gone 1.5 seconds later, leaving 4.
				game.Run("tap Food1(Clone)");
				Assert.Equal(1, game.Find("HeartBox").transform.childCount);
				game.Run("wait 1.5");
				Assert.Equal(4, Foods(game));
			}
		}

		[Fact]
		public void FoodFollowsTheTimeAwayBandsAndTheLevel()
		{
			// Rows are level, seconds away and expected food. 863900 and 864100 lie 100 seconds
			// either side of ten days (864000 s), where the count goes from 51 to 50. Level 3 gets
			// none and level 10 gets 51.
			foreach (var (level, seconds, count) in new[] { (4, 240, 4), (4, 3000, 10), (4, 7200, 12), (4, 172800, 36),
				(4, 863900, 51), (4, 864100, 50), (3, 7200, 0), (10, 863900, 51) })
				using (var game = InMain(("KEY_LEVEL", level), ("lastTimeData", Ago(seconds))))
				{
					Assert.Equal(count, Foods(game));
					// At level 10 every piece is worth at most 2 points.
					if (level == 10) Assert.All(game.Find("FoodBox").GetComponentsInChildren<Food>(), f => Assert.True(f.thisFoodPoint <= 2));
				}
		}
	}
}
