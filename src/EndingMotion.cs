using UnityEngine;

/// <summary>
/// ポックルモーション制御用スクリプト
/// </summary>
/// 

[RequireComponent(typeof(Animator))]

public class EndingMotion : MonoBehaviour {

	protected Animator animator;

	private AnimatorStateInfo state;

    // Use this for initialization
    void Start () {
		
		animator = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {

		if(animator){
			_Spray();
		}

		// The state is read after _Spray runs, so each frame's decision uses the animator state
		// captured on the previous frame.
		state = animator.GetCurrentAnimatorStateInfo(0);
	}

	//「アクション①:ハート」
	void _Spray(){
		if(state.IsTag("spray")){
			animator.SetInteger ("Spray", 0);
		}else{
			// Random.Range with int bounds excludes the upper bound, so this picks 1 to 4; 0 is
			// reserved for "already spraying".
			int newParam = Random.Range(1, 5);
			animator.SetInteger ("Spray", newParam);
		}
    }
}
