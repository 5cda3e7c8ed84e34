// The Tutorial scene: its objects, components and inspector values, as the scene's scripts read them.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// Builds the Tutorial scene and wires its objects into the tutorial, touch and camera scripts.
	/// </summary>
	public static class TutorialScene
	{
		public static void Build()
		{
			var canvas = Kit.Canvas();
			var common = Common.Build(canvas);
			// The novel UI returned here supplies the NovelBox and NovelText that TutorialScript
			// gets below.
			var textManager = Common.Novel(common, canvas);

			// The layer is looked up once and given to the model and to its BODY child.
			int pockleLayer = LayerMask.NameToLayer("Pockle");

			// ---- the room ----
			var roomLight = Kit.Go("RoomLight");
			roomLight.Add<Light>();
			// The entrance light starts inactive.
			var entranceLight = Kit.Go("EntranceLight", null, false);
			entranceLight.Add<Light>(l => l.type = LightType.Point);
			// Where holding flies the camera first; its trigger tells the camera it found the creature.
			Kit.Go("CamLookPos", null, new Vector3(2.4f, 2.6f, 3f)).Box(Vector3.one, true);
			Kit.Go("CamMovePos", null, new Vector3(1.2f, 3.3f, 0f));

			// ---- the camera rig: a rigidbody that holding flies, with the main camera inside ----
			var rig = Kit.Go("MainCameraParent");
			// The rig gets the "Camera" layer.
			rig.layer = LayerMask.NameToLayer("Camera");
			// Gravity is off and rotation is frozen, so physics can move the rig but never tips it
			// over.
			rig.Add<Rigidbody>(r => { r.useGravity = false; r.freezeRotation = true; });
			// Unity raises trigger events only when a rigidbody is involved, so this box on the
			// rigidbody rig is what can touch CamLookPos's trigger.
			rig.Box(new Vector3(0.3f, 0.3f, 0.3f));
			// The main camera is a child of the rig, so it travels with the rig.
			var cam = Kit.MainCamera(rig.transform);
			// The 2D camera sits at z = -10, in front of the z = 0 plane.
			var camera2D = Kit.Go("Camera2D", null, new Vector3(0, 0, -10)).Add<Camera>();

			// ---- UI ----
			var skipPanel = Kit.Go("SkipPanel", canvas, false);
			var handMark = Kit.Image("handMark", canvas).gameObject;
			// PointBase starts hidden and holds the point text shown to DataManager.
			var pointBase = Kit.Go("PointBase", canvas, new Vector3(-120, -40, 0), false);
			var pointText = Kit.Text("PointText", pointBase.transform);
			Kit.Go("TopLeft", canvas, new Vector3(-500, 280, 0));
			Kit.Go("Start", canvas, new Vector3(-300, -100, 0));
			Kit.Go("Goal", canvas, new Vector3(300, -100, 0));
			var heartBox = Kit.Go("HeartBox", canvas);

			// ---- prefabs ----
			var godModel = Kit.Creature("godModel", typeof(CharacterMotion));
			godModel.layer = pockleLayer;
			// Find returns null when the model has no child named BODY, and reading .gameObject
			// would then throw.
			godModel.transform.Find("BODY").gameObject.layer = pockleLayer;
			// The tutorial's parts use a SkinnedMeshRenderer on BODY. The shop's parts use a
			// MeshRenderer instead.
			System.Func<string, GameObject> part = name => Kit.Prefab(name, go => Kit.Go("BODY", go.transform).Add<SkinnedMeshRenderer>());
			System.Func<string, GameObject> particle = name => Kit.Prefab(name, go => go.Add<ParticleSystem>());
			var heart = Kit.Prefab("Heart", go =>
			{
				// raycastTarget is false, so hearts never catch UI taps.
				go.Add<Image>(i => { i.sprite = Kit.Sprite("Heart"); i.raycastTarget = false; });
				go.Add<HeartScript>();
			});

			// ---- the managers on Common ----
			common.Add<DataManager>(d => d.point_Text = pointText.gameObject);
			common.Add<TutorialTouchManager>(t =>
			{
				t.Particle_shock = particle("Particle_shock");
				t.Particle_sweat = particle("Particle_sweat");
				t.Particle_smoke = particle("Particle_smoke");
				t.Particle_spray = particle("Particle_spray");
				t.Heart_prefab = heart;
				t.HeartBox = heartBox;
			});
			var script = common.Add<TutorialScript>(s =>
			{
				s.MainCameraParent = rig;
				s.NovelBox = textManager.NovelPanel.transform.Find("NovelBox").gameObject;
				s.NovelText = textManager.NovelText.gameObject;
				s.handMark = handMark;
				s.Hold = Kit.Image("Hold", handMark.transform).gameObject;
				s.Slide = Kit.Image("Slide", handMark.transform, false).gameObject;
				s.spray = Kit.Image("spray", canvas, false).gameObject;
				s.roomLight = roomLight;
				s.entranceLight = entranceLight;
				s.PointBase = pointBase;
				s.SkipPanel = skipPanel;
				s.AinimgMark = Kit.Image("AinimgMark", canvas).gameObject;
				s.godModel = godModel;
				s.godTex = Kit.Texture("godTex");
				s.godHead = part("godHead");
				s.godFace = part("godFace");
				s.godBody = part("godBody");
				s.godHand = part("godHand");
				s.gold = Kit.Material("gold");
				s.haramakiTex = Kit.Texture("haramakiTex");
				s.haramakiHead = part("haramakiHead");
			});
			// These buttons are created after Add returns, because they bind to methods of the
			// finished script.
			script.ProloguePanel = Kit.Button("ProloguePanel", canvas, script.StartTutorial).gameObject;
			// The hint and camera-position buttons start hidden.
			script.HintBtn = Kit.Button("HintBtn", canvas, script.ShowHint, false).gameObject;
			script.CamPosBtn = Kit.Button("CamPosBtn", canvas, script.ChangeCamPos, false).gameObject;
			Kit.Button("SkipBtn", canvas, () => script.ShowSkipPanel(true));
			Kit.Button("YesBtn", skipPanel.transform, script.TutorialSkip);
			Kit.Button("NoBtn", skipPanel.transform, () => script.ShowSkipPanel(false));

			// The camera mover shares `handMark` with TutorialScript. Its cameraAngle is 5.
			rig.Add<TutorialMoveCamera>(m =>
			{
				m.touchMark = Kit.Image("touchMark", canvas).gameObject;
				m.holdMark = Kit.Image("holdMark", canvas).gameObject;
				m.aimingMark = Kit.Image("aimingMark", canvas).gameObject;
				m.MainCamera = cam.gameObject;
				m.cameraAngle = 5f;
				m.Camera2D = camera2D;
				m.handMark = handMark;
			});
		}
	}
}
