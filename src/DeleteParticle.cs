/*
 * Destroys its GameObject once the attached ParticleSystem stops being alive, checked every
 * LateUpdate.
 */
using UnityEngine;

public class DeleteParticle : MonoBehaviour {
//作ったパーティクルをエフェクト終了事に消去

	void LateUpdate () {
		if (!GetComponent<ParticleSystem>().IsAlive()) {
			Destroy(this.gameObject);
		}
	}
}
