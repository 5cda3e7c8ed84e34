/*
 * Moves the object this script sits on, which carries the main camera, according to a one-finger
 * drag. A short press without moving turns into a hold that pushes forward, while a normal drag
 * moves forward and back, or toward the targeted pockle. Horizontal drag turns the object in
 * place, or orbits the target when one is set. While touching a collider, motion goes through
 * Rigidbody velocity instead of direct translation. LateUpdate then eases the rotations, places
 * the aiming mark, and sends the object back to a start point once it leaves the play area.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveCamera : MonoBehaviour {

	[ReadOnlyAttribute]
	public bool boolHold;		//ホールドフラグ

	[ReadOnlyAttribute]
	public bool boolHit;		//ぶつかっているフラグ

	[ReadOnlyAttribute]
	public GameObject targetPockle;		//狙うぽっくる

	[ReadOnlyAttribute]
	public float moveSpeed;		//移動速度

	[ReadOnlyAttribute]
	public Vector3 instantPos;		//瞬間移動の際に参照する座標

	[ReadOnlyAttribute]
	public float distanceToPockle;	//電波塔（カメラ）との距離

	[ReadOnlyAttribute]
	public float timeSpeed;		//時間速度

	public GameObject touchMark;		//スワイプ操作をする際に参照するマーク
	public GameObject holdMark;		//ホールド操作をする際に参照するマーク
	public GameObject aimingMark;		//視線移動の操作をする際に参照するマーク
	public GameObject aimingOffBtn;		//視線移動の操作をOffにするためのボタン
	public Camera Camera2D;		//UIマークの表示用のカメラ

	private float displayRatio;		//画面の解像度の比
	private float holdTime = 0.2f;		//ホールドの感覚
	private Vector3 touchDownPos;		//タッチした際の座標
	private float swipeDistanceX;		//X軸のスワイプ距離
	private float swipeDistanceY;		//Y軸のスワイプ距離
	private float holdCountTimer;		//ホールド判定をする際に使用するタイマー
	private float arrowAlpha;		//ホールド操作をする際に表示する時のマークの透明度
	public float cameraAngle = 4f;		//カメラの角度
	private Transform myTransform;		//電波塔の座標情報
	private Rigidbody myRigidbody;		//電波塔にアタッチされたRigidbodyコンポーネント
	private Transform camTransform;		//カメラの座標情報

	void Start () {
		// Scales pixel thresholds to screen height: a 1280-pixel-high screen gives 0.5, so the
		// 20-pixel hold tolerance becomes 10 pixels.
		displayRatio = (640f / Screen.height);
		int cameraLayer = LayerMask.NameToLayer ("Camera");	//カメラ用のレイヤー情報を所得
		int pockleLayer = LayerMask.NameToLayer ("Pockle");	//ぽっくる用のレイヤー情報を所得
		Physics.IgnoreLayerCollision (cameraLayer, pockleLayer);	//カメラとぽっくるの当たり判定をオフにする。
		holdMark.SetActive (false);	//フラグ立ってしまうまで非アクティブ
		touchMark.SetActive (false);	//フラグ立ってしまうまで非アクティブ
		aimingMark.SetActive (false);	//フラグ立ってしまうまで非アクティブ
		myTransform = transform;
		myRigidbody = GetComponent<Rigidbody> ();
		camTransform = Camera.main.transform;
	}

	void Update () {
		// A zero vector means no glide is pending, so a glide to the world origin can't be
		// requested. Slerp with deltaTime covers part of the remaining way each frame, and the
		// glide is cleared within 0.01 units.
		if (instantPos != new Vector3 (0, 0, 0)) {
			myTransform.position = Vector3.Slerp (myTransform.position, instantPos, Time.deltaTime);
			if (Vector3.Distance (myTransform.position, instantPos) <= 0.01f) {
				instantPos = new Vector3 (0, 0, 0);
			}
		}

		if (Input.GetMouseButtonDown (0)) {
			// Touches that start on UI leave touchDownPos at zero, so the held-button branch below
			// bails out.
			if (SystemManager.IsHitUI ()) {
				return;
			}
			touchDownPos = Input.mousePosition;
			holdCountTimer = 0f;
			touchMark.SetActive (true);	//タッチ時はマークを表示
			Vector3 Pos2D = Camera2D.ScreenToWorldPoint (touchDownPos);
			touchMark.transform.position = Pos2D;
		}
		if (Input.GetMouseButton (0)) {
			if (touchDownPos == new Vector3 (0, 0, 0)) {
				return;
			}
			//押し続けた時にホールド操作を行うフラグを立てる
			if (Vector3.Distance (touchDownPos, Input.mousePosition) <= 20f * displayRatio && holdCountTimer < holdTime) {
				holdCountTimer += Time.deltaTime / timeSpeed;
				if (holdCountTimer >= holdTime) {
					boolHold = true;
					holdMark.SetActive (true);
					arrowAlpha = 1f;
					touchMark.SetActive (false);
				}
			}
			swipeDistanceX = Input.mousePosition.x - touchDownPos.x;
			swipeDistanceY = Input.mousePosition.y - touchDownPos.y;

			if (boolHold) {
				// Closer than 1 unit, forward speed is the cube of the distance, so 0.5 gives
				// 0.125. distanceToPockle was measured at the end of the previous frame.
				if (distanceToPockle > 0 && distanceToPockle <= 1) {
					moveSpeed = Mathf.Pow (distanceToPockle, 3);
				} else {
					moveSpeed = 1f;
				}
				HoldMove ();
			} else {
				// Damps only forward swipes near the target. At distance 0.5 the swipe is scaled
				// by 0.25, and at 0.15 or closer it is zeroed.
				if (distanceToPockle != 0 && swipeDistanceY > 0 && distanceToPockle <= 1) {
					if (distanceToPockle <= 0.15) {
						swipeDistanceY = 0f;
					} else {
						swipeDistanceY = swipeDistanceY * Mathf.Pow (distanceToPockle, 2);
					}
				}
				SlideMove ();
			}
			if (targetPockle == null) {	//視線移動OFFにした時
				myTransform.Rotate (0, swipeDistanceX / 200f, 0);	//自信の回転操作
			} else if (distanceToPockle != 0) {
				// Orbit speed grows as the target gets nearer: distance 0.5 gives a multiplier of
				// 0.2.
				float powPockleDis = 0.1f / distanceToPockle;
				myTransform.RotateAround (targetPockle.transform.position, targetPockle.transform.up, -swipeDistanceX * Time.deltaTime / timeSpeed * powPockleDis);	//視線移動ON
			}

			// Keeps the object inside the room box, but only while a finger is down.
			Vector3 myPos = myTransform.position;
			myPos.y = Mathf.Clamp (myTransform.position.y, 0.2f, 8.8f);
			myPos.x = Mathf.Clamp (myTransform.position.x, -7.05f, 7.0f);
			myPos.z = Mathf.Clamp (myTransform.position.z, -9.8f, 10.0f);
			myTransform.position = myPos;
		}
		if (Input.GetMouseButtonUp (0)) {
			//指を離した瞬間の処理
			touchMark.SetActive (false);
			if (boolHold) {
				boolHold = false;
				holdMark.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				holdMark.SetActive (false);
			}
			// Stops leftover physics drift and restores the zero value that marks "no touch".
			myRigidbody.velocity = Vector3.zero;
			touchDownPos = new Vector3 (0, 0, 0);
		}
		// Zero when there is no target, which turns off every distance-based branch above.
		if (targetPockle) {
			//狙っているぽっくるとの距離を測る
			distanceToPockle = Vector3.Distance (myTransform.position, targetPockle.transform.position);
		} else {
			distanceToPockle = 0f;
		}
	}

	void LateUpdate () {
		if (targetPockle == null) {	//視線移動OFFにした時
			// Camera pitch follows height: local y 5 with cameraAngle 4 gives 20 degrees. The body
			// is eased back to yaw only.
			camTransform.rotation = Quaternion.Slerp (
				camTransform.rotation, Quaternion.Euler (
					myTransform.localPosition.y * cameraAngle, camTransform.eulerAngles.y, camTransform.eulerAngles.z),
				Time.deltaTime / timeSpeed * 2);	//カメラの垂直回転操作
			myTransform.rotation = Quaternion.Slerp (
				myTransform.rotation, Quaternion.Euler (
					0, myTransform.localEulerAngles.y, 0), Time.deltaTime / timeSpeed * 2);	//上下方向の回転
		} else {
			// Turns toward the head's camTarget child and eases the camera's local tilt back to
			// none.
			myTransform.rotation = Quaternion.Slerp (
				myTransform.rotation, Quaternion.LookRotation(targetPockle.transform.Find("metarig/hips/spine/neck/head/camTarget").gameObject.transform.position - myTransform.position),	//視線移動ON
				Time.deltaTime / timeSpeed *3);
			camTransform.localRotation = Quaternion.Slerp(camTransform.localRotation,Quaternion.Euler(0,0,0)
				, Time.deltaTime / timeSpeed * 2);	//カメラのローカル設定解除位
		}

		if (targetPockle == null) {
			aimingMark.SetActive (false);	//目線移動OFF
			aimingOffBtn.SetActive (false);
		} else {
			aimingOffBtn.SetActive (true);
			if (distanceToPockle <= 0.3f) {
				aimingMark.SetActive (false);
			} else {
				aimingMark.SetActive (true);	//目線移動ON
				// Alpha rises with distance: 1 gives 0.2 and 2.6 gives 1.
				float a = (distanceToPockle / 2f - 0.3f);
				aimingMark.GetComponent<Image> ().color = new Color (1f, 1f, 1f, a);	//目線の焦点の方向へ中心を表示
				Transform aimingTarget = targetPockle.transform.Find("metarig/hips/spine/neck/head/aimingTarget").gameObject.transform;
				// Converts the target from main-camera screen space into the 2D UI camera's world
				// space.
				Vector3 CenterVec = Camera.main.WorldToScreenPoint(aimingTarget.position);
				CenterVec = Camera2D.ScreenToWorldPoint (CenterVec);
				CenterVec.y += 1;	//目線の焦点のやや前を表示
				CenterVec.z = 0f;
				aimingMark.transform.position = CenterVec;
			}
		}
		// These bounds are slightly wider than the clamp, so they catch moves made outside the
		// drag, such as physics pushes or the instantPos glide.
		if (myTransform.position.z >= 10.2f || myTransform.position.z <= -10.2f || myTransform.position.x >= 7.2f || myTransform.position.x <= -7.2f) {
			myTransform.localPosition = new Vector3 (0f, 5f, 0f);
		}
	}

	//ホールドフラグが立った時の操作
	void HoldMove () {
		// While colliding, motion uses velocity so the physics engine can resolve the contact.
		// Otherwise it translates directly, where a 100-pixel swipe lifts 0.02 units per frame.
		if (boolHit) {
			myRigidbody.velocity = myTransform.up * Time.deltaTime / timeSpeed * swipeDistanceY/5f + myTransform.forward * Time.deltaTime / timeSpeed * 50* moveSpeed;
		} else {
			myRigidbody.velocity = Vector3.zero;
			myTransform.Translate (0, swipeDistanceY / 5000, 0);
			myTransform.Translate (0, 0, 1.5f * Time.deltaTime / timeSpeed * moveSpeed);
		}

		// The arrow fades by one alpha unit per scaled second; release restores it to opaque.
		arrowAlpha -= 1f * Time.deltaTime / timeSpeed;
		holdMark.GetComponent<Image> ().color = new Color (1f, 1f, 1f, arrowAlpha);
	}
	// スワイプ時の操作
	void SlideMove () {
		// Without a target the swipe drives forward or back. With one, MoveTowards approaches a
		// point 0.1 above the target, and a downward swipe gives a negative step that moves away.
		if (targetPockle == null) {	//目線移動OFFにした時
			if (boolHit) {
				myRigidbody.velocity = myTransform.forward * Time.deltaTime / timeSpeed * swipeDistanceY/2f;
			} else {
				myRigidbody.velocity = Vector3.zero;
				myTransform.Translate (0, 0, 1f * Time.deltaTime / timeSpeed *swipeDistanceY/100f);
			}
		} else {
			myTransform.position = Vector3.MoveTowards (myTransform.position, targetPockle.transform.position + Vector3.up * 0.1f, (swipeDistanceY / 10000f));
		}
	}
	//衝突時
	void OnCollisionEnter (Collision col) {
		boolHit = true;
		SoundManager.Instance.PlaySE (SoundManager.Instance.SE_hit_wall);
		// Rebases the touch origin's y to the current finger, so swipeDistanceY restarts at zero
		// and stops pushing into the floor.
		if (col.gameObject.tag == "Floor" || col.gameObject.tag == "ResetArea") {
			//地面にぶつかったら２D表記の場所移動
			Vector3 Pos2D = Camera2D.ScreenToWorldPoint (Input.mousePosition);
			touchMark.transform.position = Pos2D;
			touchDownPos.y = Input.mousePosition.y;
		}
	}
	//衝突が切り離された時
	void OnCollisionExit (Collision col) {
		// Any exit clears the flag.
		boolHit = false;
	}
}
