/*
 * Drives the Shop scene through the Game harness: it sets starting PlayerPrefs, runs scripted
 * commands such as press, wait and key, then checks the dialogue text, the saved prefs and which
 * panels are visible. The tests cover buying a compass with points, the answers for an item
 * already owned or too expensive, a wand purchase, and point packs bought through a ContentServer.
 * Rows is the shared step that moves the dialogue forward.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
	public class ShopTests
	{
		/// <summary>
		/// One tap on the dialogue panel and a one-second wait, so each Run(Rows) moves the
		/// conversation forward by one step.
		/// </summary>
		static readonly string[] Rows = { "press NovelPanel", "wait 1" };

		[Fact]
		public void ChoosingAnItemAndSayingYesBuysItAndTheBackKeyReturnsToMain()
		{
			// 4000 points is enough for the 3000pt item, so buying it leaves 4000 - 3000 = 1000.
			using (var game = new Game("Shop", ("KEY_POINT", 4000), ("KEY_LANGUAGE", 2)))
			{
				game.Run("wait 2");
				Assert.Equal("Line 2-0", game.Text("NovelText"));
				game.Run("press compass2", "wait 1");
				Assert.Equal("Line 2-20", game.Text("NovelText"));
				game.Run(Rows); game.Run(Rows);
				Assert.Equal("Line 2-80", game.Text("NovelText"));
				game.Run(Rows);
				Assert.Equal("Exchange 3000pt?", game.Text("ConfirmExchnage/Item/Text"));
				game.Run("press YesBtn", "wait 1");
				Assert.Equal(1000, PlayerPrefs.GetInt("KEY_POINT"));
				// Buying compass2 sets the compass rank to 2, marks the box sold out and closes
				// the confirm panel.
				Assert.Equal(2, PlayerPrefs.GetInt("KEY_COMPASS_RANK"));
				Assert.True(game.Find("compass2/SoldOut").activeSelf);
				Assert.False(game.Get<ShopScript>().ConfirmExchnage.activeSelf);
				// With no panel open, the escape key leaves the shop for Main.
				game.Run("key escape", "wait 2");
				Assert.Equal("Main", game.Scene);
				Assert.Null(Engine.LastException);
			}
		}

		[Fact]
		public void CheckPriceAnswersOwnedOrShortAndRankOneSetsTheFirstUseFlag()
		{
			// Rank 1 means compass1 is already owned, and 2500 points is short of the 3000 needed
			// for compass3.
			using (var game = new Game("Shop", ("KEY_POINT", 2500), ("KEY_COMPASS_RANK", 1), ("KEY_LANGUAGE", 2)))
			{
				game.Run("wait 2");
				Assert.True(game.Find("compass1/SoldOut").activeSelf);
				game.Run("press compass1", "wait 1"); game.Run(Rows); game.Run(Rows);
				Assert.Equal("Line 2-90", game.Text("NovelText"));
				game.Run("press compass3", "wait 1"); game.Run(Rows); game.Run(Rows);
				Assert.Equal("Line 2-70", game.Text("NovelText"));

				game.Run("press WandTab", "press wand1", "wait 1"); game.Run(Rows); game.Run(Rows); game.Run(Rows);
				// Escape while the wand confirm panel is open only closes that panel, and the
				// scene stays Shop.
				game.Run("key escape", "wait 1");
				Assert.Equal("Shop", game.Scene);
				Assert.False(game.Get<ShopScript>().ConfirmExchnage.activeSelf);
				game.Run("press wand1", "wait 1"); game.Run(Rows); game.Run(Rows); game.Run(Rows);
				game.Run("press YesBtn", "wait 1");
				// The wand purchase sets rank 1 and the first-use flag, costs 2500 - 500 = 2000
				// points, and leaves the compass rank alone.
				Assert.Equal(1, PlayerPrefs.GetInt("KEY_WAND_RANK"));
				Assert.Equal(1, PlayerPrefs.GetInt("KEY_WAND_FIRST"));
				Assert.Equal(500, PlayerPrefs.GetInt("KEY_POINT"));
				Assert.Equal(1, PlayerPrefs.GetInt("KEY_COMPASS_RANK"));
			}
		}

		[Fact]
		public void APackIsCanceledUnlessTheTestPaysAndWithoutNetworkItsMessageShows()
		{
			// A first visit without network has no purchase button; the next visit's store must answer that visit.
			using (var game = new Game("Shop"))
			{
				// Without a ContentServer there is no network, so the purchase button stays
				// hidden.
				game.Run("wait 1");
				Assert.False(game.Get<InAppPurcahse>().purchaseBtn.activeSelf);
			}
			using (new ContentServer())
			using (var game = new Game("Shop", ("KEY_LANGUAGE", 2)))
			{
				// With the server up, a pack is canceled by default and no points are added.
				game.Run("wait 1", "press purchaseBtn", "press Purchase10000pt", "wait 1");
				Assert.Equal("Canceled.", game.Text("purchaseLoadingText"));
				Assert.Equal(0, PlayerPrefs.GetInt("KEY_POINT"));

				game.Run("press ClosePurchaseBtn", "press purchaseBtn");
				// Only the next purchase is paid, which adds 30000 points and marks the player as
				// a purchaser.
				StandInStore.PayNextPurchase();
				game.Run("press Purchase30000pt", "wait 1");
				Assert.Equal(30000, PlayerPrefs.GetInt("KEY_POINT"));
				Assert.Equal(1, PlayerPrefs.GetInt("KEY_PURCHASE_USER"));
				Assert.Contains("30000", game.Text("purchaseCompleteText"));

				// Clearing the server variable makes the next purchase see no network, so the
				// message shows and the points stay at 30000.
				Environment.SetEnvironmentVariable("CONTENT_SERVER", null);
				game.Run("press ClosePurchaseBtn", "press purchaseBtn", "press Purchase50000pt", "wait 1");
				Assert.Equal("Can't connect to the Internet.", game.Text("purchaseLoadingText"));
				Assert.Equal(30000, PlayerPrefs.GetInt("KEY_POINT"));
			}
		}
	}
}
