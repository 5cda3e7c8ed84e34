/*
 * Checks the room's lighting by clock and level, the light switch, menu sliding and camera spots,
 * the settings panel, each language's texts and fonts, the review request and the daily greetings.
 * Clock fixes the local hour by setting TZ for the span of a using block. It is created before
 * Game, so the scene reads the chosen hour when it loads. Lights runs the show command and keeps
 * its last lights line, the string most assertions compare.
 */
using System;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// Sets the time zone (TZ) so that the clock reads this hour, as running the player under TZ does.
	sealed class Clock : IDisposable
	{
		/// <summary>
		/// The TZ value at creation, put back on Dispose; null removes the variable.
		/// </summary>
		readonly string saved = Environment.GetEnvironmentVariable("TZ");
		public Clock(int hour)
		{
			// Hours from UTC to the wanted hour, brought into 0..23; the second % 24 is needed
			// because C#'s % keeps the sign of a negative left side. Wanting 2 at UTC 20: (2 − 20)
			// % 24 = −18, + 24 = 6.
			int offset = ((hour - DateTime.UtcNow.Hour) % 24 + 24) % 24;
			// Offsets above 14 become negative, keeping the zone within UTC−9..UTC+14; wanting 20
			// at UTC 3 gives 17, then −7.
			if (offset > 14) offset -= 24;
			// Etc/GMT names carry the opposite sign, so offset 7, seven hours ahead of UTC, is
			// written Etc/GMT-7; offset 0 gives Etc/GMT+0.
			Set("Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs(offset));
		}
		public void Dispose() { Set(saved); }
		/// <summary>
		/// ClearCachedData drops the cached local zone so the next read of local time uses the new
		/// TZ.
		/// </summary>
		static void Set(string tz) { Environment.SetEnvironmentVariable("TZ", tz); TimeZoneInfo.ClearCachedData(); }
	}

	public class RoomTests
	{
		static Game Launch(params (string, object)[] prefs)
		{
			// Only play count 2 and English are set; the day and greeting counts stay unset.
			return new Game("Main", new[] { ("KEY_PLAY_COUNT", (object)2), ("KEY_LANGUAGE", 2) }.Concat(prefs).ToArray());
		}
		/// The lights line of `show`.
		static string Lights(Game game) { game.Run("show"); return game.Log.Last(l => l.StartsWith("  lights:")); }
		static float X(Game game, string name) { return game.Find(name).transform.localPosition.x; }

		[Fact]
		public void LowLevelRoomIsAtNightAndTheSwitchTogglesTheLamp()
		{
			// At 10 a level-2 room still gets the night lights and sky. The switch swaps the room
			// light for the TV light with a darker ambient and plays SE_switch; switching back
			// plays SE_light.
			using (new Clock(10))
			using (var game = Launch(("KEY_LEVEL", 2)))
			{
				game.Run("wait 1");
				Assert.Equal("  lights: RoomLight (1,1,1) x1; ambient (0.82,0.65,0.53); sky SkyBoxNight", Lights(game));
				Assert.Equal(new Vector3(1.94f, 3.5f, 3.4f), game.Find("Curtain3").transform.localPosition);
				game.Run("tap Switch");
				Assert.True(game.Printed("[Sound] plays SE_switch"));
				Assert.Equal("  lights: TvLight (1,1,1) x1; ambient (0.11,0.14,0.37); sky SkyBoxNight", Lights(game));
				game.Run("tap Switch");
				Assert.True(game.Printed("[Sound] plays SE_light"));
				Assert.StartsWith("  lights: RoomLight (1,1,1) x1; ambient (0.82,0.65,0.53)", Lights(game));
			}
		}

		[Fact]
		public void ClockChoosesLightsIntensityAndSkyAndTheSwitchOnlySoundsByDay()
		{
			// Hour and a piece of the lights line: the sun's intensity at 8, 12 and 17, the room
			// light at 20 and the TV light at 2.
			foreach (var (hour, lights) in new[] {
				(8, " x0.4; ambient "), (12, " x0.6; ambient "), (17, " x0.35; ambient "), (20, "RoomLight"), (2, "TvLight") })
				using (new Clock(hour))
				using (var game = Launch(("KEY_LEVEL", 5)))
				{
					game.Run("wait 1");
					var line = Lights(game);
					Assert.Contains(lights, line);
					// Sky by hour: night before 6 or from 19, morning before 10, noon before 16,
					// sunset after. The sun light shows only from 6 to 18.
					Assert.EndsWith(hour < 6 || hour >= 19 ? "SkyBoxNight" : hour < 10 ? "SkyBoxMorning" : hour < 16 ? "SkyBoxNoon" : "SkyBoxSunset", line);
					Assert.Equal(hour >= 6 && hour < 19, line.Contains("SunLight"));
					// Only the noon run tries the switch: by day it plays SE_switch but leaves the
					// lights line unchanged.
					if (hour != 12) continue;
					game.Run("tap Switch");
					Assert.True(game.Printed("[Sound] plays SE_switch"));
					Assert.Equal(line, Lights(game));
				}
		}

		[Fact]
		public void MenuSlidesTabsOutAndBackCameraCyclesAimingOffReleases()
		{
			using (new Clock(12))
			using (var game = Launch())
			{
				game.Run("wait 1", "press BtnMenu", "wait 1");
				// Opening the menu slides tab_item to −80 and btn_campos to 40 and hides the
				// banner ad; closing returns them to 0 and −45 within 1.2 s.
				Assert.Equal((-80f, 40f), (X(game, "tab_item"), X(game, "btn_campos")));
				Assert.True(game.Printed("[Ad] banner hidden"));
				// Clearing the log makes the banner-shown check see only lines printed after the
				// close.
				game.Log.Clear();
				game.Run("press BtnMenu", "wait 1.2");
				Assert.Equal((0f, -45f), (X(game, "tab_item"), X(game, "btn_campos")));
				Assert.True(game.Printed("[Ad] banner shown"));

				var player = game.Find("Player").transform;
				// Four camera spots round the room at height 6.2, each facing the centre, in
				// order; six presses show the fifth wrapping back to the first.
				foreach (var (x, z, yaw) in new[] { (-6.8f, 0f, 90f), (0f, -7f, 0f), (6.8f, 0f, 270f), (0f, 7f, 180f), (-6.8f, 0f, 90f), (0f, -7f, 0f) })
				{
					game.Run("press btn_campos");
					Assert.Equal(new Vector3(x, 6.2f, z), player.localPosition);
					// Yaw is compared to one decimal place, so float error in eulerAngles doesn't
					// fail it.
					Assert.Equal(yaw, player.eulerAngles.y, 1);
				}

				// After pockle1 appears, tapping its body targets it; aimingOffBtn drops the
				// target and hides itself.
				game.Run("wait 61", "tap pockle1/BODY", "wait 0.5");
				var move = player.GetComponent<MoveCamera>();
				Assert.Equal("pockle1", move.targetPockle.name);
				game.Run("press aimingOffBtn");
				Assert.Null(move.targetPockle);
				Assert.False(move.aimingOffBtn.activeSelf);
				Assert.Null(Engine.LastException);
			}
		}

		[Fact]
		public void SettingsVolumesManualCreditBackKeyLanguageAndQuit()
		{
			using (new Clock(12))
			using (var game = Launch())
			{
				var main = game.Get<MainScript>();
				game.Run("wait 1", "press btn_setting");
				Assert.True(game.Printed("[Ad] banner hidden"));
				// The English button wears active_lang with white text; with no clear saved, the
				// dummy epilogue button shows instead of the real one.
				Assert.Same(main.active_lang, game.Find("Btn_Language2").GetComponent<Image>().sprite);
				Assert.Equal(Color.white, game.Find("Btn_Language2/Text").GetComponent<Text>().color);
				Assert.False(main.BtnEpilogue.activeSelf);
				Assert.True(main.BtnEpilogue_Dummy.activeSelf);

				// Slider values are saved as given, shown times ten as percent, and divided by ten
				// for the BGM source, 5 / 10 = 0.5.
				game.Run("slide BGMSlider 5", "slide SESlider 3");
				Assert.Equal((5f, 3f), (PlayerPrefs.GetFloat("SETTING_BGM_VOLUME"), PlayerPrefs.GetFloat("SETTING_SE_VOLUME")));
				Assert.Equal(("50%", "30%"), (game.Text("BGMVolumeText"), game.Text("SEVolumeText")));
				Assert.Equal(0.5f, game.Get<SoundManager>().audioBGM.volume, 3);
				Assert.True(game.Printed("[Sound] plays SE_duck1"));

				game.Run("press btn_manual");
				Assert.Equal("How to play", game.Text("ManualText"));
				game.Run("press BtnCloseManual", "press BtnCredit");
				Assert.False(main.ManualPanel.activeSelf);
				Assert.True(main.CreditWindow.activeSelf);
				game.Run("press BtnCloseCredit");
				Assert.False(main.CreditWindow.activeSelf);

				// The back key first closes settings, then opens the quit prompt, then closes it.
				game.Run("key escape");
				Assert.False(main.SettingPanel.activeSelf);
				game.Run("key escape");
				Assert.Equal("Quit the app?", game.Text("QuitText"));
				game.Run("key escape");
				Assert.False(main.QuitAppPanel.activeSelf);

				// Choosing language 3 saves it and reloads Title after 1.5 s; starting again shows
				// the settings title in that language.
				game.Run("press btn_setting", "press Btn_Language3", "wait 1.5");
				Assert.Equal(("Title", 3), (game.Scene, PlayerPrefs.GetInt("KEY_LANGUAGE")));
				game.Run("press StartBtn", "wait 2", "press btn_setting");
				Assert.Equal("設定", game.Text("SettingTitle"));
				game.Run("press BtnQuit", "press BtnQuitYes");
				Assert.True(game.Printed("[Application] Quit"));
				Assert.True(Engine.QuitRequested);
			}
		}

		[Fact]
		public void LanguageChoosesTextsImageDialogueColumnFontAndSpeed()
		{
			// Index 0 is unused so each array is read by language number 1–4.
			var rows = new[] { "", "台詞1-60", "Line 1-60", "台詞1-60", "台词1-60" };
			var manual = new[] { "", "あそびかた", "How to play", "玩法", "玩法" };
			foreach (int lang in new[] { 1, 2, 3, 4 })
				using (var game = new Game("Main", ("KEY_PLAY_COUNT", 2), ("KEY_LANGUAGE", lang), ("KEY_REVIEW_USER", 1), ("KEY_CLEAR_GAME", 1)))
				{
					game.Run("wait 0.1");
					// English types a letter a frame; the others one every third frame
					Assert.Equal(lang == 2 ? "Line 1" : rows[lang].Substring(0, 2), game.Text("NovelText"));
					game.Run("wait 1");
					var novel = game.Find("NovelText").GetComponent<Text>();
					Assert.Equal(rows[lang], novel.text);
					// Only language 1 keeps the default font; English alone uses size 30, and
					// languages 3 and 4 cap best-fit text at 34.
					Assert.Equal(lang != 1, novel.font == game.Get<TextManager>().foreignFont);
					Assert.Equal(lang == 2, novel.fontSize == 30);
					Assert.Equal(lang >= 3, novel.resizeTextMaxSize == 34);

					game.Run("press btn_manual");
					Assert.Equal(manual[lang], game.Text("ManualText"));
					Assert.Equal(lang != 1, game.Find("ManualPanel").GetComponent<Image>().sprite.name == "ManualPanel_en");
					game.Run("press BtnCloseManual", "press btn_setting");
					var main = game.Get<MainScript>();
					Assert.Same(main.active_lang, main.Btn_Language[lang].GetComponent<Image>().sprite);
					Assert.True(main.BtnEpilogue.activeSelf);
					Assert.False(main.BtnEpilogue_Dummy.activeSelf);
				}
		}

		[Fact]
		public void ReviewYesOpensTheStoreAndTheNextLaunchThanksWithTheWand()
		{
			using (new Clock(12))
			using (var game = Launch(("KEY_LEVEL", 4), ("KEY_POINT", 1000), ("KEY_POCKLE_2", -1)))
			{
				// Level 4 with 1000 points levels up to 5, which brings the review request; Yes
				// opens the store page and saves 1.
				game.Run("wait 1", "press levelUpBtn", "wait 1", "press BtnLevelUpOK", "press BtnReviewYes");
				Assert.True(game.Printed("[OpenURL] https://play.google.com/store/apps/details?id="));
				Assert.False(game.Get<MainScript>().RequestReviewPanel.activeSelf);
				Assert.Equal(1, PlayerPrefs.GetInt("KEY_REVIEW_USER"));

				// Host.Start reloads Main on the same data folder and saved values, as a later
				// launch would; that launch thanks the player on row 60, and three taps on, the
				// wand's dialogue begins at row 206 with KEY_REVIEW_USER at 2.
				Host.Start("Main");
				game.Run("wait 1");
				Assert.Equal("Line 1-60", game.Text("NovelText"));
				game.Run("press NovelPanel", "wait 0.5", "press NovelPanel", "wait 0.5", "press NovelPanel", "wait 1");
				Assert.Equal("Line 1-206", game.Text("NovelText"));
				Assert.Equal(2, PlayerPrefs.GetInt("KEY_REVIEW_USER"));
			}
		}

		[Fact]
		public void GreetingsNightAndMorningOnceADayAfterClearOnceReviewNoSavesZero()
		{
			// Hour, expected row and the count it sets: night at 2, morning at 5, and at noon the
			// text shown once after a clear.
			foreach (var (hour, row, key) in new[] { (2, "Line 1-80", "KEY_NIGHT_MESSAGE_COUNT"), (5, "Line 1-70", "KEY_MORNING_MESSAGE_COUNT"),
				(12, "Line 1-90", "KEY_CLEAR_AFTER_TEXT") })
				using (new Clock(hour))
				using (var game = Launch(("KEY_CLEAR_GAME", 1)))
				{
					game.Run("wait 1");
					Assert.Equal(row, game.Text("NovelText"));
					Assert.Equal(1, PlayerPrefs.GetInt(key));
					// A relaunch with the count saved shows no dialogue, so each greeting comes
					// once.
					Host.Start("Main");
					game.Run("wait 1");
					Assert.False(game.Get<TextManager>().NovelPanel.activeSelf);
				}

			using (new Clock(12))
			using (var game = Launch(("KEY_LEVEL", 4), ("KEY_POINT", 1000), ("KEY_POCKLE_2", -1)))
			{
				// No closes the request, saves 0 so the key exists, and opens nothing.
				game.Run("wait 1", "press levelUpBtn", "wait 1", "press BtnLevelUpOK", "press BtnReviewNo");
				Assert.False(game.Get<MainScript>().RequestReviewPanel.activeSelf);
				Assert.Equal((true, 0), (PlayerPrefs.HasKey("KEY_REVIEW_USER"), PlayerPrefs.GetInt("KEY_REVIEW_USER")));
				Assert.False(game.Printed("[OpenURL]"));
			}
		}
	}
}
