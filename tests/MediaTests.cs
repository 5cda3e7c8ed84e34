/*
 * Checks the screenshot panel, the share text in each language, the web page panel and the TV
 * screen's promo image, on launches in a chosen language that skip the first visit. Web and TV
 * tests run inside a ContentServer, whose pages a test writes or deletes before or during a
 * launch. Results are read from the lines the game prints for sound, sharing, the web view and
 * opening URLs, and from the panels and textures left in the scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class MediaTests
	{
		/// <summary>
		/// Play count 3 skips the first visit; no day or greeting counts are set.
		/// </summary>
		static Game Launch(int language) { return new Game("Main", ("KEY_PLAY_COUNT", 3), ("KEY_LANGUAGE", language)); }
		/// <summary>
		/// Joins four bytes from the offset into an int, most significant first; a PNG header
		/// stores width and height this way at bytes 16 and 20.
		/// </summary>
		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

		[Fact]
		public void ScreenshotHidesTheUiWritesAndShowsAPngStopsTimeSharesAndResumes()
		{
			using (var game = Launch(1))
			{
				game.Run("wait 1", "press btn_screenshot", "wait 0.5");
				var path = Application.persistentDataPath + "/screenshot/image.png";
				var png = File.ReadAllBytes(path);
				Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
				// The capture is 1136 × 640, and the sprite shown in the panel has the same width.
				Assert.Equal((1136, 640), (BigEndian(png, 16), BigEndian(png, 20)));
				var main = game.Get<MainScript>();
				Assert.False(main.MainPanel.activeSelf);
				Assert.Equal(1136, game.Find("ScreenShotImage").GetComponent<Image>().sprite.texture.width);
				Assert.Equal(0f, Time.timeScale);
				Assert.True(game.Printed("[Sound] BGM paused"));

				game.Run("press BtnShare");
				Assert.True(game.Printed("[Share] text: 【Android/iPhoneアプリ ちっさいおっさん収集ゲーム】"));
				Assert.True(game.Printed("[Share] url: http://share.example/app"));
				Assert.True(game.Printed("[Share] image: " + path));

				// The back key closes the panel, restarting time and the main music.
				game.Run("key escape", "wait 0.5");
				Assert.Equal(1f, Time.timeScale);
				Assert.True(main.MainPanel.activeSelf);
				Assert.False(game.Get<ScreenShotManager>().ScreenShotPanel.activeSelf);
				Assert.Equal("[Sound] BGM plays BGM_main", game.Log.Last(l => l.StartsWith("[Sound] BGM")));

				// Keeps the first capture's sprite and texture to show that a second capture
				// destroys them; Unity's == reports destroyed objects as null.
				var first = game.Get<ScreenShotManager>().ScreenShotImage.sprite;
				var firstTexture = first.texture;
				game.Run("press btn_screenshot", "wait 0.5");
				Assert.True(first == null && firstTexture == null);
				game.Run("press BtnCloseScreenShot");
				Assert.Equal(1f, Time.timeScale);
				Assert.True(main.MainPanel.activeSelf);
				Assert.Null(Engine.LastException);
			}
		}

		[Fact]
		public void ShareTextFollowsTheLanguage()
		{
			// Languages 2–4; language 1's text is checked in the screenshot test.
			foreach (var (language, text) in new[] { (2, " [Android/iPhone] Little bitty man collecting game"),
				(3, " [Android/iPhone] 收集小矮人遊戲"), (4, " [Android/iPhone] 小小人收集游戏") })
				using (var game = Launch(language))
				{
					game.Run("wait 1", "press btn_screenshot", "wait 0.5", "press BtnShare");
					Assert.True(game.Printed("[Share] text: " + text));
				}
		}

		[Fact]
		public void WebButtonsOpenTheirPageWithATitleAndCloseByButtonOrBackKey()
		{
			// The content server stays up for the whole test and is disposed after the game.
			using (new ContentServer())
			using (var game = Launch(1))
			{
				var web = game.Get<WebViewManager>().webPanel;
				game.Run("wait 1", "press btn_setting", "press BtnCredit", "press BtnWebCredit", "wait 0.2");
				Assert.Equal("クレジット", game.Text("WebViewTitle"));
				// The title follows the language and the show line names the page's address.
				Assert.True(game.Printed("[WebView] show http://www.studio.example/ojipockle/Webview/credit"));
				game.Run("press BtnCloseWeb");
				Assert.False(web.activeSelf);
				Assert.True(game.Printed("[WebView] hide"));

				game.Run("press BtnNews", "wait 0.2");
				Assert.Equal("新着情報", game.Text("WebViewTitle"));
				Assert.True(game.Printed("[WebView] show http://www.studio.example/ojipockle/Webview/newinfo"));
				// The back key closes the web panel as BtnCloseWeb does.
				game.Run("key escape");
				Assert.False(web.activeSelf);

				game.Run("press BtnSite", "wait 0.2");
				// The site's address is followed by " (" and more, so only its start is matched.
				Assert.True(game.Printed("[WebView] show http://www.studio.example/ ("));
				game.Run("key escape", "press btn_manual", "press BtnHelp", "wait 0.2");
				Assert.Equal("操作説明", game.Text("WebViewTitle"));
				Assert.True(game.Printed("[WebView] show http://www.studio.example/ojipockle/Webview/help_room"));
				Assert.Null(Engine.LastException);
			}
		}

		[Fact]
		public void PageMessagesReloadGoBackAndCloseAMissingPageIsLoggedAndTitlesFollowTheLanguage()
		{
			using (var server = new ContentServer())
			{
				// With the news page removed before launch, the panel still gets its title, but
				// the load logs 404 and prints no show line.
				server.Delete("ojipockle/Webview/newinfo");
				using (var game = Launch(2))
				{
					game.Run("wait 1", "press btn_setting", "press BtnNews", "wait 0.2");
					Assert.Equal("NEWS", game.Text("WebViewTitle"));
					Assert.True(game.Printed("ウェブビューが表示できません: 404"));
					Assert.False(game.Printed("[WebView] show"));

					game.Run("press BtnCredit", "press BtnWebCredit", "wait 0.2");
					Assert.Equal("CREDIT", game.Text("WebViewTitle"));
					// Counts loads of the credit page so the reload link can be shown to add
					// exactly one.
					int loaded = game.Log.Count(l => l.EndsWith("loaded http://www.studio.example/ojipockle/Webview/credit"));
					game.Run("link uniwebview://reload", "wait 0.2");
					Assert.Equal(loaded + 1, game.Log.Count(l => l.EndsWith("loaded http://www.studio.example/ojipockle/Webview/credit")));
					// The news page is rewritten with a close link before going back, so back
					// lands on it; the show line is cut at " (" before comparing.
					server.Write("ojipockle/Webview/newinfo", "<a href=\"uniwebview://close\">Close</a>");
					game.Run("link uniwebview://back", "wait 0.2");
					Assert.Equal("[WebView] show http://www.studio.example/ojipockle/Webview/newinfo", game.Log.Last(l => l.StartsWith("[WebView] show")).Split(" (")[0]);
					game.Run("link uniwebview://close", "wait 0.2");
					Assert.False(game.Get<WebViewManager>().webPanel.activeSelf);
					// Closing through the page's link hides the panel and leaves no UniWebView in
					// the scene.
					Assert.Null(game.Get<UniWebView>());
					Assert.Null(Engine.LastException);
				}
				// Titles for languages 3 and 4; language 4 shares language 2's title.
				foreach (var (language, title) in new[] { (3, "新到信息"), (4, "NEWS") })
					using (var game = Launch(language))
					{
						game.Run("wait 1", "press btn_setting", "press BtnNews");
						Assert.Equal(title, game.Text("WebViewTitle"));
					}
			}
		}

		[Fact]
		public void TvShowsThePromoImageAndTappingItOpensItsUrl()
		{
			using (new ContentServer())
			using (var game = Launch(2))
			{
				game.Run("wait 1");
				var tv = game.Find("TvScreen");
				// The promo image becomes the TV's texture, 320 wide, with adNo 1; a tap opens its
				// page from the English folder.
				Assert.Equal(320, tv.GetComponent<Renderer>().material.mainTexture.width);
				Assert.Equal(1, tv.GetComponent<WebImageTexture>().adNo);
				game.Run("tap TvScreen");
				Assert.True(game.Printed("[OpenURL] http://tvscreen.example/") && game.Printed("TVscreen/tv_screen_android_english/promo1.html"));
			}
		}

		[Fact]
		public void TvSwitchNotOnLoadsNothingAndJapaneseDevicesGetTheJapaneseFolder()
		{
			using (var server = new ContentServer())
			{
				// A switch page reading "off" stops the TV: no number URL, no texture, and a tap
				// opens nothing.
				server.Write("ojipockle/TVscreen/switch.html", "off");
				using (var game = Launch(2))
				{
					game.Run("wait 1", "tap TvScreen");
					var tv = game.Get<WebImageTexture>();
					Assert.Null(tv.number_url);
					Assert.Null(tv.GetComponent<Renderer>().material.mainTexture);
					Assert.False(game.Printed("[OpenURL]"));
				}
				server.Write("ojipockle/TVscreen/switch.html", "on");
				// With SYSTEM_LANGUAGE set to Japanese the folder has no _english suffix, though
				// the game language is 2; finally clears the variable so later tests run without
				// it.
				Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "Japanese");
				try
				{
					using (var game = Launch(2))
					{
						game.Run("wait 1", "tap TvScreen");
						Assert.True(game.Printed("TVscreen/tv_screen_android/promo1.html"));
					}
				}
				finally { Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", null); }
			}
		}
	}
}
