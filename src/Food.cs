/*
 * A collectible food item that spins at random speeds on each axis. When a collider tagged
 * MainCamera enters its trigger, it plays a sound, hides itself, passes thisFoodPoint to
 * TouchManager.createHeart and is destroyed one second later.
 */
using UnityEngine;

public class Food : MonoBehaviour {
public GameObject COMMON;
public int thisFoodPoint;
	
	//ぐるぐるする達の調整具合調整用
	float rotX;
	float rotY;
	float rotZ;
	
	void Start () {
		//なんか、ぐるぐるしている食べ物どもの差分をつけるやつ
		rotX = Random.Range (0f, 60.0f);
		rotY = Random.Range (0f, 60.0f);
		rotZ = Random.Range (0f, 60.0f);
	}
	
	void Update () {
		//ぐるぐるぐる
		transform.Rotate(rotX * Time.deltaTime, rotY * Time.deltaTime, rotZ * Time.deltaTime);
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "MainCamera") {
			//触ったらとる
			GetFood ();
		}
	}
	
	//食べる｜消える作業
	public void GetFood() { 
		SoundManager.Instance.PlaySE (SoundManager.Instance.SE_get);
		// Turning off the collider right away keeps the item from being collected a second time
		// during that last second.
		GetComponent<Collider>().enabled = false;
		GetComponent<Renderer>().enabled = false;
		Destroy (this.gameObject, 1.0f);

		COMMON = GameObject.Find("Common");
		TouchManager.Instance.createHeart (thisFoodPoint);
	}
}
