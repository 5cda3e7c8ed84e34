/*
 * Runs the tutorial as a singleton whose public methods each advance one step. Start shows the
 * prologue, disables camera and touch input, darkens ambient light and schedules StartTutorial for
 * 8.8 s later. Steps show TextManager text ranges, spawn the two characters from one prefab, move
 * the camera rig, and set TutorialMoveCamera's target, camPos and lock flags. Several steps chain
 * through Invoke and iTween oncomplete using method names as strings, so those methods must keep
 * their names. TutorialFin and TutorialSkip both record a first play and load the Main scene after
 * a one-second transition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialScript : SingletonMonoBehaviour<TutorialScript> {

	[ReadOnly()]
	public GameObject GOD;
	[ReadOnly()]
	public bool isHandTutorial = false;							//手のチュートリアルか
	[ReadOnly()]
	public bool isSearchingRoom = false;							//お部屋を見回しているか
	[ReadOnly()]
	public int GetHeartCount = 0;
	/// <summary>
	/// Read once in Awake. Zero means no finish or skip has been recorded, and only then do
	/// TutorialFin and TutorialSkip write 1.
	/// </summary>
	int playCount;

	public GameObject MainCameraParent;
	public GameObject NovelBox;
	public GameObject NovelText;
	public GameObject handMark;															//白い手
	public GameObject spray;
	float wlightR;
	float wlightG;
	float wlightB;
	public GameObject roomLight;														//室内ライト
	public GameObject entranceLight;													//玄関ライト
	public GameObject Hold;																//白い手１指
	public GameObject Slide;															//白い手２指
	public GameObject PointBase;														//ハートの拠点
	public GameObject SkipPanel;														//スキップ確認のパネル
	public GameObject AinimgMark;														//誘導矢印
	public GameObject ProloguePanel;													//プロローグのパネル




	[Header("GOD")]
	public GameObject godModel;															//GODのパーツ
	public Texture godTex;																//GODのテクスチャ
	public GameObject godHead;															//顔
	public GameObject godFace;															//顔
	public GameObject godBody;															//胴体
	public GameObject godHand;															//その手にもつ粒子
	public Material gold;																//ゴールドな色

	public Texture haramakiTex;
	public GameObject haramakiHead;

	public GameObject HintBtn;
	public GameObject CamPosBtn;
	/// <summary>
	/// Starts at 0 so the first ChangeCamPos press selects preset 1.
	/// </summary>
	int camPosNo = 0;


	void Awake () {
		// GetInt returns 0 for a key never saved, so a first launch reads as zero plays.
		playCount = PlayerPrefs.GetInt ("KEY_PLAY_COUNT");
		Application.targetFrameRate = 60;												//最大フレームレートの設定
	}

	// Use this for initialization
	void Start () {

		ProloguePanel.SetActive (true);

		handMark.SetActive (false);

		SetCameraDefPos ();

		//カメラ操作無効
		MainCameraParent.GetComponent<TutorialMoveCamera> ().enabled = false;

		//タッチ操作無効
		TutorialTouchManager.Instance.enabled = false;



		//---明るさ---
		float r = 0.1f;
		float g = 0.08f;
		float b = 0.05f;

		//室内ライト無効
		roomLight.SetActive(false);

		wlightR = r;
		wlightG = g;
		wlightB = b;
		// Dim ambient light for the prologue; RoomLightOn later raises it.
		RenderSettings.ambientLight = new Color(wlightR, wlightG, wlightB);

		// Called with true here and with false in StartTutorial, around the prologue.
		SoundManager.Instance.PlayStopSE (SoundManager.Instance.SE_levelup, true);
		Invoke ("StartTutorial", 8.8f);
	}

	public void StartTutorial () {
		// Cancels the 8.8 s call, so an early start from the UI does not run the prologue's end a
		// second time.
		CancelInvoke("StartTutorial");
		SoundManager.Instance.PlayStopSE (SoundManager.Instance.SE_levelup, false);
		ProloguePanel.SetActive (false);

		//BGM開始
		SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_zukan);

		//最初の会話開始
		TextManager.Instance.DisplayText(0, 3);
	}

	// Update is called once per frame
	void Update () {

		//お部屋を見回しているか
		if (isSearchingRoom) {
			// Pans at 8 degrees per second from ViewRoom's yaw of 250. Yaw passes 190 about 7.5 s
			// later, which ends the sweep, resets the rig and continues the dialogue.
			MainCameraParent.transform.Rotate (0, -8 * Time.deltaTime , 0);
			if (MainCameraParent.transform.localEulerAngles.y < 190) {
				isSearchingRoom = false;
				SetCameraDefPos ();
				TextManager.Instance.DisplayText (31, 33);
				SoundManager.Instance.PlaySE(SoundManager.Instance.SE_spring5);
				Invoke ("playBGM", 2);
			}

		}

	}


	//スキップボタンOnClick
	public void ShowSkipPanel(bool _open) {
		SkipPanel.SetActive (_open);
	}

	//メイン画面に遷移
	public void TransitionMain () {
		StartCoroutine (TransitionManager.Instance.AnimTransition (false));
		// Gives the transition animation 1 s before the scene loads.
		Invoke ("TransitionMain2", 1);
	}
	void TransitionMain2 () {
		SceneManager.LoadScene ("Main");
	}



	//忙しいほどのBGMOff（↓長いから省略）
	public void pauseBGM () {
		SoundManager.Instance.PauseBGM();
	}
		
	//BGMストップ
	public void stopBGM() {
		SoundManager.Instance.StopBGM();
	}
	//図鑑のBGM（↓同上）
	public void playBGM() {
		SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_zukan);
	}
	//女神のBGM（↓同上）
	public void playBGM_God() {
		SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_god);
	}




	//カメラ・フォーカス初期化
	void SetCameraDefPos () {
		MainCameraParent.transform.position = new Vector3 (6f, 4.8f, 8.4f);
		MainCameraParent.transform.localEulerAngles = new Vector3 (11, 214, 2);
		Camera.main.fieldOfView = 60f;
	}

	//会話テキスト・フォントサイズUP
	public void FontSizeUp50() {
		NovelText.GetComponent<Text> ().fontSize = 50;
	}

	public void FontSizeUp40() {
		NovelText.GetComponent<Text> ().fontSize = 40;
	}

	public void FontSizeDown() {
		NovelText.GetComponent<Text> ().fontSize = 32;
	}



	//帰宅
	public void GoHome () {
		TextManager.Instance.DisplayText(10, 30);
		CreateHaramaki ();
	}


	//お腹が空いたとき
	void CreateHaramaki() {
		// Builds the first character from godModel but names it POCKLE. TutorialMoveCamera,
		// MovePockle and LookBackPockle all find it by that name. The prefab's CharacterMotion is
		// replaced with TutorialCharacterMotion using fixed values.
		GameObject tmpGOD = Instantiate (godModel);
		tmpGOD.name = "POCKLE";
		tmpGOD.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = haramakiTex;
		Destroy (tmpGOD.GetComponent<CharacterMotion> ());
		tmpGOD.AddComponent<TutorialCharacterMotion> ().myPockleNo = 1;
		tmpGOD.GetComponent<TutorialCharacterMotion> ().myPockleHeart = 9;
		tmpGOD.GetComponent<TutorialCharacterMotion> ().myPocklePower = 3;

		GameObject tmpHead = Instantiate (haramakiHead);
		tmpHead.transform.parent = tmpGOD.transform.Find ("metarig/hips/spine/neck/head").gameObject.transform;
		// The head is snapped to the root while the root is still at its spawn point; moving the
		// root afterwards carries the head along as a child.
		tmpHead.transform.position = tmpGOD.transform.position;
		tmpHead.transform.localScale = new Vector3 (1, 1, 1);
		tmpGOD.transform.position = new Vector3 (0.15f, 1.44f, 0.33f);
		tmpGOD.transform.eulerAngles = new Vector3 (0f, 172f, 0f);
	}


	//玄関のライト
	public void EntranceLightOn () {
		entranceLight.SetActive (true);
	}

	//お部屋のライト
	public void RoomLightOn () {

		float r = 0.82f;
		float g = 0.65f;
		float b = 0.53f;

		roomLight.SetActive (true);
		// Turning on the room light turns off the entrance light and raises ambient to a bright
		// warm tone.
		entranceLight.SetActive (false);		//玄関ライトオフ
		SoundManager.Instance.PlaySE (SoundManager.Instance.SE_light);

		wlightR = r;
		wlightG = g;
		wlightB = b;
		RenderSettings.ambientLight = new Color(wlightR, wlightG, wlightB);
	}


	//ポテチ1枚
	public void PotatoSound() {
		FontSizeUp50();
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.PlaySE (SoundManager.Instance.SE_chips);
	}


	//ホラー音
	public void HorrorSound() {
		SoundManager.Instance.PlaySE (SoundManager.Instance.SE_horror);
	}







	//お部屋を見回す
	public void ViewRoom () {
		MainCameraParent.transform.position = new Vector3 (3f, 1.92f, 4.8f);
		MainCameraParent.transform.localEulerAngles = new Vector3 (0, 250, 0);
		// The sweep in Update ends when yaw drops below 190, so this starting yaw must stay above
		// that.
		Camera.main.fieldOfView = 15f;
		isSearchingRoom = true;
	}


	//フォーカスターゲットを設定
	public void FocusPockle () {
		// Reaching CamLookPos fires TutorialMoveCamera.OnTriggerEnter, which calls FoundPockle.
		MainCameraParent.GetComponent<TutorialMoveCamera> ().targetPockle = GameObject.Find ("CamLookPos");
		MainCameraParent.GetComponent<TutorialMoveCamera> ().enabled = true;

		handMark.SetActive (true);
		Hold.SetActive (true);

		// Lets drags pass through the dialogue panel to camera input until FoundPockle makes it
		// catch raycasts again.
		TextManager.Instance.NovelPanel.GetComponent<Image>().raycastTarget = false;
	}
	//ポックルを見つけた
	public void FoundPockle () {
		TextManager.Instance.DisplayText (34, 36);

		TextManager.Instance.NovelPanel.GetComponent<Image>().raycastTarget = true;
	}


	//タッチを有効にする
	public void EnableTouch () {
		TutorialTouchManager.Instance.enabled = true;
	}


	//見えているポックルでポックルを掴もうとする
	public void PickPockle_1 () {
		TextManager.Instance.DisplayText(37, 37);
	}

	//部屋中を飛び回る
	public void PickPockle_2 () {
		TextManager.Instance.DisplayText(38, 38);
	}

	//プラモデルを取り出す
	public void PickPockle_3 () {
		TextManager.Instance.DisplayText(39, 44);

		CreateGod ();
	}





	//女神を作る
	void CreateGod () {

		GameObject tmpGOD = Instantiate (godModel);
		// Kept so DeleteGod can remove this instance later.
		GOD = tmpGOD;
		tmpGOD.name = "GOD";
		tmpGOD.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = godTex;

		GameObject tmpHEAD = Instantiate (godHead);
		tmpHEAD.transform.FindChild ("BODY").GetComponent<Renderer> ().material = gold;
		tmpHEAD.transform.FindChild ("BODY").GetComponent<Renderer> ().material.mainTexture = godTex;
		// Like the other parts, this is parented to a bone and snapped to the root before the root
		// is scaled and placed.
		tmpHEAD.transform.parent = tmpGOD.transform.Find ("metarig/hips/spine/neck/head").gameObject.transform;
		tmpHEAD.transform.position = tmpGOD.transform.position;
		tmpHEAD.transform.localScale = new Vector3 (1, 1, 1);

		GameObject tmpFACE = Instantiate (godFace);
		tmpFACE.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = godTex;
		tmpFACE.transform.parent = tmpGOD.transform.Find ("metarig/hips/spine/neck/head").gameObject.transform;
		tmpFACE.transform.position = tmpGOD.transform.position;
		tmpFACE.transform.localScale = new Vector3 (1, 1, 1);

		GameObject tmpBODY = Instantiate (godBody);
		tmpBODY.transform.FindChild ("BODY").GetComponent<Renderer> ().material = gold;
		tmpBODY.transform.FindChild ("BODY").GetComponent<Renderer> ().material.mainTexture = godTex;
		tmpBODY.transform.parent = tmpGOD.transform.Find ("metarig/hips").gameObject.transform;
		tmpBODY.transform.position = tmpGOD.transform.position;
		tmpBODY.transform.localScale = new Vector3 (1, 1, 1);

		GameObject tmpHAND = Instantiate (godHand);
		tmpHAND.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = godTex;
		tmpHAND.transform.parent = tmpGOD.transform.Find ("metarig/hips/spine/shoulder_R/upper_arm_R/forearm_R").gameObject.transform;
		tmpHAND.transform.position = tmpGOD.transform.position;
		tmpHAND.transform.localScale = new Vector3 (1, 1, 1);

		// Applied after all parts are attached, so they scale and move with the root.
		tmpGOD.transform.localScale = new Vector3 (2, 2, 2);
		tmpGOD.transform.position = new Vector3 (2.2f, 3.23f, 0.2f);
		tmpGOD.transform.eulerAngles = new Vector3 (20f, -105f, 4f);
		tmpGOD.AddComponent<GodFloatSky> ().floatValue = 0.05f;		//スカイフロートスクリプト
	}

	//女神見える
	public void LookGod () {
		MainCameraParent.GetComponent<TutorialMoveCamera> ().targetPockle = GameObject.Find ("CamLookPos");
		// CamLookPos and CamMovePos are moved to frame the god. CamLookPos's collider was removed
		// on first contact, so moving it does not re-trigger FoundPockle.
		MainCameraParent.GetComponent<TutorialMoveCamera> ().targetPockle.transform.position = new Vector3(2.38f, 3.2f, 0f);
		MainCameraParent.GetComponent<TutorialMoveCamera> ().camPos = GameObject.Find ("CamMovePos");
		MainCameraParent.GetComponent<TutorialMoveCamera> ().camPos.transform.position = new Vector3(1.2f, 3.3f, 0f);

		AinimgMark.GetComponent<Image> ().enabled = false;

		// Dialogue starts 1 s after the camera starts gliding.
		Invoke ("GodBGM", 1);
	}

	//女神のBGMと会話開始
	void GodBGM () {
		TextManager.Instance.DisplayText(45, 90);
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_god);
		// The god music starts 3 s after the sound effect.
		Invoke ("playBGM_God", 3);
	}



	//ポックルを動かす
	public void MovePockle() {
		GameObject tmpPockle = GameObject.Find ("POCKLE");
		// Calls any method named Move on POCKLE's components; if no POCKLE exists, Find returns
		// null and this throws.
		tmpPockle.SendMessage ("Move");
	}


	//スプレー表示かつジェスチャー
	void ShowSpray () {
		SoundManager.Instance.PlaySE (SoundManager.Instance.SE_delete2);
		spray.SetActive (true);

		// Rocks to -45 on z and back every 2 s with no end, while the scale pops in from 0.1.
		iTween.RotateTo (spray, iTween.Hash(
			"z", -45,
			"easeType", iTween.EaseType.easeInOutQuad,
			"loopType", "pingPong",
			"Time", 2));

		iTween.ScaleFrom (spray, iTween.Hash(
			"x", 0.1, 
			"y", 0.1,
			"easeType", iTween.EaseType.easeOutBack,
			"Time", 1));
	}




	//帰ってきたポックル
	public void LookBackPockle () {
		spray.SetActive (false);
		// Relies on targetPockle and camPos still being set from LookGod; moving them re-aims the
		// rig at the returned character.
		MainCameraParent.GetComponent<TutorialMoveCamera> ().targetPockle.transform.position = new Vector3 (-0.38f, 1.27f, -0.44f);
		MainCameraParent.GetComponent<TutorialMoveCamera> ().camPos.transform.position = new Vector3(-0.38f, 2.4f, 1.34f);

		GameObject.Find ("GOD").GetComponent<GodFloatSky> ().isLookAtCam = true;

		GameObject POCKLE = GameObject.Find ("POCKLE");
		POCKLE.transform.localPosition = new Vector3 (6.4f, 0.8f, 7.05f);
		POCKLE.transform.localEulerAngles = new Vector3 (0, 270, 0);
		POCKLE.GetComponent<TutorialCharacterMotion> ().speed = 0;		//たまに見失うと思うので保険としてストップ
	}



	//探索スタート
	public void StartSearch () {

		HintBtn.SetActive (true);
		CamPosBtn.SetActive (true);

		AinimgMark.GetComponent<Image> ().enabled = true;

		// Clearing the target and camPos returns TutorialMoveCamera to free mode. Clearing both
		// locks enables input, yaw and vertical hold movement.
		MainCameraParent.GetComponent<TutorialMoveCamera> ().targetPockle = null;
		MainCameraParent.GetComponent<TutorialMoveCamera> ().camPos = null;
		MainCameraParent.GetComponent<TutorialMoveCamera> ().enabled = true;
		MainCameraParent.GetComponent<TutorialMoveCamera> ().cantMoveHoldUpDown = false;
		MainCameraParent.GetComponent<TutorialMoveCamera> ().cantMove = false;

		handMark.SetActive (true);
		// Lets HandMarkMove respond to the hold and release callbacks.
		isHandTutorial = true;

		TextManager.Instance.NovelPanel.GetComponent<Image>().raycastTarget = false;


	}





	//ハンドマークの状態
	public void HandMarkMove (int no) {
		if (isHandTutorial) {
			// TutorialMoveCamera sends 1 on every release and 2 when a hold is recognised; any
			// other number does nothing.
			switch (no) {
			case 1:
				Hold.SetActive (true);
				Slide.SetActive (false);
				TextManager.Instance.DisplayText (88, 88);

				// Stops any running demo and parks the hand at its start point.
				iTween.Stop (handMark);
				handMark.transform.localPosition = new Vector3 (60, -100, 0);
				break;
			case 2:
				Hold.SetActive (false);
				Slide.SetActive (true);
				TextManager.Instance.DisplayText (89, 89);

				horizontalMove ();
				break;
			}
		}
	}

	//横にずれる
	void horizontalMove () {
		// Starts a one-shot demo chain: left 2, right 2, up 2, down 2, then hide the hand, at 1.2
		// s per leg. Each leg names the next through oncomplete on this object.
		iTween.Stop (handMark);
		handMark.transform.localPosition = new Vector3 (60, -100, 0);
		iTween.MoveBy (handMark, iTween.Hash(
			"x", -2, 
			"easeType", "easeInOutQuad",
			"Time", 1.2,
			"oncomplete", "horizontalMove2",
			"oncompletetarget", this.gameObject));
	}

	void horizontalMove2 () {
		iTween.MoveBy (handMark, iTween.Hash(
			"x", 2, 
			"easeType", "easeInOutQuad",
			"Time", 1.2,
			"oncomplete", "verticalMove",
			"oncompletetarget", this.gameObject));
	}

	//縦にずれる
	void verticalMove () {
		// Snaps back to the start point before the vertical legs, so drift from the horizontal
		// legs does not build up.
		iTween.Stop (handMark);
		handMark.transform.localPosition = new Vector3 (60, -100, 0);
		iTween.MoveBy (handMark, iTween.Hash(
			"y", 2, 
			"easeType", "easeInOutQuad",
			"Time", 1.2,
			"oncomplete", "verticalMove2",
			"oncompletetarget", this.gameObject));
	}

	void verticalMove2 () {
		iTween.MoveBy (handMark, iTween.Hash(
			"y", -2, 
			"easeType", "easeInOutQuad",
			"Time", 1.2,
			"oncomplete", "HideHandMark",
			"oncompletetarget", this.gameObject));
	}

	void HideHandMark () {
		handMark.SetActive (false);
	}


	//見つからない時のヒント
	public void ShowHint () {
		TextManager.Instance.DisplayText(160, 160);
	}

	//視点の場所を変える
	public void ChangeCamPos () {
		GameObject tmpParent = Camera.main.transform.parent.gameObject;
		camPosNo++;
		// Cycles 1, 2, 3, 4, then back to 1. Each preset sits 6.2 high and about 7 units from the
		// origin, turned to face it.
		if(camPosNo >= 5){
			camPosNo = 1;
		}
		switch(camPosNo){
		case 1:
			tmpParent.transform.localPosition = new Vector3 (-6.8f, 6.2f, 0f);
			tmpParent.transform.localEulerAngles = new Vector3 (0, 90, 0);
			break;
		case 2:
			tmpParent.transform.localPosition = new Vector3 (0f, 6.2f, -7f);
			tmpParent.transform.localEulerAngles = new Vector3 (0, 0, 0);
			break;
		case 3:
			tmpParent.transform.localPosition = new Vector3 (6.8f, 6.2f, 0f);
			tmpParent.transform.localEulerAngles = new Vector3 (0, 270, 0);
			break;
		case 4:
			tmpParent.transform.localPosition = new Vector3 (0f, 6.2f, 7f);
			tmpParent.transform.localEulerAngles = new Vector3 (0, 180, 0);
			break;
		}
	}


	//2体目のポックルを発見
	public void Found2ndPockle () {
		TextManager.Instance.NovelPanel.GetComponent<Image>().raycastTarget = true;
		HintBtn.SetActive (false);
		CamPosBtn.SetActive (false);

		//ホールドのヒントを消す
		Transform targetTransform = MainCameraParent.GetComponent<TutorialMoveCamera> ().targetPockle.transform;
		float tmpTargetDis = Vector3.Distance (MainCameraParent.transform.position, targetTransform.position);
		if (tmpTargetDis > 2) {
			//まだちょっと距離がある場合
			TextManager.Instance.DisplayText (165, 166);
			handMark.SetActive (false);
		} else {
			//このまま見つめるように誘導
			TextManager.Instance.DisplayText (170, 171);
			handMark.SetActive (false);
		}


	}

	//タップ警告
	public void StopCameraForTap () {
		//ハンドマークも消えるからヒントもここに
		TextManager.Instance.DisplayText (175, 175);
	}

	//ミッションコンプリート
	public void CompleteMission () {
		TextManager.Instance.DisplayText(90, 101);
	}



	//スワイプでハートゲット
	public void SwipeHeart () {
		PointBase.SetActive (true);

		handMark.SetActive (true);
		Hold.SetActive (false);
		Slide.SetActive (false);
		// Ping-pongs the hand between the local positions of the scene objects named Start and
		// Goal every 2 s.
		Vector3 tmpStartPos = GameObject.Find ("Start").transform.localPosition;
		Vector3 tmpGoalPos = GameObject.Find ("Goal").transform.localPosition;
		handMark.transform.localPosition = tmpStartPos;
		iTween.MoveTo (handMark, iTween.Hash(
			"x", tmpGoalPos.x,
			"y", tmpGoalPos.y,
			"easeType", "easeInOutQuad",
			"Time", 2.0,
			"loopType", "pingPong",
			"islocal", true));
	}




	//ハートゲットして、戻ったらカメラ縮小してポックルに触りましょう
	public void GetAllHeart () {
		handMark.SetActive (false);
		TextManager.Instance.DisplayText(102, 140);

		AinimgMark.GetComponent<Image> ().enabled = false;
		// Aims the rig at the god's spot again and places it straight at the LookGod viewpoint;
		// camPos is cleared, so the rig does not glide.
		MainCameraParent.GetComponent<TutorialMoveCamera> ().targetPockle = GameObject.Find ("CamLookPos");
		MainCameraParent.GetComponent<TutorialMoveCamera> ().targetPockle.transform.position = new Vector3(2.38f, 3.2f, 0f);
		MainCameraParent.GetComponent<TutorialMoveCamera> ().camPos = null;
		MainCameraParent.transform.position = new Vector3 (1.2f, 3.3f, 0f);
	}


	//女神を消す
	public void DeleteGod () {
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_delete1);
		GOD.SetActive (false);
		// GOD is hidden at once, smoke is created from it, and it is destroyed 1 s later.
		TutorialTouchManager.Instance.createParticle(TutorialTouchManager.Instance.Particle_smoke, GOD, 1);
		Destroy (GOD, 1);
	}




	//終了
	public void TutorialFin () {
		if (playCount == 0) {
			// Only a first run writes the value; later runs leave it unchanged.
			PlayerPrefs.SetInt ("KEY_PLAY_COUNT", 1);
		}

		TransitionMain ();
	}



	public void TutorialSkip () {
		if (playCount == 0) {
			PlayerPrefs.SetInt ("KEY_PLAY_COUNT", 1);
		}
		TransitionMain ();
	}



	void OnApplicationPause(bool pause) {
	}

}
