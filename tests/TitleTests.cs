/*
 * Tests the Title scene. SYSTEM_LANGUAGE is turned into the saved language, and the play count
 * decides where Start goes. The tests also cover the update button, shown from a served version
 * file, the news banner, whose number rotates through a served count and images, and the ad
 * switch, which is fetched, saved as AD_SWITCH and read by AdManager in Main. Each case sets up
 * its own ContentServer files before the Game starts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class TitleTests
	{
		/// <summary>
		/// Four name,value lines; Main's AdManager reads the values in order into its banner,
		/// smartbanner, inters and movie fields.
		/// </summary>
		const string Ad = "banner,adfuri\nsmartbanner,none\ninters,rand\nmovie,unityads";

		static Game Launch(string language, params (string, object)[] prefs)
		{
			// The language must be set before the scene starts, and the caller's finally clears it
			// so later tests do not inherit it.
			Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", language);
			return new Game("Title", prefs);
		}

		[Fact]
		public void StartGoesToTutorialFirstThenToMain()
		{
			try
			{
				using (var game = Launch("Japanese"))
				{
					game.Run("press StartBtn", "wait 2");
					Assert.Equal("Tutorial", game.Scene);
					// Japanese is saved as 1 and French as 2. A first start with no play count
					// goes to Tutorial and writes no count.
					Assert.Equal(1, PlayerPrefs.GetInt("KEY_LANGUAGE"));
					Assert.False(PlayerPrefs.HasKey("KEY_PLAY_COUNT"));
				}
				using (var game = Launch("French", ("KEY_PLAY_COUNT", 2)))
				{
					game.Run("press StartBtn", "wait 2");
					Assert.Equal("Main", game.Scene);
					Assert.Equal(2, PlayerPrefs.GetInt("KEY_LANGUAGE"));
					// A play count of 2 sends Start to Main and raises the count to 3.
					Assert.Equal(3, PlayerPrefs.GetInt("KEY_PLAY_COUNT"));
				}
			}
			finally { Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", null); }
		}

		[Fact]
		public void NewerVersionShowsUpdateButtonThatOpensTheStore()
		{
			using (new ContentServer())
			using (var game = new Game())
			{
				game.Run("wait 1");
				Assert.Equal("ver.1.0.0", game.Text("versionText"));
				game.Run("press btnUpdate");
				Assert.True(game.Printed("[OpenURL] https://play.google.com/store/apps/details?id="));
			}
		}

		[Fact]
		public void VersionsCompareByPartsAndNoServerLeavesTheButton()
		{
			// Each case gives the installed version, the served version and whether the button
			// stays shown. Versions compare part by part: 1.0.10 against 1.1.0 differs first at 0
			// < 1, so it is shown, and 0.100.0 loses at its first part, so 100 never counts. null
			// means no server.
			foreach (var (installed, served, shown) in new[] { ("1.0.0", "1.0.0", false), ("1.0.0", "0.9.9", false),
				("1.0.10", "1.1.0", true), ("1.0.0", "0.100.0", false), ("1.0.0", null, true) })
				using (var server = served == null ? null : new ContentServer())
				{
					server?.Write("ojipockle/Version/Version_Android.csv", served);
					using (var game = new Game())
					{
						game.Get<VersionManager>().thisVersion = installed;
						// The button is forced on first, so the result shows whether the check hid
						// it; with no server it stays on.
						game.Get<VersionManager>().btnUpdate.SetActive(true);
						game.Run("wait 1");
						Assert.Equal(shown, game.Get<VersionManager>().btnUpdate.activeSelf);
						Assert.Null(Engine.LastException);
					}
				}
		}

		[Fact]
		public void NewsBannerShowsTheFirstImageAndOpensItsUrl()
		{
			using (new ContentServer())
			using (var game = new Game())
			{
				game.Run("wait 1");
				// The first load sets news number 1 and shows its 300-pixel-wide image.
				Assert.Equal(1, PlayerPrefs.GetInt("TITLE_NEWS_NO"));
				Assert.Equal(300, game.Find("TitleBtn").GetComponent<RawImage>().texture.width);
				game.Run("press TitleBtn");
				Assert.True(game.Printed("[OpenURL] http://content.example/") && game.Printed("TitleBtn/news1.html"));
			}
		}

		[Fact]
		public void NewsNumberAdvancesAndWrapsAndStopsQuietlyWithoutCountOrImage()
		{
			using (var server = new ContentServer())
			{
				// saved number, count file (null: missing), image 2 missing → number after, URL opened
				foreach (var (saved, count, noImage, after, url) in new[] {
					(1, "2", false, 2, "news2"), (2, "2", false, 1, "news1"),
					(1, "0", false, 1, null), (1, null, false, 1, null), (1, "2", true, 2, null) })
				{
					// The server is shared across cases, so each case writes or deletes its own
					// files. Cases in order: 1 becomes 2 and opens news2; 2 wraps to 1 with a
					// count of 2; a count of 0 or a missing count keeps 1 and opens nothing; a
					// missing image still advances to 2 but opens nothing.
					if (count == null) server.Delete("ojipockle/TitleBtn/value.html");
					else server.Write("ojipockle/TitleBtn/value.html", count);
					if (noImage) server.Delete("ojipockle/TitleBtn/img2.png");
					using (var game = new Game("Title", ("TITLE_NEWS_NO", saved)))
					{
						game.Run("wait 1", "press TitleBtn");
						Assert.Equal(after, PlayerPrefs.GetInt("TITLE_NEWS_NO"));
						Assert.Equal(url != null, game.Printed("[OpenURL]"));
						if (url != null) Assert.True(game.Printed("TitleBtn/" + url + ".html"));
						Assert.Null(Engine.LastException);
					}
				}
			}
		}

		[Fact]
		public void FetchedAdSwitchIsSavedAndReadInMain()
		{
			using (var server = new ContentServer())
			{
				server.Write("ojipockle/Ad/Android", Ad);
				using (var game = new Game("Title", ("KEY_PLAY_COUNT", 2)))
				{
					game.Run("press StartBtn", "wait 2");
					// The fetched text is saved unchanged as AD_SWITCH before Main loads.
					Assert.Equal(Ad, PlayerPrefs.GetString("AD_SWITCH"));
					Assert.Equal("Main", game.Scene);
					var ads = game.Get<AdManager>();
					Assert.Equal(new[] { "adfuri", "none", "rand", "unityads" }, new[] { ads.ad_banner, ads.ad_smartbanner, ads.ad_inters, ads.ad_movie });
				}
			}
		}

		[Fact]
		public void FailedAdSwitchFetchKeepsTheSavedValue()
		{
			// With no server the fetch fails, and the saved value still feeds AdManager.
			using (var game = new Game("Title", ("KEY_PLAY_COUNT", 2), ("AD_SWITCH", Ad)))
			{
				game.Run("press StartBtn", "wait 2");
				Assert.Equal(Ad, PlayerPrefs.GetString("AD_SWITCH"));
				Assert.Null(Engine.LastException);
				var ads = game.Get<AdManager>();
				Assert.Equal("unityads", ads.ad_movie);
				Assert.False(ads.UnityAdsBtn.activeSelf);
			}
		}

		[Fact]
		public void SameAdSwitchIsNotSavedAgainAndCrLfLinesReadAsValues()
		{
			// The same text with CRLF endings is already saved, so nothing new is logged, and the
			// values are read without a trailing carriage return.
			var crlf = Ad.Replace("\n", "\r\n");
			using (var server = new ContentServer())
			{
				server.Write("ojipockle/Ad/Android", crlf);
				using (var game = new Game("Title", ("KEY_PLAY_COUNT", 2), ("AD_SWITCH", crlf)))
				{
					game.Run("press StartBtn", "wait 2");
					Assert.False(game.Printed("広告番号は"));
					var ads = game.Get<AdManager>();
					Assert.Equal(new[] { "adfuri", "none", "rand", "unityads" }, new[] { ads.ad_banner, ads.ad_smartbanner, ads.ad_inters, ads.ad_movie });
				}
			}
		}
	}
}
