// The managers every scene holds on its "Common" object: sound, ads, the transition cover, and
// the dialogue window with its rows.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static class Common
	{
		/// "Common" with SoundManager, AdManager, AdMob and TransitionManager, the AdfurikunUtility
		/// object, and the transition cover under the canvas.
		public static GameObject Build(Transform canvas)
		{
			var common = Kit.Go("Common");
			Kit.Go("AdfurikunUtility").Add<AdfurikunUtility>();
			common.Add<SoundManager>(s =>
			{
				s.audioBGM = Kit.Go("BGM", common.transform).Add<AudioSource>(a => a.loop = true);
				s.audioSE = Kit.Go("SE", common.transform).Add<AudioSource>();
				Kit.Fill(s, canvas);
			});
			common.Add<AdMob>();
			common.Add<AdManager>();
			common.Add<TransitionManager>(t =>
			{
				t.transitionGroup = Kit.Go("TransitionGroup", canvas);
				t.transitionGroup.Add<CanvasGroup>();
			});
			return common;
		}

		/// The dialogue window (NovelPanel/NovelBox with the text, speaker names and arrow) and the
		/// TextManager on Common that plays the rows of src/Data. The window covers the screen: a tap
		/// on it finishes or advances the row.
		public static TextManager Novel(GameObject common, Transform canvas)
		{
			var panel = Kit.Button("NovelPanel", canvas, null);
			var box = Kit.Go("NovelBox", panel.transform);
			var textManager = common.Add<TextManager>(t =>
			{
				t.NovelFile = DataLoader.Novel();
				t.NovelPanel = panel.gameObject;
				t.NovelBackground = Kit.Image("NovelBackground", box.transform);
				t.NovelText = Kit.Text("NovelText", box.transform);
				t.NovelText.gameObject.Add<LetterSpacing>();
				t.NovelName_satoko = Kit.Text("NovelName_satoko", box.transform, "サトコ").gameObject;
				t.NovelName_god = Kit.Text("NovelName_god", box.transform, "神ぽっくる").gameObject;
				t.NovelArrow = Kit.Image("NovelArrow", box.transform).gameObject;
				Kit.Fill(t, canvas);
			});
			panel.onClick.AddListener(textManager.NextText);
			return textManager;
		}
	}
}
