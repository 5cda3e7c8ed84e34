// The Title scene: its objects, components and inspector values, as the scene's scripts read them.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static class TitleScene
	{
		public static void Build()
		{
			var canvas = Kit.Canvas();
			var common = Common.Build(canvas);
			Kit.MainCamera();

			// The title logo and start button follow the language (LocalizeImage).
			Kit.Image("TitleLogo", canvas).gameObject.Add<LocalizeImage>(l => l.englishImage = Kit.Sprite("TitleLogo_en"));
			var title = common.Add<TitleScript>();
			Kit.Button("StartBtn", canvas, title.TransitionScean).gameObject.Add<LocalizeImage>(l => l.englishImage = Kit.Sprite("StartBtn_en"));

			// Version text and the update button, hidden until a newer version is found.
			common.Add<VersionManager>(v =>
			{
				v.thisVersion = "1.0.0";
				v.versionText = Kit.Text("versionText", canvas);
				v.btnUpdate = Kit.Button("btnUpdate", canvas, v.OpenStorePage, false).gameObject;
			});

			common.Add<AdSwitch>();

			// The news banner: a pressable RawImage filled from the content server.
			var banner = Kit.Go("TitleBtn", canvas);
			banner.Add<RawImage>();
			var news = banner.Add<WebImageTexture_RawImage>(w => w.URL = "");
			banner.Add<Button>().onClick.AddListener(news.MoveURL);

			// A creature walking in the title room, dressed by ChangeTex.
			common.Add<ChangeTex>(c =>
			{
				c.tex = Kit.Textures("tex", 37);
				c.head = new GameObject[37];
				c.body = new GameObject[37];
				c.hand = new GameObject[37];
				c.face = new GameObject[37];
				Kit.Fill(c, canvas);
			});
			var pockle = Object.Instantiate(Kit.Creature("TitlePockle", typeof(TitleCharacterMotion)));
			pockle.name = "TitlePockle";
			pockle.GetComponent<TitleCharacterMotion>().myPockleNo = 1;
		}
	}
}
