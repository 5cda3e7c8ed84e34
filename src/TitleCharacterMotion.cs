/*
 * Drives a title-screen character at random through Locomotion and gives it its texture by number
 * at start. Every sixtieth frame, it either picks a new random speed and heading or clears the
 * heading. Touching the floor-named trigger puts the character back at its start position.
 */
using UnityEngine;

/// <summary>
/// ポックルモーション制御用スクリプト
/// </summary>
/// 

[RequireComponent(typeof(Animator))]

public class TitleCharacterMotion : MonoBehaviour {

    protected Animator animator;

    public float speed;
    public float direction;

    public Locomotion locomotion;

    public int totalTime;
    public int myPockleNo;

    // 初期化処理
    void Start () {
		animator = GetComponent<Animator>();
		locomotion = new Locomotion(animator);

        ChangeTex.Instance.SelectTexture(this.gameObject, myPockleNo);

        // This value is replaced by whole seconds of play time at the first sixtieth frame.
        totalTime = Random.Range(3, 9);
    }

	// フレーム更新時処理
	void Update () {

        if (Time.frameCount % 60 == 0){
            totalTime = (int)Time.time;
            // For example, at Time.time 20.3 the value is 20, so speed becomes an integer from 0
            // to 6 and direction from -180 to 179. At 21.0, direction is reset to 0 while speed
            // stays.
            if (totalTime % 10 == 0){
                speed = Random.Range(0, 7);
                direction = Random.Range(-180, 180);    //右に行くとき180~360 左に行くとき-180~0をいれる
            }else
                direction = 0;
        }

        locomotion.Do(speed, direction);
            
	}

    //キャラクターが床に沿わない時の処理
    private void OnTriggerEnter(Collider col)
    {
        //もしポックルの動きが床から外れたらポックルを初期位置へ戻す
        if (col.gameObject.name == "FLOOR")
        {
            gameObject.transform.localPosition = new Vector3(0, 1, 0f);
        }
    }
}
