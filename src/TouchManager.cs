/*
 * Turns mouse or touch input into taps on 3D objects, routed by tag and name. Update remembers the
 * object under the press and tints the TV screen gray while it is held. On release the press
 * counts as a tap only if the pointer stayed within 5 pixels and did not end over UI. GetClickObj
 * then raycasts again and routes food, money, the TV, the light switch and character bodies.
 * Tapping a character focuses the camera on it, turns it toward the camera and counts taps: early
 * taps spray it, and once touchCount reaches 5 it is removed and hearts appear. Under the
 * saved-progress conditions the ICA character opens an ending conversation instead.
 */
using UnityEngine;

public class TouchManager : SingletonMonoBehaviour<TouchManager> {

	[ReadOnly]
	public bool canSwipe;

	[ReadOnly]
	public GameObject touchObj;

	[ReadOnly]
	public GameObject selectedGameObject;

	/// <summary>
	/// Screen position at press, used for the 5-pixel drag threshold.
	/// </summary>
	public Vector3 touchDownPos;

	/// <summary>
	/// Set when the press drags or ends over UI; it suppresses the tap and is reset on every
	/// release.
	/// </summary>
	private bool isMoved = false;

	public GameObject Particle_shock;
	public GameObject Particle_spray;
	public GameObject Particle_smoke;
	public GameObject Particle_sweat;
	public GameObject Heart_prefab;
	public GameObject AimingNew;
	public GameObject HeartBox;
	private RaycastHit hit;

	private Ray ray;

	void Update () {
		// Taps on UI never reach the 3D scene; a release over UI still ends the press, as a move.
		if (SystemManager.IsHitUI ()) { 
			if (!Input.GetMouseButtonUp (0)) return;
			isMoved = true;
		}

		if (Input.GetMouseButtonDown (0)) {
			touchDownPos = Input.mousePosition;
			// The object hit at press time is kept until release so the TV tint can be undone and
			// the TV tap can check that press and release hit the same object.
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit, 100f)) {
				touchObj = hit.collider.gameObject;
				if(touchObj.name == "TvScreen"){
					touchObj.GetComponent<Renderer>().material.color = Color.gray;
				}
			}
		}

		// Distance is in screen pixels; once it is exceeded the press stays a drag until release.
		if(Input.GetMouseButton(0) && Vector3.Distance(touchDownPos, Input.mousePosition) > 5){
			isMoved = true;
		}

		//タップ解除
		if (Input.GetMouseButtonUp(0)) {
			if(touchObj != null && touchObj.name == "TvScreen"){
				touchObj.GetComponent<Renderer>().material.color = Color.white;
			}
			if (!isMoved) {
				// GetClickObj runs before touchObj is cleared, because the TV case compares
				// against it.
				GetClickObj ();
			}
			touchObj = null;

			// 滑れない
			canSwipe = false;
			isMoved = false;
		}
	}

	// タッチした時
	private void GetClickObj () {

		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;

		// Raycasts at the release position, so the hit may differ from touchObj; a miss clears
		// selectedGameObject.
		if (Physics.Raycast (ray, out hit, 100f)) {
			selectedGameObject = hit.collider.gameObject;

			switch (selectedGameObject.tag) {
			case "Food":
				selectedGameObject.GetComponent<Food>().GetFood();
				break;
			case "Money":
				GetComponent<MainScript>().TouchMoney();
				break;
			}

			switch (selectedGameObject.name) {
			case "TvScreen":
				selectedGameObject.GetComponent<Renderer>().material.color = Color.white;
				if(Physics.Raycast (ray, out hit, 100f)){
					// The URL opens only if press and release hit the same screen object and its
					// URL is not empty.
					if(hit.collider.gameObject == touchObj && touchObj.GetComponent<WebImageTexture>().URL != string.Empty){
						Application.OpenURL(selectedGameObject.GetComponent<WebImageTexture>().URL);
					}
				}
				break;
			case "Switch":
				GetComponent<WeatherManager> ().LightOnOff ();
				break;
			// BODY and GOD_BODY are child colliders; their handlers act on the parent object.
			case "BODY":
				TouchPockle ();
				break;
			case "GOD_BODY":
				TouchGod (selectedGameObject.transform.parent.gameObject);
				break;
			}
		} else {
			selectedGameObject = null;
		}
	}

	// ポケモンのパーティクルを出す時、カメラの方を向くようにする
	private void LookAtCam () {

		// Example: character yaw 30 and camera yaw 90 give 180 - 30 + 90 = 240, wrapped to -120.
		// Euler yaw lies in [0, 360), so a single subtraction of 360 brings the result into (-180,
		// 180].
		float pockleAngle = selectedGameObject.transform.eulerAngles.y;
		float camAngle = Camera.main.transform.eulerAngles.y;
		float rotAngle = 180 - pockleAngle + camAngle;

		GameObject touchedPockle = selectedGameObject.transform.parent.gameObject;
		CharacterMotion pocklePosture = touchedPockle.GetComponent<CharacterMotion> ();

		// A zero angle or a parent without CharacterMotion leaves the character as it is;
		// otherwise it turns and its speed is set to 0.
		if (rotAngle != 0 && pocklePosture != null) {
			if (rotAngle > 180) {
				rotAngle = rotAngle - 360;
			}

			pocklePosture.direction = rotAngle;
			pocklePosture.speed = 0;
		}
	}

	private void TouchPockle () {
		// カメラに遷移し、その後振り向かせる。
		GameObject touchedPockle = selectedGameObject.transform.parent.gameObject;

		// カメラはポケモンにフォーカスが当たるように
		MoveCamera moveCmera = Camera.main.transform.parent.gameObject.GetComponent<MoveCamera>();
		moveCmera.targetPockle = touchedPockle;

		int pockleNo = touchedPockle.GetComponent<CharacterMotion> ().myPockleNo;

		if (pockleNo == (int)(Constant.POCKLE.ICA)) {
			// The ending runs when the game is not yet cleared or isReturnEnding is set; it clears
			// the timed item effect, hides the banner and main panel, stops music and skips the
			// normal tap handling.
			if (PlayerPrefs.GetInt ("KEY_CLEAR_GAME") == 0 || PockleManager.Instance.isReturnEnding) {
				// ライトON、壁は透過しない
				GetComponent<WeatherManager> ().LightOn();

				// 広告を消す
				AdManager.Instance.HideBanner ();

				// アイテムの効果を解除
				GetComponent<TimeManager>().UpdateMagicalTime (0);
				GetComponent<TimeManager>().magicalTimeText.SetActive (false);
				GetComponent<ItemManager>().MagicScale (1.0f);
				GetComponent<ItemManager>().MagicTimeSpeed (1.0f);

				// 会話
				selectedGameObject.name = "GOD_BODY";
				TextManager.Instance.DisplayText (250,290);
				GetComponent<MainScript> ().MainPanel.SetActive (false);

				// 音
				SoundManager.Instance.StopBGM ();

				// カメラ位置を変更
				Camera.main.transform.parent.GetComponent<MoveCamera> ().instantPos = new Vector3 (0.53f, 4.25f, 0f);
				return;
			}
		}

		// 振り返るモードにネーミング変更し向かせる
		// 所持してないと"!"を出す
		AimingNew.SetActive(DataManager.Instance.pockleData [pockleNo] == 0);

		LookAtCam ();

		AnimatorStateInfo stateInfo = touchedPockle.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);

		// The first tap only sets isTouching and plays a cry; touchCount rises only on later taps.
		if (!touchedPockle.GetComponent<CharacterMotion>().isTouching) {
			// タッチ時間をカウントしてない時

			touchedPockle.GetComponent<CharacterMotion>().isTouching = true;

			if (stateInfo.IsName ("Locomotion.Sleep")) {
				SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck4);
			}else{
				switch (UnityEngine.Random.Range (0, 5)) {
				case 0:
					SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck0);
					break;
				case 1:
					SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck1);
					break;
				case 2:
					SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck2);
					break;
				case 3:
					SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck3);
					break;
				case 4:
					SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck4);
					break;
				}

				createParticle (Particle_shock, touchedPockle, 1);	// ビリビリパーティクルを出す
			}

		} else {
			// タッチ時間をカウントしてる時

			if (stateInfo.IsName ("Locomotion.Sleep")) {
				touchedPockle.GetComponent<CharacterMotion>().Sleep = false;
			}

			// ここでポケモン送り用の値を獲得
			int myPockleHeart = touchedPockle.GetComponent<CharacterMotion> ().myPockleHeart;
			touchedPockle.GetComponent<CharacterMotion>().touchCount++;

			if (touchedPockle.GetComponent<CharacterMotion>().touchCount < 5) {
				createParticle (Particle_spray, touchedPockle, 20);
				SoundManager.Instance.PlaySE(SoundManager.Instance.SE_spray);

				// Dying or dead characters get a heart and a gentle shake, and the count is taken
				// back, so repeated taps in these states never reach the removal count.
				if (stateInfo.IsName ("Locomotion.Dying") || stateInfo.IsName ("Locomotion.Death")) {
					createHeart(1);
					iTween.ShakeScale(touchedPockle, iTween.Hash("amount", Vector3.one*0.01f, "time", 0.8f));
					touchedPockle.GetComponent<CharacterMotion>().touchCount--;
				} else {
					// Integer Random.Range(1, 100) returns 1 to 99, so each spray tap has a 1 in
					// 99 chance to send DieAction.
					int i = UnityEngine.Random.Range (1,100);
					if (i == 1) {
						touchedPockle.SendMessage("DieAction");
					} else {
						touchedPockle.GetComponent<CharacterMotion>().Single_Spray = true;
						iTween.ShakeScale(touchedPockle, iTween.Hash("amount", Vector3.one*0.02f, "time", 0.8f));
					}
				}
			} else {
				// Removal branch, reached once touchCount is 5 or more: it plays a random delete
				// sound, spawns smoke and myPockleHeart hearts, and releases the camera target.
				switch (UnityEngine.Random.Range (1, 4)) {
				case 1:
					SoundManager.Instance.PlaySE(SoundManager.Instance.SE_delete1);
					break;
				case 2:
					SoundManager.Instance.PlaySE(SoundManager.Instance.SE_delete2);
					break;
				case 3:
					SoundManager.Instance.PlaySE(SoundManager.Instance.SE_delete3);
					break;
				}

				createParticle (Particle_smoke, touchedPockle, 1);	// スモークパーティクルを出す
				createHeart (myPockleHeart);						// ハートを出すよ
				PockleManager.Instance.deleteCharacter (touchedPockle);	// ポケモンを削除する。
				selectedGameObject = null;							// タッチオブジェクトから外す
				// カメラ
				Camera.main.transform.parent.gameObject.GetComponent<MoveCamera>().targetPockle = null;
			}
		}
	}

	/// <summary>
	/// Moves the camera to a fixed position, sprays, and starts rows 300 to 349; each tap restarts
	/// the range from its first row because DisplayText resets textNo.
	/// </summary>
	private void TouchGod (GameObject selectedGameObjectParent) {
		Camera.main.transform.parent.GetComponent<MoveCamera> ().instantPos = new Vector3 (0.53f, 4.25f, 0f);

		// パーティクル
		createParticle (Particle_spray, selectedGameObjectParent, 20);

		// 効果音
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_spray);
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_twinkle);

		TextManager.Instance.DisplayText(300,349);

		// 七色に光り続ける
		GetComponent<ItemManager>().RainbowScreen.SetActive(true);
	}
	
	public void createParticle (GameObject particle_obj, GameObject parent_obj, int value) {
		GameObject particle;
	
		// The particle is placed just above the parent's position but not parented to it.
		// maxParticles caps live particles: 20 for spray and 1 for shock and smoke.
		particle = GameObject.Instantiate ( particle_obj );
		particle.transform.position =
			parent_obj.transform.position + Vector3.up * 0.1f;  // 頭上に出す
		particle.GetComponent<ParticleSystem>().Simulate(0);
		particle.GetComponent<ParticleSystem>().Play();
		particle.GetComponent<ParticleSystem>().maxParticles = value;
	}

	// ハートを出す
	public void createHeart (int value) {
		// A value of 0 or less spawns no hearts.
		for(int i = 1; i <= value; i++) {
			GameObject heart;
			heart = GameObject.Instantiate( Heart_prefab );
			heart.transform.SetParent( HeartBox.transform, false );//アルビューザー上で座標固定するには、ゲームオブジェクトの値を反映する必要がある
			// Targets use a space 640 units tall with a 100-unit margin on each edge; on a
			// 1280x640 screen the ratio is 1, w = 1080 and h = 440, so posX falls in [-540, 540]
			// and posY in [-220, 220].
			float ratio = 640f / Screen.height;
			float w = Screen.width * ratio - 200f;
			float h = Screen.height * ratio - 200f;
			float posX = UnityEngine.Random.Range(-w/2, w/2);
			float posY = UnityEngine.Random.Range(-h/2, h/2);
			iTween.MoveTo(heart, iTween.Hash("x", posX, "y", posY, "easeType", "easeInOutQuad", "Time", 0.5, "islocal", true));//islocalいる
			iTween.ShakeScale(heart, iTween.Hash("amount", Vector3.one*1f));
		}
	}
}
