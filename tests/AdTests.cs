/*
 * Checks how the game picks and hides ad banners, interstitials and the reward video. Each case
 * runs in a fresh Game, started in one scene with saved prefs and driven by scripted commands.
 * Launch always saves a play count of 3 and the language, adds an AD_SWITCH text built by Switch
 * unless that text is null, and appends any extra pairs. Most checks read the printed log: a mark
 * taken as Log.Count before a command, passed to Since, limits an assertion to what that command
 * and later ones printed. The reward checks read component state and PlayerPrefs directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Tests
{
	public class AdTests
	{
		const string AdmobBanner = "[Ad] banner shown: Banner", AdmobHidden = "[Ad] banner hidden: Banner";
		const string AdfuriBanner = "[Ad] Adfurikun custom banner 0 shown", AdfuriHidden = "[Ad] Adfurikun custom banner 0 hidden";

		/// <summary>
		/// Gives one "slot,provider" line per slot. For example, Switch("adfuri") gives
		/// "banner,adfuri\nsmartbanner,admob\ninters,admob\nmovie,unityads", so the reward video is
		/// always on unityads.
		/// </summary>
		static string Switch(string banner, string smart = "admob", string inters = "admob")
		{
			return "banner," + banner + "\nsmartbanner," + smart + "\ninters," + inters + "\nmovie,unityads";
		}
		/// <summary>
		/// A null adSwitch saves no AD_SWITCH at all, and the next test shows the game treats that
		/// differently from "admob" or "none". The extra pairs go after the two defaults.
		/// </summary>
		static Game Launch(string scene, int language, string adSwitch, params (string, object)[] more)
		{
			var prefs = new List<(string, object)> { ("KEY_PLAY_COUNT", 3), ("KEY_LANGUAGE", language) };
			if (adSwitch != null) prefs.Add(("AD_SWITCH", adSwitch));
			return new Game(scene, prefs.Concat(more).ToArray());
		}
		/// What was printed from the given log line on.
		static string Since(Game game, int mark) { return string.Join("\n", game.Log.Skip(mark)); }

		/// <summary>
		/// With language 1 the game follows the switch: it shows the Adfurikun banner, and the
		/// joined string requires the banner-hidden line to sit directly before the Adfurikun
		/// interstitial line. With language 2 and the same switch, the AdMob banner and
		/// interstitial appear. The Title scene shows the smart banner instead.
		/// </summary>
		[Fact]
		public void BannersAndInterstitialsFollowLanguageAndAdSwitch()
		{
			using (var game = Launch("Title", 1, Switch("adfuri")))
			{
				game.Run("wait 0.5");
				Assert.True(game.Printed("[Ad] banner shown: SmartBanner"));
			}
			using (var game = Launch("Main", 1, Switch("adfuri", inters: "adfuri")))
			{
				game.Run("wait 1");
				Assert.True(game.Printed(AdfuriBanner));
				Assert.False(game.Printed(AdmobBanner));
				game.Run("wait 16");
				int mark = game.Log.Count;
				game.Run("press cut10sBtn");
				Assert.Contains(AdfuriHidden + "\n[Ad] Adfurikun interstitial 0 shown", Since(game, mark));
			}
			using (var game = Launch("Main", 2, Switch("adfuri", inters: "adfuri")))
			{
				game.Run("wait 1");
				Assert.True(game.Printed(AdmobBanner));
				Assert.False(game.Printed(AdfuriBanner));
				game.Run("wait 16");
				int mark = game.Log.Count;
				game.Run("press cut10sBtn");
				// shown when loaded, and requested again after it closes
				Assert.Contains("[Ad] interstitial shown\n", Since(game, mark));
				// EndsWith makes the close message and then the ready message the very last two
				// lines printed after the press.
				Assert.EndsWith("AdMobインタースティシャル閉じたよ\nAdMobインタースティシャル用意ができました", Since(game, mark));
			}
		}

		[Fact]
		public void JapaneseBannerAndInterstitialChoicesAndTheSmartBannerSwitch()
		{
			// ad_banner (null: no AD_SWITCH saved), ad_inters → AdMob banner, Adfurikun banner; AdMob, Adfurikun interstitial
			foreach (var (banner, inters, admob, adfuri, admobInters, adfuriInters) in new[] {
				("admob", "admob", true, false, true, false), ("none", "none", false, false, false, false),
				(null, null, false, true, false, true), ("other", "other", false, true, false, true) })
				using (var game = Launch("Main", 1, banner == null ? null : Switch(banner, inters: inters)))
				{
					game.Run("wait 17", "press cut10sBtn");
					// Both flags are compared as a pair so a failure reports the AdMob and
					// Adfurikun results together. An unknown provider name ("other") gives the
					// same result as having no AD_SWITCH: Adfurikun for both the banner and the
					// interstitial.
					Assert.Equal((admob, adfuri), (game.Printed(AdmobBanner), game.Printed(AdfuriBanner)));
					Assert.Equal((admobInters, adfuriInters), (game.Printed("[Ad] interstitial shown"), game.Printed("Adfurikun interstitial 0 shown")));
				}
			using (var game = Launch("Main", 1, Switch("rand")))
			{
				// the menu button hides and shows the banner: a coin toss each time
				for (int i = 0; i < 20; i++) game.Run("press BtnMenu", "press BtnMenu");
				// If each toss is even, this fails only when all 20 showings land on one provider,
				// which has odds of 2 in 2^20, about 1 in 524,288.
				Assert.True(game.Printed(AdmobBanner) && game.Printed(AdfuriBanner));
			}
			using (var game = Launch("Title", 1, Switch("admob", smart: "none")))
			{
				game.Run("wait 0.5");
				// Printed matches part of a line, as the "SE_twinkle" check below shows, so with
				// smartbanner set to none this rules out any "banner shown" line at all.
				Assert.False(game.Printed("[Ad] banner shown"));
			}
		}

		[Fact]
		public void BannerIsHiddenWhileSettingsQuitLevelUpAndWebPanelsAreOpen()
		{
			// ContentServer sets CONTENT_SERVER inside this block, so the WWW stub maps the game's
			// fetches to the local copy instead of failing with "Cannot resolve destination host".
			// Language 2 with no AD_SWITCH gives the AdMob banner.
			using (new ContentServer())
			using (var game = Launch("Main", 2, null, ("KEY_POINT", 200)))
			{
				game.Run("wait 1");
				foreach (var (open, close) in new[] { ("press btn_setting", "press BtnCloseSetting"), ("key escape", "key escape") })
				{
					int mark = game.Log.Count;
					game.Run(open);
					// The hide line carries the banner size and corner, and it must be the last
					// thing the open command printed. The show line after closing may appear
					// anywhere after the same mark.
					Assert.EndsWith(AdmobHidden + " (320x50) at TopRight", Since(game, mark));
					game.Run(close);
					Assert.Contains(AdmobBanner, Since(game, mark));
				}
				// the item window leaves it; the level-up panel and a web page hide it, and closing them does not bring it back
				int at = game.Log.Count;
				game.Run("press tab_item", "press BtnCloseItem");
				Assert.DoesNotContain("[Ad]", Since(game, at));
				game.Run("press levelUpBtn");
				Assert.Contains(AdmobHidden, Since(game, at));
				at = game.Log.Count;
				// Closing the level-up panel alone leaves the banner hidden. The two BtnMenu
				// presses, hiding and then showing, are what bring the show line back.
				game.Run("press BtnLevelUpOK", "press BtnMenu", "press BtnMenu");
				Assert.Contains(AdmobBanner, Since(game, at));
				at = game.Log.Count;
				game.Run("press btn_manual", "press BtnHelp", "wait 0.2");
				Assert.Contains(AdmobHidden, Since(game, at));
				at = game.Log.Count;
				// The one-second wait gives any delayed re-show time to print before the check
				// that none came.
				game.Run("press BtnCloseWeb", "wait 1");
				Assert.DoesNotContain(AdmobBanner, Since(game, at));
			}
		}

		/// <summary>
		/// Every reward test starts in Main in language 2 with no AD_SWITCH. The level pair goes
		/// after any extras.
		/// </summary>
		static Game Level(int level, params (string, object)[] more)
		{
			return Launch("Main", 2, null, more.Append(("KEY_LEVEL", level)).ToArray());
		}
		/// <summary>
		/// Hearts are counted as the children of TouchManager's HeartBox.
		/// </summary>
		static int Hearts(Game game) { return game.Get<TouchManager>().HeartBox.transform.childCount; }

		[Fact]
		public void RewardVideoFromLevelFiveGivesHeartsAndSavesTheTime()
		{
			using (var game = Level(5))
			{
				game.Run("wait 1", "press UnityAdsBtn", "wait 0.5");
				var ads = game.Get<AdManager>();
				var main = game.Get<MainScript>();
				Assert.True(main.MovieWindow.activeSelf);
				Assert.False(ads.UnityAdsBtn.activeSelf);
				// Pressing UnityAdsBtn saves the current UTC time as a ticks string in
				// lastMovieTimeData. The check allows that time to be at most one minute old.
				Assert.InRange(DateTime.UtcNow.Ticks - long.Parse(PlayerPrefs.GetString("lastMovieTimeData")), 0, TimeSpan.TicksPerMinute);

				var pockles = game.Get<PockleManager>();
				float before = pockles.countUp;
				game.Run("press BtnWatchMovie");
				Assert.False(main.MovieWindow.activeSelf);
				// With NextResult left unset, the video gives 30 hearts and adds 15 to countUp,
				// with 0.1 of slack for frame time.
				Assert.Equal(30, Hearts(game));
				Assert.InRange(pockles.countUp - before, 15f, 15.1f);
				Assert.True(game.Printed("[Sound] plays SE_twinkle"));
				game.Run("wait 1", "swipe Heart(Clone)", "wait 2");
				Assert.Equal(300, PlayerPrefs.GetInt("KEY_POINT"));
				// The button stays hidden after the reward because the six-hour wait counts from
				// the saved time.
				Assert.False(ads.UnityAdsBtn.activeSelf);
				// back from the background six hours later, the window opens at full size again
				PlayerPrefs.SetString("lastMovieTimeData", DateTime.UtcNow.AddHours(-6).Ticks.ToString());
				Engine.Broadcast("OnApplicationPause", false);
				game.Run("wait 0.1", "press UnityAdsBtn", "wait 0.5");
				Assert.Equal(Vector3.one, main.MovieWindow.transform.localScale);
				Assert.Null(Engine.LastException);
			}
		}

		[Fact]
		public void SkippedGivesTenFailedNoneAndTheButtonWaitsSixHoursFromLevelFive()
		{
			foreach (var (result, hearts) in new[] { (ShowResult.Skipped, 10), (ShowResult.Failed, 0) })
				using (var game = Level(5))
				{
					// Opening the reward window from the item tab must first close the item
					// window.
					game.Run("wait 1", "press tab_item", "press UnityAdsBtn");
					Assert.False(game.Get<MainScript>().ItemWindow.activeSelf);
					// NextResult decides how the next reward video ends. Skipped must give 10
					// hearts and Failed none, and neither may raise countUp by more than 0.1.
					Advertisement.NextResult = result;
					float before = game.Get<PockleManager>().countUp;
					game.Run("press BtnWatchMovie");
					Assert.Equal(hearts, Hearts(game));
					Assert.InRange(game.Get<PockleManager>().countUp - before, 0f, 0.1f);
					Assert.Equal(hearts > 0, game.Printed("SE_twinkle"));
				}
			// Below level 5 the reward button does not appear.
			using (var game = Level(4))
			{
				game.Run("wait 1");
				Assert.False(game.Get<AdManager>().UnityAdsBtn.activeSelf);
			}
			// Worked case: a watch saved six hours minus one minute ago (5 h 59 min) keeps the
			// button hidden. Moving the saved time to six hours ago and resuming shows the button.
			var sixHoursAgo = DateTime.UtcNow.AddHours(-6).Ticks;
			using (var game = Level(5, ("lastMovieTimeData", (sixHoursAgo + TimeSpan.TicksPerMinute).ToString())))
			{
				game.Run("wait 1");
				var button = game.Get<AdManager>().UnityAdsBtn;
				Assert.False(button.activeSelf);
				// back from the background after the six hours have passed
				PlayerPrefs.SetString("lastMovieTimeData", sixHoursAgo.ToString());
				Engine.Broadcast("OnApplicationPause", false);
				game.Run("wait 0.1");
				Assert.True(button.activeSelf);
				// The back key closes the reward window without playing a video.
				game.Run("press UnityAdsBtn", "key escape");
				Assert.False(game.Get<MainScript>().MovieWindow.activeSelf);
			}
		}
	}
}
