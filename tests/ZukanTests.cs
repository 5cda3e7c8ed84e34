/*
 * Tests the Zukan scene, where prefs set the level and which creatures are found. The tests check
 * the list boxes and the detail view with its drag rotation. They also cover the food names, the
 * page snapping of the creature list with arrow fading, and the back key, which closes views step
 * by step before returning to Main.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ZukanTests
	{
		/// <summary>
		/// Creature 1 is saved as 1 and shows New, creature 2 is saved as 3 and shows 3 finds, and
		/// creature 3 is saved as 0, which counts as not found.
		/// </summary>
		static Game Zukan(int level)
		{
			return new Game("Zukan", ("KEY_LANGUAGE", 2), ("KEY_LEVEL", level),
				("KEY_POCKLE_1", 1), ("KEY_POCKLE_2", 3), ("KEY_POCKLE_3", 0));
		}

		[Fact]
		public void AFoundCreatureOpensItsDetailTurnsByDragAndBackClosesIt()
		{
			using (var game = Zukan(1))
			{
				game.Run("wait 2");
				Assert.Equal("5%", game.Text("CompleteLevel"));
				Assert.Equal("Salaryman", game.Text("PockleBox2/Name"));
				Assert.Equal("No.002", game.Text("PockleBox2/Number"));
				Assert.True(game.Find("PockleBox1/New").activeSelf);
				Assert.False(game.Find("PockleBox2").transform.Find("New").gameObject.activeSelf);

				// Pressing a creature that was not found opens no model.
				game.Run("press PockleBox3", "wait 1");
				Assert.Null(game.Get<ZukanScript>().pockleNow);
				game.Run("press PockleBox2", "wait 1");
				Assert.Equal("No.2 Salaryman", game.Text("NameText"));
				Assert.Equal("Caption 2", game.Text("PockleCaptionText"));
				Assert.Equal("10 pt", game.Text("heartPt"));
				Assert.Equal("3", game.Text("findPt"));
				Assert.False(game.Get<ZukanScript>().PockleTab.activeSelf);

				var model = game.Get<ZukanScript>().pockleNow.transform;
				// A 300-pixel drag turns the model to between 150 and 175 degrees, and it settles
				// near 180 after a second.
				game.Run("drag RotateArea 300");
				Assert.InRange(model.eulerAngles.y, 150f, 175f);
				game.Run("wait 1");
				Assert.InRange(model.eulerAngles.y, 178f, 182f);

				game.Run("press BackBtn", "wait 1");
				Assert.Null(game.Get<ZukanScript>().pockleNow);
				Assert.True(game.Find("PockleTab").activeSelf);
				Assert.Null(Engine.LastException);
			}
		}

		[Fact]
		public void FoodsAreNamedFromTheirLevelAndFlicksPageWithinBounds()
		{
			using (var game = Zukan(10))
			{
				game.Run("wait 1", "press FoodTab", "wait 1");
				// At level 10, food 2 has its name and food 3 shows "???".
				Assert.Equal("Food 2", game.Text("FoodBox2/Name/Text"));
				Assert.Equal("???", game.Text("FoodBox3/Name/Text"));

				game.Run("press PockleTab", "wait 1");
				var snap = game.Get<ScrollSnap>();
				// Level 10 gives 3 pages with the clear group hidden, and on the first page the
				// left arrow is dimmed to 0.2.
				Assert.Equal(3, snap.page);
				Assert.False(game.Get<ZukanScript>().PockleClearGroup.activeSelf);
				Assert.Equal(0.2f, snap.arrowLeft.color.a);
				// The 30-pixel drag does not change the page, and dragging right at page 0 stays
				// at index 0.
				game.Run("drag PockleScrollView 30", "drag PockleScrollView 200");
				Assert.Equal(0, snap.index);
				// Three left drags stop at index 2, the last of 3 pages, which makes the left
				// arrow full and dims the right arrow.
				game.Run("drag PockleScrollView -200", "drag PockleScrollView -200", "drag PockleScrollView -200");
				Assert.Equal(2, snap.index);
				Assert.Equal(1f, snap.arrowLeft.color.a);
				Assert.Equal(0.2f, snap.arrowRight.color.a);
				game.Run("wait 2");
				Assert.InRange(game.Get<UnityEngine.UI.ScrollRect>().normalizedPosition.x, 0.99f, 1.01f);
			}
			// Level 37 gives 4 pages and shows the clear group.
			using (var game = Zukan(37))
			{
				game.Run("wait 1");
				Assert.Equal(4, game.Get<ScrollSnap>().page);
				Assert.True(game.Find("PockleClearGroup").activeSelf);
			}
		}

		[Fact]
		public void TheBackKeyClosesTheDetailThenLeavesTheFoodListThenReturnsToMain()
		{
			using (var game = Zukan(1))
			{
				// Each escape closes one layer: first the detail, then the food list, then the
				// scene for Main.
				game.Run("wait 1", "press PockleBox1", "key escape", "wait 1");
				Assert.Null(game.Get<ZukanScript>().pockleNow);
				game.Run("press FoodTab", "key escape", "wait 1");
				Assert.True(game.Find("PockleScrollView").activeSelf);
				game.Run("key escape", "wait 2");
				Assert.Equal("Main", game.Scene);
			}
		}
	}
}
