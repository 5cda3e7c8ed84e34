/*
 * Floats the object up and down by floatValue in an iTween ping-pong loop, and can also turn it to
 * face the main camera.
 */
using UnityEngine;

public class GodFloatSky : MonoBehaviour {
	public bool isLookAtCam;
	public float floatValue;

	void Update () {
		iTween.MoveBy(gameObject, iTween.Hash("y",floatValue, "easeType", "easeInOutQuad", "loopType", "pingPong", "time",2));
		if (isLookAtCam) {
			transform.LookAt(Camera.main.transform.position);
		}
	}
}
