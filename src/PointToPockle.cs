/*
 * Points an arrow at targetPockle and hides itself once the target is gone or already focused by
 * MoveCamera.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointToPockle : MonoBehaviour {

	public GameObject targetPockle;
	void Update () {
		if (targetPockle) {
			GetComponent<Renderer> ().enabled = true;
			transform.LookAt (targetPockle.transform);
		} else {
			targetPockle = null;
			gameObject.SetActive (false);
		}
		//焦点が当たっているのが同じならアローを消し焦点のぽっくるはいなくなる
		if (Camera.main.GetComponentInParent<MoveCamera> ().targetPockle == targetPockle) {
			targetPockle = null;
			gameObject.SetActive (false);
		}
	}
}
