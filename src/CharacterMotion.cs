/*
 * Runs one character's idle behaviour. On every sixtieth frame the clock is checked: on whole
 * seconds divisible by ten a random roll either sets speed and heading or raises an action flag,
 * and at other checks the heading falls back to zero. Each frame Locomotion moves the character,
 * then the flags become Animator parameters, and one-shot flags clear once the base layer reaches
 * their state. Tagged collisions raise further flags or reset the character, and level gates which
 * actions can occur.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[RequireComponent(typeof (Animator))]
public class CharacterMotion : MonoBehaviour {

	public bool Single_Jump;
	public bool Single_Dive;
	public bool Single_Spray;
	public bool Single_ClimbJump;
	
	public bool Climb;
	public bool Prone;
	public bool Sit;
	public bool Sleep;
	public bool BreakDance;
	public bool MatchTarget;
	
	/// <summary>
	/// Heading given to Locomotion.Do each frame. The int overload of Random.Range excludes its
	/// upper bound, so rolls give whole numbers from -180 to 179.
	/// </summary>
	public float direction;

	private Vector3 m_Target = new Vector3();

	public float speed = 3.0f;

	/// <summary>
	/// This snapshot is taken at the end of Update, so the action methods in the next Update test
	/// the previous frame's state.
	/// </summary>
	private AnimatorStateInfo state;
	public Locomotion locomotion;
	protected Animator animator;

	public int touchCount;
	public int totalTime;
	public bool isTouching;
	public bool isSweat;
	public int level;
	public int myPockleNo;
	public int myPockleHeart;
	public bool isEternalAction;

	public GameObject balloon;
	public GameObject balloonModel;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start () {
		animator = GetComponent<Animator> ();
		locomotion = new Locomotion (animator);
		direction = UnityEngine.Random.Range (-180,180);

		level = DataManager.Instance.level;
	}

	private void ResetAction(){
		Single_Jump = false;
		Single_Dive = false;
		Single_Spray = false;
		Single_ClimbJump = false;
		
		Climb = false;
		Prone = false;
		Sit = false;
		Sleep = false;
		BreakDance = false;
	}

	/// <summary>
	/// 毎フレーム座標計算
	/// </summary>
	void Update () {
		//一秒置きで実行する処理(実質60fps/1000ms,5fps/200ms)
		if(Time.frameCount % 60 == 0){
			// Example: a check at Time.time 10.3 gives 10 and rolls; the next check near 11.3
			// gives 11 and zeroes direction. A rolled heading therefore lasts about one second,
			// while speed persists.
			totalTime=(int)Time.time;

			if(totalTime%10==0){
				//任意の処理(Ver2.XXX)
				switch(UnityEngine.Random.Range(0,50)){
					default:
						speed = UnityEngine.Random.Range(0,7);
						direction = UnityEngine.Random.Range(-180,180);
						break;
					case 1:
					case 2:
					case 3:
						Single_Jump = true;
						break;
					case 4:
					case 5:
					case 6:
						Single_Dive = true;
						break;
					case 7:
						if(level>=14)
							Prone = true;
						break;
					case 8:
						if(level>=6)
							Sit = true;
						break;
					case 9:
					case 10:
						//寝る
						if(level>=9)
							Sleep = true;
						break;
					case 11:
					case 12:
						//踊る
						if(level>=20)
							BreakDance = true;
						break;
					case 13:
					case 14:
						//登る
						if(level>=24)
							Climb = true;
						break;
				}
			}else{
				direction = 0;
			}
		}
		//移動
		if(locomotion!=null){
			locomotion.Do(speed, direction);
		}
		//アニメーション
		if(animator){
			if(Single_Jump){
				//一回だけ位置を調整
				_Jump();
			}else if(Single_Dive){
				//一回だけ位置を調整
				_Dive();
			}else if(Single_Spray){
				//一回だけ位置を調整
				_Spray();
			}else if(BreakDance){
				_BreakDance();
			}			
			
			if(Single_ClimbJump){
				//ジャンプ台に飛び乗る処理（MatchTargetが有効）
				ProcessMatchTarget();
				_ClimbJump();
			}
			
			//登る
			if(Climb){
				//一定の高さになったら止める
				if(transform.localPosition.y >= 5){
					animator.SetBool("Climb",false);
					transform.localPosition = new Vector3(transform.localPosition.x,5.1f,transform.localPosition.z);
					// Sweat particles spawn again only if isSweat is false, and ResetAction does
					// not clear it.
					if(!isSweat){
						isSweat = true;
						GameObject sweat = Instantiate(TouchManager.Instance.Particle_sweat);
						sweat.transform.position = transform.position + Vector3.up*0.1f;
						sweat.transform.parent = transform;
						sweat.GetComponent<ParticleSystem>().Play();
					}
				}else{
					//登り
					_Climb();
				}
				isEternalAction = true;
			}
			//添え寝
			else if(Sit){
				animator.SetBool("Sit",true);
				isEternalAction = true;
			}
			//匍匐前進
			else if(Prone){
				_Prone();
			}else{
				//上記以外はリセットして通常モードに戻る
				animator.SetBool("Climb",false);
				animator.SetBool("ClimbIdle",false);
				animator.SetBool("Sit",false);
				animator.SetBool("Prone",false);
				animator.SetBool("ProneIdle",false);
			}
			//寝る
			if(Sleep){
				animator.SetBool("Sleep",true);
				//風船を生成
				if(balloon==null){
					// The balloon is created only while the reference is empty. Destroy takes
					// effect at the end of the frame, after which Unity's null test treats the
					// reference as empty, so a later Sleep makes a new balloon.
					balloon = Instantiate(balloonModel);
					balloon.transform.parent = transform.Find("metarig/hips/spine/neck/head/nose").gameObject.transform;
					balloon.transform.position = transform.Find("metarig/hips/spine/neck/head/nose").gameObject.transform.position;
					balloon.transform.eulerAngles = transform.eulerAngles;
					balloon.transform.localScale = new Vector3(1,1,1);
				}
			}else{
				animator.SetBool("Sleep",false);
				Object.Destroy(balloon);
			}
		}
		state = animator.GetCurrentAnimatorStateInfo (0);	//Base Layer
		if (state.IsName ("Locomotion.Dying")) {
			//場外に飛び出たら生き返る
			animator.SetBool("Die",false);
		}
	}

	/// <summary>
	/// ジャンプ
	/// </summary>
	private void _Jump(){
		// The same one-shot pattern is used for dive and dance: the parameter stays true until the
		// base layer is in the target state, then it and the flag clear, so the action plays once.
		if(state.IsName("Locomotion.Jump")){
			animator.SetBool("Jump",false);
			Single_Jump = false;
		}else{
			animator.SetBool("Jump",true);
		}
	}

	/// <summary>
	/// ダイブ
	/// </summary>
	private void _Dive(){
		if(state.IsName("Locomotion.Dive")){
			animator.SetBool("Dive",false);
			Single_Dive = false;
		}else{
			animator.SetBool("Dive",true);
		}
	}
	
	/// <summary>
	/// スプレー
	/// </summary>
	private void _Spray(){
		if(state.IsTag("spray")){
			animator.SetInteger("Spray",0);
			Single_Spray = false;
		}else{
			// Picks spray variant 1 to 4, rerolled each frame until a state tagged spray is
			// entered.
			int animSpray = UnityEngine.Random.Range(1,5);
			animator.SetInteger("Spray",animSpray);
		}
	}
	
	/// <summary>
	/// 踊り
	/// </summary>
	private void _BreakDance(){
		if(state.IsName("Locomotion.BreakDance")){
			animator.SetBool("BreakDance",false);
			BreakDance = false;
		}else{
			animator.SetBool("BreakDance",true);
		}
	}
	
	/// <summary>
	/// 目標指定のジャンプ
	/// </summary>
	private void ProcessMatchTarget() {
		if(animator.IsInTransition(0))return;
		if(animator.GetCurrentAnimatorStateInfo(0).IsName("Locomotion.ClimbJump")) {
			// Pulls the root position toward m_Target between 15% and 20% of the ClimbJump clip.
			// The rotation weight is 0, so the empty quaternion has no effect, and m_Target comes
			// from the previous frame's _ClimbJump.
			animator.MatchTarget(m_Target, new Quaternion(), AvatarTarget.Root, new MatchTargetWeightMask(Vector3.one,0), 0.15f, 0.2f);
		}
	}
	
	private void _ClimbJump(){
		bool next = false;
		RaycastHit hit;
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		// Casts 0.1 units forward from the pivot. Only an Obstacle hit sets a target, at the hit
		// point with y 0.09 below the collider's top. With nothing in range ClimbJump goes false,
		// and because Single_ClimbJump stays set until ResetAction, this cast repeats every frame.
		if (Physics.Raycast(transform.position,forward, out hit,0.1f)) {
			if(hit.collider.tag == "Obstacle"){
				m_Target = hit.point;
				//新しい座標に0.09調整する
				m_Target.y = hit.collider.bounds.max.y-0.09f;
				if(hit.distance < 0.1){
					next = true;
				}
			}
		}
		animator.SetBool("ClimbJump",next);
	}
	
	/// <summary>
	/// 匍匐前進
	/// </summary>
	private void _Prone(){
		//水平移動のみ
		animator.SetBool("ProneIdle",true);
		animator.SetBool("Prone",true);
		transform.position += transform.forward * animator.GetFloat("ProneSpeed") * Time.deltaTime;
	}
	
	private void _Climb(){
		//垂直移動のみ
		animator.SetBool("ClimbIdle",true);
		animator.SetBool("Climb",true );
		transform.position += transform.up * animator.GetFloat("ClimbSpeed") *2.0f * Time.deltaTime;//2.0f速度調整
	}
	
	private void DieAction(){
		animator.SetBool("Die",true );
	}

	private void OnControllerColliderHit( ControllerColliderHit hit ) {
		if (hit.gameObject.tag == "Wall") {
			animator.SetBool ("Prone", false);
			animator.SetBool ("ProneIdle", false);
			Prone = false;

			if (!isEternalAction) {
				// Random.Range(1, max) excludes max. Below level 6 only 1 to 5 come up, so a wall
				// hit merely sets isEternalAction and later wall hits skip the roll. Example:
				// level 17 gives max 13 and rolls 1 to 12, so five values lock, five sit and two
				// climb.
				int max = 6;

				if(level >= 26){
					max = 16;
				}else if(level >= 17){
					max = 13;
				} else if (level >= 6) {
					max = 11;
				} else {
					max = 6;
				}

				switch (UnityEngine.Random.Range (1, max)) {
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
					isEternalAction = true;
					break;
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
					Sit = true;
					break;
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
					Climb = true;
					break;
				}
			}
		} else if (hit.gameObject.tag == "Obstacle") {
			//ジャンプ台
			Single_ClimbJump = true;
		} else if (hit.gameObject.tag == "ResetArea") {
			//場外に出た時の処理
			ResetAction();
			gameObject.transform.position = new Vector3(0,1,0);
		}
	}

}
