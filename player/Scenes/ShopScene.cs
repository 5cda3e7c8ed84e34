// The Shop scene: its objects, components and inspector values, as the scene's scripts read them.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// Builds the Shop scene's objects and hands them to the shop, data and purchase scripts
	/// through their fields.
	/// </summary>
	public static class ShopScene
	{
		/// <summary>
		/// The Common object is built first, because every manager below is added to it. The
		/// `point` text made here goes to both DataManager and InAppPurcahse, so both scripts write
		/// to one label.
		/// </summary>
		public static void Build()
		{
			var canvas = Kit.Canvas();
			var common = Common.Build(canvas);
			Kit.MainCamera();

			Common.Novel(common, canvas);

			var system = common.Add<SystemManager>();
			var point = Kit.Text("point_Text", canvas);
			common.Add<DataManager>(d =>
			{
				d.point_Text = point.gameObject;
				d.levelInfo = Kit.Text("levelInfo", canvas).gameObject;
			});

			var shop = common.Add<ShopScript>();
			shop.CompassBox = Kit.Go("CompassBox", canvas);
			shop.WandBox = Kit.Go("WandBox", canvas);
			// Each tab button calls the shop with true. Which box each call shows is decided
			// inside ShopScript.
			shop.CompassTab = Kit.Button("CompassTab", canvas, () => shop.ShowCompass(true)).gameObject;
			shop.WandTab = Kit.Button("WandTab", canvas, () => shop.ShowWand(true)).gameObject;
			// The arguments are object name, box, shown name, price, novel number, category and
			// rank. Compasses are category 1 and wands category 2; rank counts 1 to 3 within a
			// category.
			var compass = new[] { Item("compass1", shop.CompassBox, "Compass 1", 1000, 10, 1, 1),
				Item("compass2", shop.CompassBox, "Compass 2", 3000, 20, 1, 2),
				Item("compass3", shop.CompassBox, "Compass 3", 5000, 30, 1, 3) };
			var wand = new[] { Item("wand1", shop.WandBox, "Wand 1", 2000, 40, 2, 1),
				Item("wand2", shop.WandBox, "Wand 2", 4000, 50, 2, 2),
				Item("wand3", shop.WandBox, "Wand 3", 8000, 60, 2, 3) };
			// Others reads all three entries of an array, so it runs only after both arrays are
			// complete.
			Others(compass);
			Others(wand);
			shop.compass1 = compass[0].gameObject; shop.compass2 = compass[1].gameObject; shop.compass3 = compass[2].gameObject;
			shop.wand1 = wand[0].gameObject; shop.wand2 = wand[1].gameObject; shop.wand3 = wand[2].gameObject;

			// The exchange confirmation: the item's price and image, yes and no.
			shop.ConfirmExchnage = Kit.Go("ConfirmExchnage", canvas, false);
			// Neither this text nor this image is stored in a field here.
			var item = Kit.Go("Item", shop.ConfirmExchnage.transform);
			Kit.Text("Text", item.transform);
			Kit.Image("Image", item.transform);
			// YesBtn calls ExchangeItem. NoBtn only hides the confirmation.
			Kit.Button("YesBtn", shop.ConfirmExchnage.transform, shop.ExchangeItem);
			Kit.Button("NoBtn", shop.ConfirmExchnage.transform, shop.HideConfirmExchnage);

			Kit.Button("BackBtn", canvas, () => system.ChangeScean("Main"));

			// The goddess: the model and the parts put on its bones.
			shop.godModel = Kit.Creature("GodModel", typeof(EndingMotion));
			// Each part is a prefab whose BODY child has a MeshRenderer (see Part).
			shop.godHead = Part("GodHead");
			shop.godFace = Part("GodFace");
			shop.godBody = Part("GodBody");
			shop.godHand = Part("GodHand");
			shop.godTex = Kit.Texture("godTex");
			shop.gold = Kit.Material("gold");

			// Buying points: the button, and the panel with the three packs, loading text and thanks.
			var purchase = common.Add<InAppPurcahse>();
			purchase.pointText = point;
			purchase.purchaseBtn = Kit.Button("purchaseBtn", canvas, () => purchase.OpenPurchasePanel(true)).gameObject;
			purchase.purchasePanel = Kit.Image("purchasePanel", canvas, false).gameObject;
			var panel = purchase.purchasePanel.transform;
			purchase.purchaseItemListUnit = Kit.Go("purchaseItemListUnit", panel);
			var list = purchase.purchaseItemListUnit.transform;
			// Each pack's value text is a child of its own buy button, and each button calls its
			// own Purchase method.
			purchase.purchaseValueText1 = Kit.Text("purchaseValueText1", Kit.Button("Purchase10000pt", list, purchase.Purchase10000pt).transform);
			purchase.purchaseValueText2 = Kit.Text("purchaseValueText2", Kit.Button("Purchase30000pt", list, purchase.Purchase30000pt).transform);
			purchase.purchaseValueText3 = Kit.Text("purchaseValueText3", Kit.Button("Purchase50000pt", list, purchase.Purchase50000pt).transform);
			// The loading text starts empty and inactive. The same object also gets a
			// LoadingTextAnimation.
			purchase.purchaseLoadingText = Kit.Text("purchaseLoadingText", panel, "", false);
			purchase.purchaseLoadingText.gameObject.Add<LoadingTextAnimation>();
			purchase.purchaseComfirmPopupBG = Kit.Image("purchaseComfirmPopupBG", panel, false).gameObject;
			purchase.purchaseCompleteText = Kit.Text("purchaseCompleteText", purchase.purchaseComfirmPopupBG.transform);
			Kit.Button("ClosePurchaseBtn", panel, () => purchase.OpenPurchasePanel(false));
		}

		/// An item of the shop: its button, "BackGround" image and hidden "SoldOut" mark.
		static SelectItem Item(string name, GameObject box, string itemName, int price, int novelNo, int category, int rank)
		{
			// For example, "compass2" becomes a child of CompassBox, with price 3000, novel 20,
			// category 1 and rank 2.
			var go = Kit.Go(name, box.transform);
			Kit.Image("BackGround", go.transform);
			Kit.Text("SoldOut", go.transform, "SOLD OUT", false);
			var item = go.Add<SelectItem>(s =>
			{
				s.thisName = itemName;
				s.thisPrice = price;
				s.thisNovelNo = novelNo;
				s.thisCategory = category;
				s.thisRank = rank;
			});
			// The Button is added after SelectItem, so its click listener can point at this item's
			// OnSelectThisItem.
			go.Add<Button>().onClick.AddListener(item.OnSelectThisItem);
			return item;
		}

		/// Each item knows the other two of its box.
		static void Others(SelectItem[] items)
		{
			// The loop is fixed at three items. For i = 0 it links items[1] and items[2], and for
			// i = 2 it links items[0] and items[1]. An array shorter than three throws, and
			// entries past the third are never linked.
			for (int i = 0; i < 3; i++)
			{
				items[i].item1 = items[(i + 1) % 3].gameObject;
				items[i].item2 = items[(i + 2) % 3].gameObject;
			}
		}

		/// A part of the goddess (prefab): a "BODY" with a Renderer.
		static GameObject Part(string name)
		{
			// The builder adds a child named BODY that carries a MeshRenderer to the prefab.
			return Kit.Prefab(name, go => Kit.Go("BODY", go.transform).Add<MeshRenderer>());
		}
	}
}
