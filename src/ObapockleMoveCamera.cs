/*
 * Drives the character named "obapockle" through Locomotion from a drag and keeps this camera
 * trailing it. The vertical drag sets speed and the horizontal drag sets direction, both reset to
 * zero on release.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObapockleMoveCamera : MonoBehaviour {

	public Animator animator;
	public float speed;
	public float direction;
	public Locomotion locomotion;

	public GameObject targetPockle;
	private Vector3 touchDownPos;		//タッチした際の座標
	private float swipeDistanceX;		//X軸のスワイプ距離
	private float swipeDistanceY;		//Y軸のスワイプ距離
	void Start () {
		if (GameObject.Find ("obapockle")) {
			targetPockle = GameObject.Find ("obapockle");
		}
		animator = targetPockle.GetComponent<Animator> ();
		locomotion = new Locomotion (animator);
	}

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			touchDownPos = Input.mousePosition;
		}
		if (Input.GetMouseButton (0)) {
			swipeDistanceX = Input.mousePosition.x - touchDownPos.x;
			swipeDistanceY = Input.mousePosition.y - touchDownPos.y;
			// Pixels to locomotion units: a 100-pixel drag gives 2.
			speed = swipeDistanceY / 50f;
			direction = swipeDistanceX / 50f;
		}
		if (Input.GetMouseButtonUp (0)) {
			speed = 0f;
			direction = 0f;
		}
		if (locomotion != null) {
			locomotion.Do (speed, direction);
		}
	}
	void LateUpdate () {
		if (targetPockle != null) {
			// Sits at 90 percent of the target's distance from the origin: a target at (10,0,0)
			// puts the camera at (9,0.2,0).
			transform.position = targetPockle.transform.position / 10f * 9f + Vector3.up * 0.2f;
			transform.LookAt (targetPockle.transform.position + Vector3.up * 0.2f);
		}
	}
}
