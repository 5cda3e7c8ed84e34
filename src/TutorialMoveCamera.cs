/*
 * Moves the tutorial's camera rig from mouse or single-touch input and turns its view toward a
 * target. Update records the press point, turns a short still press into a hold, and turns
 * horizontal drag into yaw. HoldMove uses the vertical drag and the contact flag kept by
 * OnCollisionEnter and OnCollisionExit to choose between rigidbody movement and direct movement.
 * LateUpdate tilts the child camera by height when there is no target; with a target it turns
 * toward it, shows a fading aiming mark and locks input within 0.4 units. TutorialScript sets
 * targetPockle, camPos and both lock flags, and this class calls back into it at each step.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMoveCamera : MonoBehaviour {

	[ReadOnly()]
	public bool boolHold = false;														//ホールドしているか
	[ReadOnly()]
	public bool boolHit = false;														//当たり判定に触れているか
	[ReadOnly()]
	public GameObject targetPockle;														//ターゲットのポックル
	[ReadOnly()]
	public bool cantMove = false;														//カメラを制御可能か
	[ReadOnly()]
	public bool cantMoveHoldUpDown = false;												//カメラをY軸の前後移動不可
	[ReadOnly()]
	public GameObject camPos;															//カメラが移動する座標
	[ReadOnly()]
	public Vector3 touchDownPos;														//最初にタッチした際のポジション

	private float holdTime = 0.2f;														//ホールドするまでにかかる時間
	private float displayRatio;															//画面解像度に対する割合
	private float swipeDistanceX;														//スワイプでのX軸方向の移動距離
	private float swipeDistanceY;														//スワイプでのY軸方向の移動距離
	private float holdCountTimer;														//ホールドするまでにかかった時間
	private float arrowAlpha = 0.15f;													//タッチしているもうひとつの指の位置に表示するマークの初期不透明度

	public GameObject touchMark;
	public GameObject holdMark;															//ホールドのマーク
	public GameObject aimingMark;
	public GameObject MainCamera;														//メインカメラ


	public float cameraAngle;															//カメラを傾ける角度

	public Camera Camera2D;																//2Dカメラ
	public GameObject handMark;

	// Use this for initialization
	void Start () {

		// Scales pixel thresholds to a 640-pixel-tall reference: on a 1280-pixel screen the ratio
		// is 0.5, so the 20-unit hold tolerance becomes 10 pixels.
		displayRatio = 640f / Screen.height;

		int l_Camera = LayerMask.NameToLayer ("Camera");
		int l_Pockle = LayerMask.NameToLayer ("Pockle");

		// Colliders on the Camera and Pockle layers pass through each other, so characters never
		// block or push the rig's rigidbody.
		Physics.IgnoreLayerCollision (l_Camera, l_Pockle);

		holdMark.SetActive (false);
		touchMark.SetActive (false);
		aimingMark.SetActive (false);

		// Starts with both yaw and vertical hold movement locked; TutorialScript.StartSearch
		// clears this flag.
		cantMoveHoldUpDown = true;

	}



	//視点を動かすまで無効
	void OnTriggerEnter(Collider col)
	{
		if (col.name == "CamLookPos") {																	//視点目標地点に触れた場合
			cantMove = true;
			TutorialScript.Instance.FoundPockle ();
			// Removes only the collider component, so this trigger cannot fire again while the
			// CamLookPos object stays in the scene to be found by name and reused.
			Destroy (col);

			iTween.Stop(handMark);
			handMark.SetActive (false);

			targetPockle = GameObject.Find("POCKLE");
		}
	
	}
	
	// Update is called once per frame
	void Update () {

		// While locked, press handling is skipped, but the release branch below still runs, so the
		// marks and velocity are still reset.
		if (!cantMove) {
			//マウスクリック時にタッチした位置を記録
			if (Input.GetMouseButtonDown (0)) {
				if (SystemManager.IsHitUI ()) {
					return;
				}

				touchDownPos = Input.mousePosition;												//最初にタッチした位置
				holdCountTimer = 0;																//ホールドタイマーを初期化

				touchMark.SetActive (true);
				Vector3 tmpCursorPos = Camera2D.ScreenToWorldPoint (touchDownPos);
				touchMark.transform.position = tmpCursorPos;

			}

			//マウスが押されている間
			if (Input.GetMouseButton (0)) {
				// Zero marks "no press recorded". It is set on release, and a press that lands on
				// UI never replaces it, so dragging from UI moves nothing.
				if (touchDownPos == new Vector3 (0, 0, 0)) {
					return;
				}

				// A hold needs 0.2 s within tolerance of the press point. Once the timer reaches
				// holdTime it stops counting, so the hold starts only once per press. Moving away
				// pauses the timer rather than resetting it.
				if (Vector3.Distance (touchDownPos, Input.mousePosition) <= (20 * displayRatio) && holdCountTimer < holdTime) {
					holdCountTimer = holdCountTimer + Time.deltaTime;
					if (holdCountTimer >= holdTime) {
						boolHold = true;																//2指目がホールドしていると判定
						touchMark.SetActive (false);
						TutorialScript.Instance.HandMarkMove(2);										//左スワイプのHPを表示
					}
				}


				// Offsets are measured from the press point, not the last frame, so a held drag
				// keeps turning or moving at a steady rate.
				swipeDistanceX = Input.mousePosition.x - touchDownPos.x;											//スワイプ操作でのX軸への移動距離
				swipeDistanceY = Input.mousePosition.y - touchDownPos.y;


				if (boolHold) {
					HoldMove ();																	//ホールド中の処理
				}

				//カメラ左右移動
				if (!cantMoveHoldUpDown) {
					// A 100-pixel drag turns the rig 0.5 degrees every frame.
					this.transform.Rotate (0, swipeDistanceX / 200, 0);											//左右方向移動
				}
			}
		}
		//クリックをやめた場合
		if (Input.GetMouseButtonUp (0)) {

			touchMark.SetActive (false);

			//ホールド中だった場合もろもろリセット
			if (boolHold) {
				boolHold = false;
				holdMark.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
				holdMark.SetActive (false);
				arrowAlpha = 0.15f;
			}
			
			// Clears any velocity HoldMove set while the rig was touching a collider.
			this.GetComponent<Rigidbody>().velocity = Vector3.zero;													//移動をやめる
			touchDownPos = new Vector3 (0, 0, 0);																//タッチした座標をリセット
			
		}

	}

	//ホールド中の移動
	void HoldMove () {

		if (boolHit) {																		//カメラが何かに触れていた場合
			// Contact moves the rig through physics. At 60 fps the forward speed is about 0.83,
			// and a 100-pixel vertical drag adds about 0.33 upward. This branch does not check
			// cantMoveHoldUpDown.
			GetComponent<Rigidbody>().velocity = transform.up * Time.deltaTime * swipeDistanceY/5 + transform.forward * Time.deltaTime * 50;		//Z軸からの移動
		} else {
			GetComponent<Rigidbody>().velocity = Vector3.zero;												//移動をやめる

			//カメラ上下移動
			if (!cantMoveHoldUpDown) {
				// Without contact, a 100-pixel drag moves the rig 0.02 units per frame, and the
				// rig moves forward 1.5 units per second.
				this.transform.Translate(0, swipeDistanceY/5000, 0);											//上下方向移動
			}

			this.transform.Translate(0, 0, 1.5f * Time.deltaTime);												//前方向に移動
		}


		//左手のマーク
		if (Input.mousePosition != touchDownPos) {
			// Fades the hold mark by one alpha unit per second once the finger moves; the mark is
			// restored to opaque and the fade to its start on release.
			arrowAlpha = arrowAlpha - 1 * Time.deltaTime;
			// Starting from 0.15, alpha reaches zero after about 0.15 s away from the press point
			// and keeps falling while the hold lasts.
			holdMark.GetComponent<Image> ().color = new Color (1, 1, 1, arrowAlpha);
		}
	}


	void LateUpdate () {

		// Every release asks for the one-finger hint, even while input is locked; TutorialScript
		// acts on it only during the hand tutorial.
		if (Input.GetMouseButtonUp (0)) {
			TutorialScript.Instance.HandMarkMove (1);
		}

		//フォーカスなし
		if (targetPockle == null) {

			//カメラを傾ける
			MainCamera.transform.rotation = Quaternion.Slerp (
			MainCamera.transform.rotation,
			Quaternion.Euler (
				transform.localPosition.y * cameraAngle,
				MainCamera.transform.eulerAngles.y,
				MainCamera.transform.eulerAngles.z), Time.deltaTime * 2.0f);

			// The child camera pitches to rig height times cameraAngle; with a height of 2 and an
			// angle of 10 it aims for 20 degrees. The rig keeps only its yaw. Both ease by
			// deltaTime*2 each frame instead of snapping.
			transform.rotation = Quaternion.Slerp (
			transform.rotation,
			Quaternion.Euler (
				0,
				transform.localEulerAngles.y,
				0), Time.deltaTime * 2.0f);

		} else {

			// Aims at a point 0.1 above the target. The child camera eases back to zero local
			// rotation, so all aiming is done by the rig.
			transform.rotation = Quaternion.Slerp (
			transform.rotation,
			Quaternion.LookRotation (targetPockle.transform.position + (Vector3.up * 0.1f) - transform.position), Time.deltaTime * 2.0f);

			MainCamera.transform.localRotation = Quaternion.Slerp (
			MainCamera.transform.localRotation,
			Quaternion.Euler (
				0,
				0,
				0), Time.deltaTime * 2.0f);
		}


		//第2のカメラ座標が設定されていた場合
		if (camPos != null) {
			// Lerps from the child camera's world position toward camPos, pulling the rig onto it
			// over several frames.
			transform.position = Vector3.Lerp (MainCamera.transform.position, camPos.transform.position, Time.deltaTime * 3f);
		}

		if (targetPockle == null) {
			aimingMark.SetActive (false);
		} else {

			//ターゲットまでの距離
			float tmpTargetDis = Vector3.Distance (transform.position, targetPockle.transform.position);

			if (tmpTargetDis <= 0.4f) {
				aimingMark.SetActive (false);

				if (!cantMove) {
					// Called only on the first frame within range, while cantMove is still false.
					TutorialScript.Instance.StopCameraForTap ();
				}
				cantMove = true;

			} else {
				aimingMark.SetActive (true);

				// 1.0 units gives alpha 0.2 and 2.6 units gives 1.0; just above the 0.4 cutoff the
				// value is negative.
				float tmpAimingMarkAlpha = (tmpTargetDis / 2) - 0.3f;
				aimingMark.GetComponent<Image> ().color = new Color (1, 1, 1, tmpAimingMarkAlpha);


				Transform targetTransform;
				if (targetPockle.name == "POCKLE") {
					// If this bone path is missing, Find returns null and this line throws.
					targetTransform = targetPockle.transform.Find ("metarig/hips/spine/neck/head/aimingTarget").gameObject.transform;
				} else {
					targetTransform = targetPockle.transform;
				}
				// Projects the world target to the screen, then into the 2D camera's space. It is
				// lifted 1 unit and flattened to z 0 so the mark sits above the target.
				Vector3 tmpAimingPos = Camera.main.WorldToScreenPoint (targetTransform.position);
				tmpAimingPos = Camera2D.ScreenToWorldPoint (tmpAimingPos);
				tmpAimingPos.y = tmpAimingPos.y + 1f;
				tmpAimingPos.z = 0;
				aimingMark.transform.position = tmpAimingPos;
			}
		}

	}
	
	//画面をドラッグしていて当たり判定に触れた場合
	void OnCollisionEnter(Collision col){
		// Contact switches HoldMove to rigidbody movement until any OnCollisionExit clears the
		// flag.
		boolHit = true;
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_hit_wall);

		if(col.gameObject.tag == "Floor")
		{
			Vector3 tmpCursorPos = Camera2D.ScreenToWorldPoint (Input.mousePosition);
			touchMark.transform.position = tmpCursorPos;
			// Moves the press Y to the current pointer Y, which brings swipeDistanceY to zero so
			// vertical drag stops pushing into the floor.
			touchDownPos.y = Input.mousePosition.y;
		}

	}
	
	//当たり判定から離れた場合
	void OnCollisionExit(Collision col){
		boolHit = false;
	}
}
