// The Main scene: its objects, components and inspector values, as the scene's scripts read them.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// Builds the Main scene in code. The canvas and Common go first, then the room, lights, camera
	/// rig, prefabs and UI. Next the managers are added to Common, each taking references to
	/// objects that already exist; Kit.Fill then gives any field still empty a placeholder under
	/// the canvas. Button listeners are hooked up last because they need the manager instances.
	/// Order matters in one place: MainScript must be added before PockleManager, which copies
	/// main.PockleFile, so both hold the same loaded Entity_Pockle.
	/// </summary>
	public static class MainScene
	{
		public static void Build()
		{
			// Kit.Canvas also creates the EventSystem; this canvas transform is the parent for
			// every UI piece below and the uiParent that Kit.Fill uses for placeholders.
			var canvas = Kit.Canvas();
			var common = Common.Build(canvas);
			// Common.Novel adds the TextManager to Common; only its panel is kept, because
			// ItemManager gets it later as NovelPanel.
			var novelPanel = Common.Novel(common, canvas).NovelPanel;

			// ---- the room: floor, walls, curtains, TV, light switch, lights ----
			var room = Kit.Go("ROOM");
			// The box is 0.5 high and centred at y -0.25, so the floor's top surface is exactly y
			// 0. Its 16 by 22 footprint matches the walls below.
			Kit.Go("Floor", room.transform, new Vector3(0, -0.25f, 0)).Box(new Vector3(16, 0.5f, 22)).tag = "Floor";
			// A 40 by 40 box centred 5 units down lies well below and beyond the floor. It carries
			// only a tag here; scripts tell it apart by that tag.
			Kit.Go("ResetArea", room.transform, new Vector3(0, -5, 0)).Box(new Vector3(40, 1, 40)).tag = "ResetArea";
			// Each wall is 9 high and centred at 4.5, so it spans y 0 to 9. The side walls at x ±8
			// meet the floor's half-width of 8, and the back and front walls at z ±10.75 are 0.5
			// thick, so they close the floor's 22-unit depth.
			foreach (var (name, pos, size) in new[] {
				("WallLeft", new Vector3(-8, 4.5f, 0), new Vector3(0.5f, 9, 22)), ("WallRight", new Vector3(8, 4.5f, 0), new Vector3(0.5f, 9, 22)),
				("WallBack", new Vector3(0, 4.5f, -10.75f), new Vector3(16, 9, 0.5f)), ("WallFront", new Vector3(0, 4.5f, 10.75f), new Vector3(16, 9, 0.5f)) })
				Kit.Go(name, room.transform, pos).Box(size).tag = "Wall";
			Kit.Go("Sky", room.transform, new Vector3(0, 20, 0)).Add<MeshRenderer>().gameObject.Add<UVScroll>();
			// For i = 1..4 the windows sit on the left wall at z = i*4-10, that is -6, -2, 2 and
			// 6. Each curtain is the window's child, and array indexes 0..3 become
			// WeatherManager's curtain1..curtain4.
			var curtains = Enumerable.Range(1, 4).Select(i => Kit.Go("Curtain" + i, Kit.Go("Window" + i, room.transform, new Vector3(-7, 4, i * 4 - 10)).transform)).ToArray();
			var tv = Kit.Go("TvScreen", room.transform, new Vector3(0, 2.5f, 10.1f));
			tv.Add<MeshRenderer>();
			tv.Box(new Vector3(3, 1.7f, 0.1f));
			tv.Add<WebImageTexture>(w => w.URL = ""); // a scene saves its string fields empty, not null
			// The switch sits at x 7.15, in front of the right wall's inner face at 7.75.
			var lightSwitch = Kit.Go("Switch", room.transform, new Vector3(7.15f, 1.5f, 4));
			lightSwitch.Add<MeshRenderer>();
			lightSwitch.Box(new Vector3(0.1f, 0.3f, 0.2f));
			var lights = Kit.Go("LIGHT");
			var sunLight = Kit.Go("SunLight", lights.transform);
			sunLight.Add<Light>();
			var roomLight = Kit.Go("RoomLight", lights.transform, new Vector3(0, 8.5f, 0));
			roomLight.Add<Light>(l => l.type = LightType.Point);
			var tvLight = Kit.Go("TvLight", lights.transform, new Vector3(0, 2.5f, 9));
			tvLight.Add<Light>(l => l.type = LightType.Spot);
			var pockleFolder = Kit.Go("Pockle");
			var foodBox = Kit.Go("FoodBox");

			// ---- the camera rig: MoveCamera on the Main Camera's parent, the compass in front of the camera ----
			var player = Kit.Go("Player", null, new Vector3(0, 6.2f, -7));
			// The parent rig gets the MainCamera tag as well as the camera child that
			// Kit.MainCamera tags, so two objects carry it.
			player.tag = "MainCamera";
			player.layer = LayerMask.NameToLayer("Camera");
			player.Add<Rigidbody>();
			player.Box(new Vector3(0.3f, 0.3f, 0.3f));
			var mainCamera = Kit.MainCamera(player.transform);
			// As a child of the camera, 0.8 ahead and 0.25 below, the compass moves with every
			// camera turn. It starts inactive and is handed to ItemManager as CompassObj.
			var compass = Kit.Go("CompassObj", mainCamera.transform, new Vector3(0, -0.25f, 0.8f), false);
			compass.Add<MeshRenderer>();
			compass.Add<PointToPockle>();
			// This second camera is parked 100 units below the room, away from the scene geometry.
			// MoveCamera and FollowTVpos both get it.
			var camera2D = Kit.Go("Camera2D", null, new Vector3(0, -100, 0)).Add<Camera>();

			// ---- prefabs ----
			int pockleLayer = LayerMask.NameToLayer("Pockle");
			var balloon = Kit.Prefab("Balloon", go => { go.Add<MeshRenderer>(); go.Add<BalloonSize>(); });
			var pockleModel = Kit.Creature("PockleModel", typeof(CharacterMotion));
			// Setting a layer does not carry over to children, so the BODY child, which holds the
			// creature's collider, gets the Pockle layer separately.
			pockleModel.layer = pockleLayer;
			pockleModel.transform.Find("BODY").gameObject.layer = pockleLayer;
			// the first tap only startles it; with the count starting at 1 the fifth tap sends it off
			var motion = pockleModel.GetComponent<CharacterMotion>();
			motion.balloonModel = balloon;
			motion.touchCount = 1;
			// Part makes a prefab whose visible mesh sits on a BODY child. ChangeTex uses it for
			// hats, clothes, props and a face.
			GameObject Part(string name) { return Kit.Prefab(name, go => Kit.Go("BODY", go.transform).Add<MeshRenderer>()); }
			// Each particle prefab pairs a ParticleSystem with DeleteParticle. TouchManager gets
			// four of them.
			GameObject Particle(string name) { return Kit.Prefab(name, go => { go.Add<ParticleSystem>(); go.Add<DeleteParticle>(); }); }
			// Because raycastTarget is off, a heart shown over the screen never intercepts the
			// pointer raycasts meant for the UI beneath it.
			var heart = Kit.Prefab("Heart", go => { go.Add<Image>(i => { i.sprite = Kit.Sprite("Heart"); i.raycastTarget = false; }); go.Add<HeartScript>(); });
			// Range(1, 6) gives Food1..Food6 with thisFoodPoint equal to i, so array index 0 holds
			// Food1 worth 1 and index 5 holds Food6 worth 6. Their colliders are triggers.
			var foodModels = Enumerable.Range(1, 6).Select(i => Kit.Prefab("Food" + i, go =>
			{
				go.tag = "Food";
				go.Add<MeshRenderer>();
				go.Box(new Vector3(0.3f, 0.3f, 0.3f), true);
				go.Add<Food>(f => f.thisFoodPoint = i);
			})).ToArray();

			// ---- the UI ----
			var mainPanel = Kit.Go("MainPanel", canvas);
			var topLeft = Kit.Go("TopLeft", mainPanel.transform, new Vector3(-568, 320, 0));
			var pointBase = Kit.Go("PointBase", topLeft.transform, new Vector3(120, -40, 0));
			var pointText = Kit.Text("point_Text", pointBase.transform);
			var levelInfo = Kit.Text("levelInfo", pointBase.transform);
			var nextPoint = Kit.Text("nextPoint", pointBase.transform);
			// The level-up button starts inactive; DataManager receives it and its text as
			// levelUpBtn and levelUpText.
			var levelUpBtn = Kit.Button("levelUpBtn", mainPanel.transform, null, false);
			levelUpBtn.gameObject.Add<TweenLevelUpBtn>();
			var levelUpText = Kit.Text("levelUpText", levelUpBtn.transform);
			var tabItem = Kit.Button("tab_item", mainPanel.transform, null);
			var tabZukan = Kit.Button("tab_zukan", mainPanel.transform, null);
			var tabShop = Kit.Button("tab_shop", mainPanel.transform, null);
			var btnSetting = Kit.Button("btn_setting", mainPanel.transform, null);
			var btnManual = Kit.Button("btn_manual", mainPanel.transform, null);
			var btnMoreGame = Kit.Button("btn_moregame", mainPanel.transform, null);
			var btnCamPos = Kit.Button("btn_campos", mainPanel.transform, null);
			var btnScreenShot = Kit.Button("btn_screenshot", mainPanel.transform, null);
			var btnMenu = Kit.Button("BtnMenu", mainPanel.transform, null);
			var sideBase = Kit.Image("sideBase", mainPanel.transform);
			var apperMark = Kit.Go("apperMark", sideBase.transform);
			Kit.Text("ApperText", apperMark.transform);
			// The timer mark, time bar, cut10sBtn and new-pockle info start hidden. Because
			// cut10sBtn is a child of timerMark, it stays hidden while timerMark is inactive,
			// whatever its own state.
			var timerMark = Kit.Go("timerMark", sideBase.transform, false);
			Kit.Text("TimerText", timerMark.transform);
			var timeBar = Kit.Image("TimeBar", sideBase.transform, false);
			// With the Filled type, the image's fillAmount shows the bar only partly.
			timeBar.type = Image.Type.Filled;
			var cut10sBtn = Kit.Button("cut10sBtn", timerMark.transform, null, false);
			var newPockleInfo = Kit.Image("NewPockleInfo", sideBase.transform, false);
			var unityAdsBtn = Kit.Button("UnityAdsBtn", mainPanel.transform, null);
			var aimingOffBtn = Kit.Button("aimingOffBtn", mainPanel.transform, null, false);
			var magicalTimeText = Kit.Text("magicalTimeText", mainPanel.transform, "", false);
			var btnDebug = Kit.Button("BtnDebug", mainPanel.transform, null);

			// These marks and overlays hang directly on the canvas rather than under MainPanel, so
			// they are not in ScreenShotManager's disappearUI list, which holds only mainPanel.
			var heartBox = Kit.Go("HeartBox", canvas);
			var aimingNew = Kit.Image("AimingNew", canvas, false);
			var touchMark = Kit.Image("touchMark", canvas);
			var holdMark = Kit.Image("holdMark", canvas);
			var aimingMark = Kit.Image("aimingMark", canvas);
			var tvTouchMark = Kit.Image("TvTouchMark", canvas);
			var rainbow = Kit.Image("RainbowScreen", canvas, false);
			rainbow.gameObject.Add<UVColorChange>();

			// first visit: the next button and the hand with its hints
			var novelNextBtn = Kit.Button("NovelNextBtn", canvas, null, false);
			var handMark = Kit.Image("HandMark", canvas, false);
			handMark.transform.localPosition = new Vector3(-160, -100, 0);
			var slide = Kit.Image("Slide", handMark.transform, false);
			slide.gameObject.Add<TweenArrow>(a => a.xMoveValue = 20);
			var hold = Kit.Image("Hold", handMark.transform, false);
			var here = Kit.Image("Here", canvas, false);

			// ManualPanel, SettingPanel, QuitAppPanel and LevelUpPanel are created active; the
			// other windows start inactive.
			var manualPanel = Kit.Image("ManualPanel", canvas);
			manualPanel.gameObject.Add<LocalizeImage>(l => l.englishImage = Kit.Sprite("ManualPanel_en"));
			Localized(Kit.Text("ManualText", manualPanel.transform, "あそびかた"), "How to play", "玩法", "玩法");
			var btnCloseManual = Kit.Button("BtnCloseManual", manualPanel.transform, null);
			var btnHelp = Kit.Button("BtnHelp", manualPanel.transform, null);

			var settingPanel = Kit.Image("SettingPanel", canvas);
			Localized(Kit.Text("SettingTitle", settingPanel.transform, "せってい"), "Settings", "設定", "设置");
			// Five slots, but index 0 is a bare Image with an empty label and no Button. That is
			// why the listener loop further down starts at 1: GetComponent<Button> on slot 0 would
			// return null.
			var languages = new GameObject[5];
			for (int i = 0; i <= 4; i++)
			{
				// index 0 is read while no language is saved yet
				languages[i] = i == 0 ? Kit.Image("Btn_Language0", settingPanel.transform).gameObject
					: Kit.Button("Btn_Language" + i, settingPanel.transform, null).gameObject;
				Kit.Text("Text", languages[i].transform, new[] { "", "日本語", "English", "繁體中文", "简体中文" }[i]);
			}
			var bgmSlider = Kit.Slider("BGMSlider", settingPanel.transform);
			var bgmText = Kit.Text("BGMVolumeText", settingPanel.transform);
			var seSlider = Kit.Slider("SESlider", settingPanel.transform);
			var seText = Kit.Text("SEVolumeText", settingPanel.transform);
			// Kit.Slider sets the range to 0..10, so with whole numbers each slider takes one of
			// 11 steps, 0 through 10.
			bgmSlider.wholeNumbers = seSlider.wholeNumbers = true;
			// Only the BGM changer sets isBGM; the SE changer keeps the default. Each changer gets
			// its own text to show the volume.
			bgmSlider.gameObject.Add<VolumeChanger>(v => { v.isBGM = true; v.volumeText = bgmText; });
			seSlider.gameObject.Add<VolumeChanger>(v => v.volumeText = seText);
			var btnEpilogue = Kit.Button("BtnEpilogue", settingPanel.transform, null);
			// The dummy is a grayed image with IgnoreTouch and no Button, so the "show" command
			// lists only BtnEpilogue among the buttons. MainScript gets both as BtnEpilogue and
			// BtnEpilogue_Dummy.
			var epilogueDummy = Kit.Go("BtnEpilogue_Dummy", settingPanel.transform);
			epilogueDummy.Add<Image>(i => { i.sprite = Kit.Sprite("BtnEpilogue_Dummy"); i.color = Color.gray; });
			epilogueDummy.Add<IgnoreTouch>();
			var btnCredit = Kit.Button("BtnCredit", settingPanel.transform, null);
			var btnNews = Kit.Button("BtnNews", settingPanel.transform, null);
			var btnSite = Kit.Button("BtnSite", settingPanel.transform, null);
			var btnQuit = Kit.Button("BtnQuit", settingPanel.transform, null);
			var btnCloseSetting = Kit.Button("BtnCloseSetting", settingPanel.transform, null);

			var creditWindow = Kit.Image("CreditWindow", canvas, false);
			var btnCloseCredit = Kit.Button("BtnCloseCredit", creditWindow.transform, null);
			var btnWebCredit = Kit.Button("BtnWebCredit", creditWindow.transform, null);

			var quitPanel = Kit.Image("QuitAppPanel", canvas);
			Localized(Kit.Text("QuitText", quitPanel.transform, "アプリをおわりますか？"), "Quit the app?", "結束應用程式？", "退出应用？");
			var btnQuitYes = Kit.Button("BtnQuitYes", quitPanel.transform, null);
			var btnQuitNo = Kit.Button("BtnQuitNo", quitPanel.transform, null);

			var itemWindow = Kit.Image("ItemWindow", canvas, false);
			var btnItemCompass = Kit.Button("BtnItemCompass", itemWindow.transform, null);
			Kit.Text("Number", btnItemCompass.transform);
			var btnItemWand = Kit.Button("BtnItemWand", itemWindow.transform, null);
			Kit.Text("Number", btnItemWand.transform);
			var btnCloseItem = Kit.Button("BtnCloseItem", itemWindow.transform, null);
			// The misspelt name matches ItemManager's field ConfirmExchnage, which receives this
			// object.
			var confirm = Kit.Image("ConfirmExchnage", canvas, false);
			Kit.Text("PriceText", confirm.transform);
			Kit.Image("Item", confirm.transform);
			var btnYes = Kit.Button("BtnYes", confirm.transform, null);
			var btnNo = Kit.Button("BtnNo", confirm.transform, null);

			var movieWindow = Kit.Image("MovieWindow", canvas, false);
			var btnWatchMovie = Kit.Button("BtnWatchMovie", movieWindow.transform, null);
			var btnCloseMovie = Kit.Button("BtnCloseMovie", movieWindow.transform, null);

			var reviewPanel = Kit.Image("RequestReviewPanel", canvas, false);
			var btnReviewYes = Kit.Button("BtnReviewYes", reviewPanel.transform, null);
			var btnReviewNo = Kit.Button("BtnReviewNo", reviewPanel.transform, null);

			var levelUpPanel = Kit.Image("LevelUpPanel", canvas);
			Localized(Kit.Text("LevelUpTitle", levelUpPanel.transform, "レベルアップ！"), "Level up!", "升級！", "升级！");
			// LevelUp1..LevelUp4 start hidden. The foreach variable is fresh on each pass, so each
			// lambda reads its own name, giving English sprites such as LevelUp1_en.
			var levelUp = Enumerable.Range(1, 4).Select(i => Kit.Image("LevelUp" + i, levelUpPanel.transform, false)).ToArray();
			foreach (var l in levelUp) l.gameObject.Add<LocalizeImage>(li => li.englishImage = Kit.Sprite(l.name + "_en"));
			var levelUp4Text = Kit.Text("LevelUp4Text", levelUp[3].transform);
			var btnLevelUpOK = Kit.Button("BtnLevelUpOK", levelUpPanel.transform, null);

			var lastChoice = Kit.Image("LastChoiceWindow", canvas, false);
			// The three choice buttons are wired in order to LastChoice1..LastChoice3 at the end
			// of Build.
			var lastChoiceBtns = Enumerable.Range(1, 3).Select(i => Kit.Button("BtnLastChoice" + i, lastChoice.transform, null)).ToArray();
			var endingName = Kit.Text("EndingPockleName", canvas, "", false);

			var webPanel = Kit.Image("WebPanel", canvas, false);
			var webTitle = Kit.Text("WebViewTitle", webPanel.transform);
			var btnCloseWeb = Kit.Button("BtnCloseWeb", webPanel.transform, null);

			var shotPanel = Kit.Image("ScreenShotPanel", canvas, false);
			var shotFrame = Kit.Image("ScreenShotFrame", shotPanel.transform);
			var shotImage = Kit.Image("ScreenShotImage", shotFrame.transform);
			var btnShare = Kit.Button("BtnShare", shotPanel.transform, null);
			var btnCloseShot = Kit.Button("BtnCloseScreenShot", shotPanel.transform, null);
			var pictureLogo = Kit.Image("PictureLogo", canvas, false);

			var fps = Kit.Image("FPSChecker", canvas, false);
			// The checker gets a text child and its own image as backImage, and starts inactive.
			fps.gameObject.Add<FPSChecker>(f => { f.FPSText = Kit.Text("FPSText", fps.transform); f.backImage = fps; });

			// ---- the managers on Common ----
			common.GetComponent<AdManager>().UnityAdsBtn = unityAdsBtn.gameObject;
			// Every field set explicitly here stays as it is. The Kit.Fill call at the end only
			// fills fields that are still null or destroyed, with placeholders named after the
			// field.
			var main = common.Add<MainScript>(m =>
			{
				m.tab_item = tabItem.gameObject; m.tab_zukan = tabZukan.gameObject; m.tab_shop = tabShop.gameObject;
				m.btn_setting = btnSetting.gameObject; m.btn_manual = btnManual.gameObject; m.btn_moregame = btnMoreGame.gameObject;
				m.btn_campos = btnCamPos.gameObject; m.btn_screenshot = btnScreenShot.gameObject; m.sideBase = sideBase.gameObject;
				m.MainPanel = mainPanel; m.ManualPanel = manualPanel.gameObject; m.SettingPanel = settingPanel.gameObject;
				m.QuitAppPanel = quitPanel.gameObject; m.ItemWindow = itemWindow.gameObject; m.MovieWindow = movieWindow.gameObject;
				m.CreditWindow = creditWindow.gameObject; m.RequestReviewPanel = reviewPanel.gameObject;
				m.Btn_Language = languages;
				m.LevelUpPanel = levelUpPanel.gameObject;
				m.LevelUp1 = levelUp[0].gameObject; m.LevelUp2 = levelUp[1].gameObject; m.LevelUp3 = levelUp[2].gameObject; m.LevelUp4 = levelUp[3].gameObject;
				m.LevelUp4Text = levelUp4Text.gameObject;
				m.NovelNextBtn = novelNextBtn.gameObject; m.HandMark = handMark.gameObject; m.Slide = slide.gameObject; m.Hold = hold.gameObject;
				m.Here = here.gameObject; m.LastChoiceWindow = lastChoice.gameObject;
				m.MoneyModel = Kit.Prefab("MoneyModel", go => { go.Add<MeshRenderer>(); go.Box(new Vector3(0.2f, 0.02f, 0.1f)); go.Add<Rigidbody>(r => r.useGravity = true); });
				m.BtnEpilogue = btnEpilogue.gameObject; m.BtnEpilogue_Dummy = epilogueDummy;
				m.EndingPockleName = endingName.gameObject;
				// The pockle table is read from Pockle.csv once, here. PockleManager reuses the
				// same instance through main.PockleFile.
				m.PockleFile = DataLoader.Pockle();
				m.Money2D = Kit.Prefab("Money2D", go => go.Add<Image>(i => i.sprite = Kit.Sprite("Money2D")));
				Kit.Fill(m, canvas);
			});
			var data = common.Add<DataManager>(d =>
			{
				d.point_Text = pointText.gameObject; d.levelInfo = levelInfo.gameObject; d.nextPoint = nextPoint.gameObject;
				d.levelUpText = levelUpText.gameObject; d.levelUpBtn = levelUpBtn.gameObject;
				// the cost of leaving each level, indexes 0..40
				d.maxPoint = Enumerable.Range(0, 41).Select(i => 100 + 50 * i).ToArray();
			});
			var pockles = common.Add<PockleManager>(p =>
			{
				p.PockleFile = main.PockleFile;
				p.pockleModel = pockleModel;
				p.nextApperTime = 60;
				p.pockleScale = 1;
				p.apperMark = apperMark; p.timerMark = timerMark; p.cut10sBtn = cut10sBtn.gameObject; p.sideBase = sideBase.gameObject;
				p.pockleFolder = pockleFolder;
				// A fixed array of 50 slots, all null at start.
				p.active_ossans = new GameObject[50];
				p.TimeBar = timeBar.gameObject;
				p.NewPockleInfo = newPockleInfo.gameObject;
				p.KingHouseModel = Kit.Prefab("KingHouseModel", go => go.Add<MeshRenderer>());
			});
			var items = common.Add<ItemManager>(i =>
			{
				i.CompassObj = compass; i.ItemWindow = itemWindow.gameObject;
				i.BtnItemCompass = btnItemCompass.gameObject; i.BtnItemWand = btnItemWand.gameObject;
				i.ConfirmExchnage = confirm.gameObject; i.NovelPanel = novelPanel; i.RainbowScreen = rainbow.gameObject;
				Kit.Fill(i, canvas);
			});
			common.Add<TimeManager>(t => { t.magicalTimeText = magicalTimeText.gameObject; t.foodBox = foodBox; t.foodModel = foodModels; });
			common.Add<TouchManager>(t =>
			{
				t.Particle_shock = Particle("Particle_shock"); t.Particle_spray = Particle("Particle_spray");
				t.Particle_smoke = Particle("Particle_smoke"); t.Particle_sweat = Particle("Particle_sweat");
				t.Heart_prefab = heart; t.AimingNew = aimingNew.gameObject; t.HeartBox = heartBox;
			});
			// SystemManager gets no fields; the listeners below use it for scene changes, language
			// and quitting.
			var system = common.Add<SystemManager>();
			common.Add<WeatherManager>(w =>
			{
				w.curtain1 = curtains[0]; w.curtain2 = curtains[1]; w.curtain3 = curtains[2]; w.curtain4 = curtains[3];
				w.sunLight = sunLight; w.roomLight = roomLight; w.tvLight = tvLight;
				Kit.Fill(w, canvas);
			});
			common.Add<ChangeTex>(c =>
			{
				// There are 41 textures, PockleTex0..PockleTex40, the same length as the four part
				// arrays. Kit.Fill leaves those arrays alone because they are not null, so most
				// entries stay null and only the listed indexes hold a part prefab.
				c.tex = Kit.Textures("PockleTex", 41);
				c.head = new GameObject[41]; c.body = new GameObject[41]; c.hand = new GameObject[41]; c.face = new GameObject[41];
				foreach (int n in new[] { 3, 8, 9, 16, 17, 22, 23, 30, 32, 35, 36 }) c.head[n] = Part("Hat" + n);
				foreach (int n in new[] { 30, 32, 36 }) c.body[n] = Part("Clothes" + n);
				foreach (int n in new[] { 34, 35, 36 }) c.hand[n] = Part("Prop" + n);
				c.face[14] = Part("Face14");
				Kit.Fill(c, canvas);
			});
			var shots = common.Add<ScreenShotManager>(s =>
			{
				s.ScreenShotPanel = shotPanel.gameObject; s.ScreenShotFrame = shotFrame; s.ScreenShotImage = shotImage;
				s.PictureLogo = pictureLogo.gameObject; s.disappearUI = new[] { mainPanel };
			});
			var web = common.Add<WebViewManager>(w => { w.webPanel = webPanel.gameObject; w.webViewTitle = webTitle; });
			var debug = common.Add<DebugBtn>(d =>
			{
				d.MainCamera = mainCamera.gameObject;
				d.UI = canvas.gameObject; d.POCKLE = pockleFolder; d.ROOM = room; d.LIGHT = lights;
			});
			// The component is disabled, but a direct call still runs, so the BtnDebug listener
			// added below can still invoke ShowDebug.
			debug.enabled = false;

			// MoveCamera goes on the Player rig, the parent of the Main Camera, rather than on the
			// camera itself.
			player.Add<MoveCamera>(m =>
			{
				m.timeSpeed = 1;
				m.touchMark = touchMark.gameObject; m.holdMark = holdMark.gameObject; m.aimingMark = aimingMark.gameObject;
				m.aimingOffBtn = aimingOffBtn.gameObject; m.Camera2D = camera2D;
			});
			// The TV touch mark follows the TV screen object, with Camera2D passed alongside.
			tvTouchMark.gameObject.Add<FollowTVpos>(f => { f.touchTvTarget = tv; f.Camera2D = camera2D; });

			// ---- the buttons ----
			var ads = common.GetComponent<AdManager>();
			// Several open and close buttons share one method (setting, credit, quit, movie,
			// screenshot), so a change to that method affects both buttons of the pair.
			novelNextBtn.onClick.AddListener(main.NextTextMain);
			levelUpBtn.onClick.AddListener(data.AddLevel);
			btnLevelUpOK.onClick.AddListener(main.HideLevelUpPanel);
			cut10sBtn.onClick.AddListener(pockles.Cut10Sec);
			tabItem.onClick.AddListener(items.ShowItemWindow);
			tabZukan.onClick.AddListener(() => system.ChangeScean("Zukan"));
			tabShop.onClick.AddListener(() => system.ChangeScean("Shop"));
			btnMenu.onClick.AddListener(main.PushMenu);
			btnCamPos.onClick.AddListener(main.ChangeCamPos);
			aimingOffBtn.onClick.AddListener(main.RemoveCamTarget);
			btnScreenShot.onClick.AddListener(shots.TakePicture);
			btnShare.onClick.AddListener(shots.ShareImage);
			btnCloseShot.onClick.AddListener(shots.TakePicture);
			btnManual.onClick.AddListener(() => main.OpenManual(true));
			btnCloseManual.onClick.AddListener(() => main.OpenManual(false));
			btnHelp.onClick.AddListener(web.OpenHelp_Room);
			btnMoreGame.onClick.AddListener(web.OpenMivanixSite);
			btnSetting.onClick.AddListener(main.OpenSetting);
			btnCloseSetting.onClick.AddListener(main.OpenSetting);
			// The loop variable is copied into no for each pass. Without the copy, every lambda
			// would capture the single shared i, which ends at 5, and each button would pass 5.
			// Slot 0 is skipped because it has no Button.
			for (int i = 1; i <= 4; i++) { int no = i; languages[i].GetComponent<Button>().onClick.AddListener(() => system.ChangeLanguage(no)); }
			btnEpilogue.onClick.AddListener(main.TransitionEnding);
			btnCredit.onClick.AddListener(main.OpenCredit);
			btnCloseCredit.onClick.AddListener(main.OpenCredit);
			btnWebCredit.onClick.AddListener(web.OpenCredit);
			btnNews.onClick.AddListener(web.OpenNewInfo);
			btnSite.onClick.AddListener(web.OpenMivanixSite);
			btnCloseWeb.onClick.AddListener(web.CloseWebView);
			btnQuit.onClick.AddListener(system.OpenQuitAppPanel);
			btnQuitYes.onClick.AddListener(system.QuitApp);
			btnQuitNo.onClick.AddListener(system.OpenQuitAppPanel);
			btnItemCompass.onClick.AddListener(items.SelectCompass);
			btnItemWand.onClick.AddListener(items.SelectWand);
			btnCloseItem.onClick.AddListener(items.HideItemWindow);
			btnYes.onClick.AddListener(items.PushYesBtn);
			btnNo.onClick.AddListener(items.PushNoBtn);
			unityAdsBtn.onClick.AddListener(ads.ShowMovieWindow);
			btnWatchMovie.onClick.AddListener(ads.ShowUnityAds);
			btnCloseMovie.onClick.AddListener(ads.ShowMovieWindow);
			btnReviewYes.onClick.AddListener(main.OpenReviewPage);
			// Listeners run in the order they were added, so "yes" first opens the review page and
			// then hides the panel.
			btnReviewYes.onClick.AddListener(() => main.OpenRequestReviewPanel(false));
			btnReviewNo.onClick.AddListener(() => main.OpenRequestReviewPanel(false));
			lastChoiceBtns[0].onClick.AddListener(main.LastChoice1);
			lastChoiceBtns[1].onClick.AddListener(main.LastChoice2);
			lastChoiceBtns[2].onClick.AddListener(main.LastChoice3);
			btnDebug.onClick.AddListener(debug.ShowDebug);
		}

		/// A label that LocalizeText switches to English or Chinese by the saved language.
		static void Localized(Text label, string en, string tw, string cn)
		{
			// The Japanese string already in the Text stays as the default. The three translations
			// go into the fields named as they stand, in the order English, traditional,
			// simplified.
			label.gameObject.Add<LocalizeText>(l => { l.englishText = en; l.tiwaniseText = tw; l.chineseText = cn; });
		}
	}
}
