/*
 * Drives the debug panel in one English Main session. BtnDebug opens the panel, each "gui" command
 * presses a button by its label, and the assertions check the effect on saved prefs, on-screen
 * texts and GUI.Labels. The steps run in order on one game, so later tabs see the points, counts
 * and creatures set by earlier ones. Closing the panel must disable DebugBtn and clear every
 * label, with no exception and no "Error:" line.
 */
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class DebugTests
	{
		[Fact]
		public void DebugPanelTabsAndButtonsFromTheButtonToClose()
		{
			using (var game = new Game("Main", ("KEY_PLAY_COUNT", 2), ("KEY_LANGUAGE", 2)))
			{
				var folder = game.Find("Pockle");
				game.Run("wait 1", "press BtnDebug", "gui 1000pt追加", "wait 5");
				Assert.Equal(1000, PlayerPrefs.GetInt("KEY_POINT"));
				Assert.Equal("1000pt", game.Text("point_Text"));

				game.Run("gui カメラ角度", "gui カウントを満タンに", "wait 1");
				Assert.Contains("カメラ角度\n5度", GUI.Labels);
				Assert.Equal("1/1", game.Text("ApperText"));
				game.Run("tap BODY", "wait 0.5", "gui 会話ウィンドウ", "gui Jump");

				game.Run("gui ぽっくる", "gui 最大ぽっくる1人", "gui 出現ポックルは");
				Assert.Contains("最大ぽっくる2人", GUI.Labels);
				Assert.Contains("出現ポックルは\n2:リーマン", GUI.Labels);

				game.Run("gui 環境", "gui 全ポックル出現", "wait 1");
				Assert.Equal("37/2", game.Text("ApperText"));

				game.Run("gui データ管理", "gui 全ぽっくるを発見");
				Assert.Equal(1, PlayerPrefs.GetInt("KEY_POCKLE_36"));

				// the layer button shares its label with the tab drawn before it
				game.Run("gui 消す", "gui ぽっくる 2");
				Assert.False(folder.activeSelf);

				game.Run("gui 閉じる");
				Assert.False(game.Find("Common").GetComponent<DebugBtn>().enabled);
				Assert.Empty(GUI.Labels);
				Assert.Null(Engine.LastException);
				Assert.DoesNotContain(game.Log, l => l.StartsWith("Error:"));
			}
		}
	}
}
