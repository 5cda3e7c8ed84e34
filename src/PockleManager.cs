/*
 * Spawns characters on a timer, keeps the on-screen ones in a newest-first array, and switches the
 * bottom UI between a countdown and a count of characters present. Update adds frame time to
 * countUp, caps it at maxPockle * nextApperTime, and calls LoadCharacter each time countUp passes
 * one more interval than the number already present. LoadCharacter picks a number, prefers one
 * never caught while no New marker is showing, places it, and pushes it onto active_ossans.
 * deleteCharacter records a catch in DataManager and PlayerPrefs, destroys the object, and takes
 * one interval off countUp, so spawning depends on both methods updating pockleValueNow and
 * countUp together.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ポックルマネージャー
/// </summary>
public class PockleManager : SingletonMonoBehaviour<PockleManager>{

	/// <summary>
	/// ポックルデータ
	/// </summary>
	public Entity_Pockle PockleFile;
	/// <summary>
	/// ポックルモデル
	/// </summary>
	public GameObject pockleModel;
	/// <summary>
	/// 生成予定のポックルNo.
	/// </summary>
	[ReadOnly]
	public int instantPockleNo;
	/// <summary>
	/// 出現するポックルの最大数
	/// </summary>
	[ReadOnly]
	public int maxPockle;	
	/// <summary>
	/// 次の出現までの時間
	/// </summary>
	[ReadOnly]
	public int nextApperTime;
	/// <summary>
	/// 現在出現したポックルの数
	/// </summary>
	[ReadOnly]
	public int pockleValueNow;
	/// <summary>
	/// ポックルの大きさ
	/// </summary>
	[ReadOnly]
	public float pockleScale;
	
	/// <summary>
	/// おっさん出現数マーク
	/// </summary>
	public GameObject apperMark;
	/// <summary>
	/// 時間マーク
	/// </summary>
	public GameObject timerMark;
	/// <summary>
	/// 10秒カットボタン
	/// </summary>
	public GameObject cut10sBtn;
	/// <summary>
	/// 下部UI付属マーク
	/// </summary>
	public GameObject sideBase;
	
	/// <summary>
	/// ポックルを収納するフォルダ
	/// </summary>
	public GameObject pockleFolder;

	/// <summary>
	/// 現在出現しているポックル
	/// </summary>
	[ReadOnly]
	public GameObject[] active_ossans;
	
	/// <summary>
	/// 時間バー
	/// </summary>
	public GameObject TimeBar;
	/// <summary>
	/// 出現インターバルのカウント
	/// </summary>
	[ReadOnly]
	public float countUp;

	/// <summary>
	/// New情報
	/// </summary>
	[ReadOnly]
	public bool isActiveNewPockle;
	/// <summary>
	/// New情報
	/// </summary>
	public GameObject NewPockleInfo;

	/// <summary>
	/// キングがVerの時の自宅
	/// </summary>
	public GameObject KingHouseModel;
	/// <summary>
	/// キングハウス出現フラグ
	/// </summary>
	[ReadOnly]
	public bool isKingHouseApper;
	
	/// <summary>
	/// 図鑑が揃った帰還エンディング用
	/// </summary>
	[ReadOnly]
	public bool isReturnEnding;

	// Use this for initialization
	void Start () {
		// The spawn cap read here bounds both countUp and how many slots of active_ossans are
		// used.
		maxPockle = PlayerPrefs.GetInt("KEY_MAX_POCKLE");
	}
	
	// Update is called once per frame
	void Update () {
		
		//時間カウント
		if(countUp >= maxPockle * nextApperTime){
			// Cap: with maxPockle 3 and nextApperTime 60 countUp never exceeds 180, so at most
			// three intervals can be saved up.
			countUp = maxPockle * nextApperTime;
		} else if(countUp < 0){
			// countUp can go negative after deleteCharacter or another caller subtracts from it;
			// it is pulled back to 0 on the next frame.
			countUp = 0;
		} else {
			countUp += Time.deltaTime;	
		}
		
		//おっさん生成判定
		if(countUp <= maxPockle * nextApperTime && countUp >= (pockleValueNow + 1) * nextApperTime){
			// Spawns happen at 60, 120 and 180 in the example above; once pockleValueNow equals
			// maxPockle, (n + 1) * interval exceeds the cap and no more spawns fire.
			LoadCharacter();
		}
		
		//配列整理
		for (int i = pockleValueNow; i >= 1; i--) {
			if(!active_ossans[i -1]){
				active_ossans[i -1] = active_ossans[i];
				active_ossans[i] = null;
			}
		}
		
		//UIロジック
		if(pockleValueNow == 0){
			// Checking activeSelf makes the mark, bar and colour switch only once per change to
			// zero characters, not every frame.
			if(apperMark.activeSelf){
				apperMark.SetActive(false);
				timerMark.SetActive(true);
				TimeBar.SetActive(true);
				sideBase.GetComponent<Image>().color = new Color(129.0f/255,239.0f/255,1f);
			}
			
			//時間カウント
			int downTimer = Mathf.FloorToInt(nextApperTime - countUp);
			timerMark.GetComponentInChildren<Text>().text = (downTimer +1) + "";
			float addTimer = ((float)(downTimer +1)/ Constant.SECOND_01_MINUTE);
			TimeBar.GetComponent<Image>().fillAmount = addTimer;
			
			//10秒CUTボタン表示
			if(15 >= countUp){
				cut10sBtn.SetActive(false);
			} else if(16 >= countUp){
				cut10sBtn.SetActive(true);
			}
			
		} else {
			// Runs once on the change to at least one character, restoring the count mark and
			// refreshing its text.
			if(timerMark.activeSelf){
				apperMark.SetActive(true);
				timerMark.SetActive(false);
				TimeBar.SetActive(false);
				sideBase.GetComponent<Image>().color = new Color(1,208.0f/255,107.0f/255);
				//図鑑UI更新
				RenewPockleInfo();
			}
		}
	}


	/// <summary>
	/// おっさん生成ロジック
	/// </summary>
	void LoadCharacter(){
		
		//最後のキャラが出現したら自宅に帰る
		if(isReturnEnding){
			// Final ending: the character 36 is placed at its fixed spot, its motion is disabled and
			// its CharacterController removed, it floats, and this manager stops updating.
			pockleValueNow ++;
			instantPockleNo = (int)Constant.POCKLE.ICA;
			GameObject _instant = Instantiate(pockleModel);
			_instant.transform.parent = pockleFolder.transform;
			_instant.name = "pockle" + instantPockleNo;
			GetComponent<ChangeTex>().SelectTexture(_instant, instantPockleNo);
			_instant.GetComponent<CharacterMotion>().myPockleNo = instantPockleNo;
			_instant.GetComponent<CharacterMotion>().myPockleHeart = PockleFile.sheets[0].list[instantPockleNo].Heart;
			_instant.transform.position = NewPocklePos(instantPockleNo);
			_instant.transform.eulerAngles = NewPockleAngle(instantPockleNo);
			_instant.GetComponent<CharacterMotion>().enabled = false;
			_instant.transform.localScale = new Vector3(1,1,1);
			Destroy(_instant.GetComponent<CharacterController>());
			_instant.AddComponent<GodFloatSky>();
			_instant.GetComponent<GodFloatSky>().floatValue = 0.1f;
			this.enabled = false;
			
			
			// Returning here keeps the final figure out of active_ossans and skips the count
			// refresh, since the manager is already disabled.
			return;
		} 
		
		//表示がおっさんの数を増やして、おっさんをロード
		//出現するポックルを抽選
		pockleValueNow ++;		
		// The count goes up before the object exists, so the Update compaction and the count text
		// already see the new total.
		instantPockleNo = DataManager.Instance.RandamPockleNo();
		
		//点滅判定
		if(!isActiveNewPockle){
			// While no New marker is active, the random pick is replaced by the lowest number from
			// 1 to 40 with zero catches; with counts for 1 to 3 above zero and 4 at zero, 4 is
			// spawned. The flag then stays set until deleteCharacter catches an uncaught one.
			for (int i = 1; i <= 40; i++) {
				if(DataManager.Instance.pockleData[i] == 0){
					instantPockleNo = i;
					isActiveNewPockle = true;
					NewPockleInfo.SetActive(true);
					break;
				}					
			}
		}
		
		
		GameObject instant = Instantiate(pockleModel);
		instant.transform.parent = pockleFolder.transform;
		instant.name = "pockle" + instantPockleNo;
		GetComponent<ChangeTex>().SelectTexture(instant, instantPockleNo);
		instant.transform.localScale = new Vector3(pockleScale,pockleScale,pockleScale);
		instant.GetComponent<CharacterMotion>().myPockleNo = instantPockleNo;
		//大きい時はハートも大きくする
		if(pockleScale == 20){
			// Heart value scales with size by exact match: scale 20 triples it, scale 5 doubles
			// it, any other scale keeps the table value.
			instant.GetComponent<CharacterMotion>().myPockleHeart = PockleFile.sheets[0].list[instantPockleNo].Heart * 3;
		} else if(pockleScale == 5){
			instant.GetComponent<CharacterMotion>().myPockleHeart = PockleFile.sheets[0].list[instantPockleNo].Heart * 2;
		} else {
			instant.GetComponent<CharacterMotion>().myPockleHeart = PockleFile.sheets[0].list[instantPockleNo].Heart;
		}	
		
		//通常の登場位置と、レベルによる登場位置の変更を処理
		if(DataManager.Instance.pockleData[instantPockleNo] == 0){
			// A never-caught character is placed in its fixed pose with motion off; caught ones
			// are dropped at a random height-4.5 spot instead.
			instant.transform.position = NewPocklePos(instantPockleNo);
			instant.transform.eulerAngles = NewPockleAngle(instantPockleNo);
			instant.GetComponent<CharacterMotion>().enabled = false;
			// If the uncaught character is the ICA number, every tracked character is destroyed
			// and this manager stops updating, so no later spawns or UI changes occur.
			if(instantPockleNo == (int)Constant.POCKLE.ICA){
				instant.transform.localScale = new Vector3(1,1,1);
				Destroy(instant.GetComponent<CharacterController>());
				instant.AddComponent<GodFloatSky>();
				instant.GetComponent<GodFloatSky>().floatValue = 0.1f;
				
				//それ以外を削除
				for (int i = 0; i < pockleValueNow; i++) {
					Destroy(active_ossans[i]);
				}
				
				this.enabled = false;
			}
		} else if(DataManager.Instance.level <= 3){
			// Levels up to 3 use a 6 by 6 drop area; higher levels use a wider 14 by 16 area.
			instant.transform.position = new Vector3(Random.Range(-3f,3f),4.5f,Random.Range(-3f,3f));
		} else {
			instant.transform.position = new Vector3(Random.Range(-7f,7f),4.5f,Random.Range(-8.5f,7.5f));
		}

		//出現位置が固定の物は、ここで上書き
		//リップルハウスとか
		if(instantPockleNo == 6){
			instant.GetComponent<CharacterMotion>().enabled = true;
			instant.GetComponent<CharacterMotion>().Sleep = true;
		} else if(instantPockleNo == 30){
			//古井戸がVerの時はデカイ
			if(pockleScale >= 20){
				// Number 30 is enlarged relative to pockleScale: doubled at scale 20 or more,
				// tripled otherwise, so at scale 5 it becomes 15.
				instant.transform.localScale = new Vector3(pockleScale*2,pockleScale*2,pockleScale*2);
			} else {
				instant.transform.localScale = new Vector3(pockleScale*3,pockleScale*3,pockleScale*3);
			}
			instant.transform.position = NewPocklePos(instantPockleNo);
		} else if(instantPockleNo == 35 && !isKingHouseApper){
			// The house model is created at most once while this manager exists, because the flag
			// is set here and nowhere cleared.
			isKingHouseApper = true;
			Instantiate(KingHouseModel);
			instant.transform.position = NewPocklePos(instantPockleNo);
			instant.transform.eulerAngles = NewPockleAngle(instantPockleNo);
			instant.GetComponent<CharacterMotion>().enabled = false;
		}
		
		//新規おっさんを配列に代入
		for (int i = maxPockle -1; i > 0; i--) {
			active_ossans[i] = active_ossans[i-1];
		}
		active_ossans[0] = instant;
		
		
		//図鑑UI更新
		RenewPockleInfo();
	}


	/// <summary>
	/// デバック用のオールおっさんロード
	/// </summary>
	public void LoadAllCharacter(){
		
		// Spawns numbers 1 to 36 at random positions without the timer checks and without adding
		// them to active_ossans, so the count rises but the array does not track them.
		for (int i = 1; i <= 36; i++) {
			pockleValueNow ++;
			instantPockleNo = i;
			
			
			GameObject instant = Instantiate(pockleModel);
			instant.transform.parent = pockleFolder.transform;
			instant.name = "pockle" + instantPockleNo;
			GetComponent<ChangeTex>().SelectTexture(instant, instantPockleNo);
			instant.transform.localScale = new Vector3(pockleScale,pockleScale,pockleScale);
			instant.GetComponent<CharacterMotion>().myPockleNo = instantPockleNo;
			instant.GetComponent<CharacterMotion>().myPockleHeart = PockleFile.sheets[0].list[instantPockleNo].Heart;
			instant.transform.position = new Vector3(Random.Range(-7f,7f),4.5f,Random.Range(-8.5f,7.5f));
			
			//UI更新
			RenewPockleInfo();		
			
		}	
	}
	
	
	//各出現位置の設定
	public Vector3 NewPocklePos(int no){
		// Numbers with no case keep this default, a point above the centre of the area.
		Vector3 _pos = new Vector3(0,6,0);
		switch(no){
			case 1: // クイックケチャップ
				_pos = new Vector3(6.14f,0.8f,7.05f);
			break;
			case 2: // アバレ・カー
				_pos = new Vector3(6.9f,3.1f,4.3f); 
			break;
			case 3: // ダンデハンス
				_pos = new Vector3(1.3f,2.4f,-5.88f);
			break;
			case 4: // ヘロダント
				_pos = new Vector3(-0.53f,1.7f,-1f);
			break;
			case 5: // ハギワラテツミン
				_pos = new Vector3(-6.8f,2f,-6.2f);
			break;
			case 6: // リップルハウス
				_pos = new Vector3(-4f,2.13f,-7.8f);
			break;
			case 7: // マコとマーコとマークュ
				_pos = new Vector3(6.66f,3f,-4.75f);
			break;
			case 8: // マシノ
				_pos = new Vector3(6.8f,1.3f,-4.4f);
			break;
			case 9: // メリメリーヌ
				_pos = new Vector3(-7.5f,3.72f,1f);
			break;
			case 10: // ゴザワル
				_pos = new Vector3(-1f,0,-7.5f);
			break;
			case 11: // モーメンタムourモーメンタム・ミー
				_pos = new Vector3(6.8f,5.73f,0);
			break;
			case 12: // ヤムチャ・ヤムチャ
				_pos = new Vector3(-6.1f,3.28f,3.74f);
			break;
			case 13: // ヨイヤナ
				_pos = new Vector3(6.2f,3.56f,9.1f);
			break;
			case 14: // ヨゾドラズ
				_pos = new Vector3(6.2f,4.3f,-2.4f);
			break;
			case 15: // わーるプー
				_pos = new Vector3(-2.55f,0,-7.3f);
			break;
			case 16: // アメジヲウミチカ・ヤミナッペ
				_pos = new Vector3(6.4f,1.3f,1.65f);
			break;
			case 17: // ホーンヤロー
				_pos = new Vector3(6.1f,0.68f,8.95f);
			break;
			case 18: // バーゲランス
				_pos = new Vector3(5.8f,0.5f,-4.02f);
			break;
			case 19: // オンドリックワーノーク
				_pos = new Vector3(6.9f,2.2f,-3.6f);
			break;
			case 20: // ガンフウ・ツヨイヨ
				_pos = new Vector3(-6.9f,6.69f,5.2f);
			break;
			case 21: // マフラーマン
				_pos = new Vector3(-6f,1.4f,2.8f);
			break;
			case 22: // ファイビーマルエム
				_pos = new Vector3(6.88f,4.2f,-4.75f);
			break;
			case 23: // ウヤルナ
				_pos = new Vector3(4.75f,0.68f,-9f);
			break;
			case 24: // オフィステラーダ
				_pos = new Vector3(-7.05f,2.08f,-1f);
			break;
			case 25: // ドンドコ・ドン
				_pos = new Vector3(-6.6f,0f,6.8f);
			break;
			case 26: // CDジダーナ
				_pos = new Vector3(-6.4f,3f,4.8f);
			break;
			case 27: // ミッキー
				_pos = new Vector3(6.6f,2.2f,-1.8f);
			break;
			case 28: // レイ・ホー
				_pos = new Vector3(-7.5f,3.72f,-4.3f);
			break;
			case 29: // くだすに
				_pos = new Vector3(6.8f,2.15f,-7.2f);
			break;
			case 30: // 古井戸
				_pos = new Vector3(0,1.63f,-7f);
			break;
			case 31: // ちいさあねさん
				_pos = new Vector3(6.4f,1.32f,-3.6f);
			break;
			case 32: // ユキガトミエル
				_pos = new Vector3(-6.4f,0,-9.8f);
			break;
			case 33: // カムカム・カムノン
				_pos = new Vector3(2.5f,3.32f,10f);
			break;
			case 34: // ガンペル
				_pos = new Vector3(6.9f,7.33f,0);
			break;
			case 35: // おさんさん
				_pos = new Vector3(7,5.86f,-1.95f);
			break;
			case 36: // アシヤドー
				_pos = new Vector3(0,4f,0);
			break;
			
			case 37: // チクティック
				_pos = new Vector3(1.3f,1.1f,-7.3f);
			break;
			case 38: // ヒンヤーΣ
				_pos = new Vector3(0.5f,1.45f,-0.9f);
			break;
			case 39: // CHINAKO
				_pos = new Vector3(5.9f,2.2f,-1f);
			break;
			case 40: // ジロージ
				_pos = new Vector3(-7.5f,3.72f,-1f);
			break;
		}
		
		return _pos;
	}
	
	/// <summary>
	/// 位置ごとの回転
	/// </summary>
	/// <returns>The new pockle angle.</returns>
	/// <param name="no">No.</param>
	public Vector3 NewPockleAngle(int no){
		// Only the Y rotation varies; numbers with no case face the default direction.
		Vector3 _angle = new Vector3(0,0,0);
		switch(no){
			case 1: // クイックケチャップ
				_angle = new Vector3(0,-90,0);
			break;
			case 2: // アバレ・カー
				_angle = new Vector3(0,-90,0);
			break;
			case 3: // ダンデハンス
				_angle = new Vector3(0,0,0);
			break;
			case 4: // ヘロダント
				_angle = new Vector3(0,0,0);
			break;
			case 5: // ハギワラテツミン
				_angle = new Vector3(0,90,0);
			break;
			case 6: // リップルハウス
				_angle = new Vector3(0,0,0);
			break;
			case 7: // マコとマーコとマークュ
				_angle = new Vector3(0,-90,0);
			break;
			case 8: // マシノ
				_angle = new Vector3(0,-90,0);
			break;
			case 9: // メリメリーヌ
				_angle = new Vector3(0,90,0);
			break;
			case 10: // ゴザワル
				_angle = new Vector3(0,90,0);
			break;
			case 11: // モーメンタムourモーメンタム・ミー
				_angle = new Vector3(0,-30,0);
			break;
			case 12: // ヤムチャ・ヤムチャ
				_angle = new Vector3(0,90,0);
			break;
			case 13: // ヨイヤナ
				_angle = new Vector3(0,-150,0);
			break;
			case 14: // ヨゾドラズ
				_angle = new Vector3(0,-90,0);
			break;
			case 15: // わーるプー
				_angle = new Vector3(0,0,0);
			break;
			case 16: // アメジヲウミチカ・ヤミナッペ
				_angle = new Vector3(0,180,0);
			break;
			case 17: // ホーンヤロー
				_angle = new Vector3(0,-150,0);
			break;
			case 18: // バーゲランス
				_angle = new Vector3(0,-90,0);
			break;
			case 19: // オンドリックワーノーク
				_angle = new Vector3(0,-90,0);
			break;
			case 20: // ガンフウ・ツヨイヨ
				_angle = new Vector3(0,90,0);
			break;
			case 21: // マフラーマン
				_angle = new Vector3(0,90,0);
			break;
			case 22: // ファイビーマルエム
				_angle = new Vector3(0,-90,0);
			break;
			case 23: // ウヤルナ
				_angle = new Vector3(0,0,0);
			break;
			case 24: // オフィステラーダ
				_angle = new Vector3(0,0,0);
			break;
			case 25: // ドンドコ・ドン
				_angle = new Vector3(0,90,0);
			break;
			case 26: // CDジダーナ
				_angle = new Vector3(0,90,0);
			break;
			case 27: // ミッキー
				_angle = new Vector3(0,-90,0);
			break;
			case 28: // レイ・ホー
				_angle = new Vector3(0,90,0);
			break;
			case 29: // くだすに
				_angle = new Vector3(0,-90,0);
			break;
			case 30: // 古井戸
				_angle = new Vector3(0,0,0);
			break;
			case 31: // ちいさあねさん
				_angle = new Vector3(0,0,0);
			break;
			case 32: // ユキガトミエル
				_angle = new Vector3(0,0,0);
			break;
			case 33: // カムカム・カムノン
				_angle = new Vector3(0,180,0);
			break;
			case 34: // ガンペル
				_angle = new Vector3(0,-90,0);
			break;
			case 35: // おさんさん
				_angle = new Vector3(0,-90,0);
			break;
			case 36: // アシヤドー
				_angle = new Vector3(0,90,0);
			break;
			
			case 37: // チクティック
				_angle = new Vector3(0,90,0);
			break;
			case 38: // ヒンヤーΣ
				_angle = new Vector3(0,0,0);
			break;
			case 39: // CHINAKO
				_angle = new Vector3(0,-90,0);
			break;
			case 40: // ジロージ
				_angle = new Vector3(0,90,0);
			break;
		}
		
		return _angle;
	}
	
	/// <summary>
	/// おっさん削除ロジック
	/// </summary>
	public void deleteCharacter(GameObject target){
		
		
		//図鑑更新
		int targetNo = target.GetComponent<CharacterMotion>().myPockleNo;
		
		// Catching a never-caught character clears the New marker, letting the next LoadCharacter
		// pick another uncaught number.
		if(DataManager.Instance.pockleData[targetNo] == 0){
			//点滅判定
			isActiveNewPockle = false;
			NewPockleInfo.SetActive(false);
		}
		
		DataManager.Instance.pockleData[targetNo] ++;
		// The saved key is "KEY_POCKLE_" followed by the number, holding the total catches of that
		// character.
		PlayerPrefs.SetInt("KEY_POCKLE_" + targetNo,DataManager.Instance.pockleData[targetNo]);
		
		//対象を破棄
		Destroy(target);
		
		//数を調節して次の出現時間へ
		pockleValueNow -= 1;
		
		//図鑑UI更新
		RenewPockleInfo();	
		
		//時間帯を更新
		TimeManager.Instance.UpdateTime();
		
		if(pockleValueNow == 0){
			// With nothing left, the countdown restarts from a full interval; the banner call is
			// delayed 2 seconds.
			countUp = 0;
			Invoke("WaitTimeBanner", 2);
		} else {
			// One interval is taken off: with interval 60 and countUp capped at 180, removing one
			// of three leaves 120, so the next spawn waits another 60 seconds.
			countUp -= nextApperTime;
		}
	}

	/// <summary>
	/// バナー表示
	/// </summary>
	public void WaitTimeBanner(){
		AdManager.Instance.ShowBanner();
	}
	
	/// <summary>
	/// 10秒カットボタンの挙動
	/// </summary>
	public void Cut10Sec(){
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_coin);
		cut10sBtn.SetActive(false);
		// Adding 10 moves countUp past 16, so Update does not show the button again until countUp
		// is back at 16 or less.
		countUp += 10;
		
		//インタースティシャル表示
		AdManager.Instance.ShowInters();
	}
	
	public void RenewPockleInfo(){
		if(apperMark.activeSelf){
			// The text is only written while the count mark is visible, so it must be refreshed
			// again when the mark is switched on.
			apperMark.GetComponentInChildren<Text>().text = pockleValueNow + "/" + maxPockle;
		}		
	}	
}
