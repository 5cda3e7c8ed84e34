// The Zukan scene: its objects, components and inspector values, as the scene's scripts read them.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static class ZukanScene
	{
		public static void Build()
		{
			var canvas = Kit.Canvas();
			var common = Common.Build(canvas);
			Kit.MainCamera();

			common.Add<SystemManager>();
			common.Add<DataManager>();
			common.Add<ChangeTex>(c =>
			{
				c.tex = Kit.Textures("tex", 41);
				c.head = new GameObject[41];
				c.body = new GameObject[41];
				c.hand = new GameObject[41];
				c.face = new GameObject[41];
				Kit.Fill(c, canvas);
			});
			var zukan = common.Add<ZukanScript>();
			zukan.PockleFile = DataLoader.Pockle();
			zukan.pockleModelData = Kit.Creature("Pockle", typeof(EndingMotion));
			zukan.CompleteLevel = Kit.Text("CompleteLevel", canvas).gameObject;
			zukan.PockleTab = Kit.Button("PockleTab", canvas, () => zukan.ShowPockleScrollView(true)).gameObject;
			zukan.FoodTab = Kit.Button("FoodTab", canvas, () => zukan.ShowFoodScrollView(true)).gameObject;

			// The creature list: pages of 12 cells, one screen wide, and the page shown after the clear.
			zukan.PockleScrollView = Kit.Go("PockleScrollView", canvas);
			var content = Kit.Go("Content", zukan.PockleScrollView.transform);
			content.Add<GridLayoutGroup>(g => g.cellSize = new Vector2(Screen.width, Screen.height));
			zukan.PockleScrollView.Add<ScrollRect>(s => { s.content = (RectTransform)content.transform; s.vertical = false; });
			for (int no = 1; no <= 36; no++)
			{
				var page = no % 12 == 1 ? Kit.Go("Page" + (no / 12 + 1), content.transform) : content.transform.GetChild(content.transform.childCount - 1).gameObject;
				Cell(page.transform, no, zukan.pockleModelData);
			}
			zukan.PockleClearGroup = Kit.Go("PockleClearGroup", content.transform);
			zukan.PockleScrollView.Add<ScrollSnap>(s =>
			{
				s.smooth = 10;
				s.arrowLeft = Kit.Image("arrowLeft", zukan.PockleScrollView.transform);
				s.arrowRight = Kit.Image("arrowRight", zukan.PockleScrollView.transform);
			});

			// The food list: six foods, unlocked at the levels the room's food appears from.
			zukan.FoodScrollView = Kit.Go("FoodScrollView", canvas);
			var foods = Kit.Go("Content", zukan.FoodScrollView.transform);
			for (int i = 1; i <= 6; i++)
			{
				var box = Kit.Go("FoodBox" + i, foods.transform);
				Kit.Text("Text", Kit.Go("Name", box.transform).transform, "???");
				var model = Kit.Go("Model", box.transform);
				model.Add<MeshRenderer>();
				model.Add<FoodAttachTex>(f =>
				{
					f.foodName = "食べ物" + i;
					f.foodName_en = "Food " + i;
					f.foodLevel = 6 * i - 2;
					f.foodMat = Kit.Material("food" + i);
				});
			}

			// The detail of one creature: name, caption, heart points and count, turning by drag, back.
			zukan.DetailPanel = Kit.Go("DetailPanel", canvas);
			var frame = Kit.Go("BackFrame", zukan.DetailPanel.transform).transform;
			Kit.Text("NameText", Kit.Go("PockleName", frame).transform);
			Kit.Text("PockleCaptionText", Kit.Go("BaseCaption", frame).transform);
			zukan.heartPt = Kit.Text("heartPt", frame).gameObject;
			zukan.findPt = Kit.Text("findPt", frame).gameObject;
			Kit.Image("RotateArea", zukan.DetailPanel.transform).gameObject.Add<SlideRotatePockle>();
			Kit.Button("BackBtn", zukan.DetailPanel.transform, zukan.DeletePockle);
			zukan.PictureLogo = Kit.Go("PictureLogo", canvas);
		}

		/// A cell of the list: the creature's model, "Name", "Number" and "New", and its button.
		static void Cell(Transform page, int no, GameObject model)
		{
			var cell = Kit.Go("PockleBox" + no, page);
			var info = cell.Add<ZukanBoxInfo>(z => z.PockleNo = no);
			info.myPockle = Object.Instantiate(model, cell.transform);
			info.myPockle.name = "Model";
			Kit.Text("Name", cell.transform, "???");
			Kit.Text("Number", cell.transform);
			Kit.Text("New", cell.transform, "New");
			cell.Add<Image>();
			cell.Add<Button>().onClick.AddListener(info.DisplayDetail);
		}
	}
}
