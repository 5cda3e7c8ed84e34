/*
 * Drives a tutorial character through Locomotion with speed and direction that other code sets. It
 * finds the object named "Common" at start.
 */
using UnityEngine;

/// <summary>
/// ポックルモーション制御用スクリプト
/// </summary>
/// 

[RequireComponent(typeof(Animator))]

public class TutorialCharacterMotion : MonoBehaviour {

    protected Animator animator;

    public float speed;
    public float direction;

    public Locomotion locomotion;

    public int touchCount;

    public int myPockleNo;

    public int myPockleHeart;
    public int myPocklePower;

    public GameObject COMMON;

    // 初期化処理
    void Start () {
		animator = GetComponent<Animator>();
		locomotion = new Locomotion(animator);

        COMMON = GameObject.Find("Common");
        
    }

	// フレーム更新時処理
	void Update () {
        locomotion.Do(speed, direction);
        // Direction is cleared after every call, so a turn lasts one frame, while speed persists
        // until it is changed.
        direction = 0;

    }

    //確認用に操作できるようにしてある、とりあえずの処理(深夜のテンションで書いたコードたち＾＾)
    void Move()
    {
        // Speed stays at 3 afterward, because Update never resets it.
        speed = 3f;
        Debug.Log("動くよ");
    }



}
