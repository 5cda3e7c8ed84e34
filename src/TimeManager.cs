/*
 * Tracks real elapsed time across sessions as UTC tick counts stored as strings in PlayerPrefs. On
 * launch it either writes the first timestamps or restores them, reapplies an active timed item
 * effect, and spawns food according to the seconds since lastTimeLong. Resuming from pause spawns
 * food the same way. Update counts the timed effect down, shows the remaining mm:ss, and at zero
 * clears the effect and plays a dialogue range. Each Update* method overwrites one stored
 * timestamp and saves PlayerPrefs at once.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TimeManager : SingletonMonoBehaviour<TimeManager> {

	// セーブしてゲームを停止させたあとも、時計の針は進む

	[ReadOnly]
	public int waitCount;

	[ReadOnly]
	public long lastTimeLong;

	[ReadOnly]
	public string lastTimeString;

	[ReadOnly]
	public int magicalTimeNo;

	[ReadOnly]
	public long lastMagicalTimeLong;

	[ReadOnly]
	public string lastMagicalTimeString;

	[ReadOnly]
	public int magicalTimeCount;

	public GameObject magicalTimeText;

	[ReadOnly]
	public long lastLevelUpTimeLong;

	[ReadOnly]
	public string lastLevelUpTimeString;


	public GameObject foodBox;

	[ReadOnly]
	public GameObject[] foodModel;

	[ReadOnly]
	private bool isCreatedFood;

	void Awake(){
		// An empty lastTimeData marks a first launch: timestamps are written and no food is
		// created.
		if (PlayerPrefs.GetString ("lastTimeData") == string.Empty) {

			UpdateTime ();
			UpdateLevelUpTime (0);

			Debug.Log("/------初回------/");

		}else{

			lastTimeString = PlayerPrefs.GetString ("lastTimeData");
			lastTimeLong = Convert.ToInt64 (lastTimeString);

			lastLevelUpTimeString = PlayerPrefs.GetString ("lastLevelUpTimeData");
			lastLevelUpTimeLong = Convert.ToInt64 (lastTimeString);

			magicalTimeNo = PlayerPrefs.GetInt ("KEY_MAGICAL_TIME");

			// magicalTimeNo 0 means no timed effect; any other value restores its start time and
			// reapplies its speed or scale on ItemManager.
			if (magicalTimeNo != 0) {

				lastMagicalTimeString = PlayerPrefs.GetString ("lastMagicalTimeData");
				lastMagicalTimeLong = Convert.ToInt64 (lastMagicalTimeString);

				switch(magicalTimeNo){
				case (int)Constant.MagicalTime.extreme_night:
					ItemManager.Instance.MagicTimeSpeed(0.5f);
					break;
				case (int)Constant.MagicalTime.extreme_daytime:
					ItemManager.Instance.MagicTimeSpeed(3);
					break;
				case (int)Constant.MagicalTime.extreme_small:
					ItemManager.Instance.MagicScale(0.4f);
					break;
				case (int)Constant.MagicalTime.small:
					ItemManager.Instance.MagicScale(5);
					break;
				case (int)Constant.MagicalTime.big:
					ItemManager.Instance.MagicScale(20);
					break;
				}
			}

			GetWaitingTime ();
			CreateWaitingFood ();
		}
	}

	void Update (){

		// 時限処理
		if (magicalTimeNo != 0) {

			if (!magicalTimeText.activeSelf) {
				magicalTimeText.SetActive (true);
			}

			// If the limit is 600 s and a minute is 60 s, an effect started 130 s ago leaves 470,
			// shown as 07:50.
			long magicalTimeElapsed = (DateTime.UtcNow.Ticks - lastMagicalTimeLong) / TimeSpan.TicksPerSecond;
			magicalTimeCount = Constant.SECOND_10_MINUTE - (int)magicalTimeElapsed;

			string m = string.Format("{0:D2}", magicalTimeCount / Constant.SECOND_01_MINUTE);
			string s = string.Format("{0:D2}", magicalTimeCount % Constant.SECOND_01_MINUTE);

			magicalTimeText.GetComponent<Text>().text = m + ":" + s;

			// UpdateMagicalTime(0) sets magicalTimeNo to 0, so this countdown stops from the next
			// frame, and scale and time speed go back to 1.
			if (magicalTimeCount <= 0) {
				UpdateMagicalTime(0);

				// 元に戻す
				magicalTimeText.SetActive (false);
				TextManager.Instance.DisplayText(240,241);
				ItemManager.Instance.MagicScale(1.0f);
				ItemManager.Instance.MagicTimeSpeed(1.0f);
			}
		}
	}

	void OnDestroy (){
		DataManager.Instance.SaveCountUp ();
	}

	// ゲームの時間が止まる条件

	// iPhoneホームボタンを押したあとにOnApplicationPauseが走る。ホームに戻る、画面ロック

	void OnApplicationPause (bool pause) {
		if (pause) {
			// ポーズ前の処理
			DataManager.Instance.SaveCountUp ();
			// Clearing the flag lets the resume branch spawn food for the time spent paused.
			isCreatedFood = false;
		} else {
			// ポーズ後の処理
			GetComponent<WeatherManager>().GetTime ();
			GetComponent<WeatherManager>().ChangeWeather ();
			// Food is created once per pause and resume cycle; CreateWaitingFood sets the flag.
			if(!isCreatedFood){
				GetWaitingTime ();
				CreateWaitingFood ();
			}
		}
	}

	public void GetWaitingTime (){
		// Ticks are 100 ns, so dividing by TicksPerSecond truncates to whole seconds; lastTimeLong
		// itself is not changed here.
		long elapsedSeconds = (DateTime.UtcNow.Ticks - lastTimeLong) / TimeSpan.TicksPerSecond;
		waitCount = (int)elapsedSeconds;

		DataManager.Instance.GetCountUp ();
	}

	public void CreateWaitingFood(){
		int foodValue = FoodValue (waitCount);
		CreateFood (foodValue);
		isCreatedFood = true;
	}

	// ご飯を作る
	public void CreateFood(int value){

		const int BORDER = 6;
		// ルームレベルに応じてランダムにご飯出現
		int roomLevel = PlayerPrefs.GetInt ("KEY_LEVEL");
		// foodBorder is the number of eligible food models: with integer division, levels 0 to 3
		// give 0 and no food, 4 to 9 give 1, 10 to 15 give 2, capped at 6.
		int foodBorder = Mathf.FloorToInt ((roomLevel + 2) / BORDER);
		if (foodBorder > BORDER) {
			foodBorder = BORDER;
		};
		if (foodBorder == 0) { return; };

		for(int i = 0; i < value; i++) {
			GameObject food;
			// Integer Random.Range excludes the upper bound, so indices 0 to foodBorder - 1 are
			// picked, and foodModel needs at least that many entries.
			food = GameObject.Instantiate( foodModel[UnityEngine.Random.Range(0, foodBorder)] );
			food.transform.parent = foodBox.transform;
			food.transform.position = new Vector3(UnityEngine.Random.Range(-3.5f, 3.5f), 0.15f, UnityEngine.Random.Range(-3.5f, 3.5f));
		}
	}

	int FoodValue (int _waitCount) {
		int value;
		// The count grows more slowly the longer the wait, and a flat 50 applies past the last
		// bound; for a 10800 s wait with a 3600 s hour, 10800 / 3600 + 10 = 13.
		if (_waitCount <= Constant.SECOND_5_MINUTE) {
			value = _waitCount / Constant.SECOND_01_MINUTE;
		}else if(_waitCount <= Constant.SECOND_1_HOUR){
			value = _waitCount / Constant.SECOND_10_MINUTE + 5;
		}else if(_waitCount <= Constant.SECOND_1_DAY){
			value = _waitCount / Constant.SECOND_1_HOUR + 10;
		}else if(_waitCount <= Constant.SECOND_10_DAY){
			value = _waitCount / Constant.SECOND_12_HOUR + 32;
		}else {
			value = 50;
		}
		return value;
	}

	public void UpdateTime (){
		lastTimeLong = DateTime.UtcNow.Ticks;
		PlayerPrefs.SetString ("lastTimeData", lastTimeLong.ToString ());
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Passing 0 ends the timed effect; the start timestamp is still rewritten.
	/// </summary>
	public void UpdateMagicalTime (int n){
		lastMagicalTimeLong = DateTime.UtcNow.Ticks;
		magicalTimeNo = n;
		PlayerPrefs.SetString ("lastMagicalTimeData", lastMagicalTimeLong.ToString ());
		PlayerPrefs.SetInt ("KEY_MAGICAL_TIME", n);
		PlayerPrefs.Save ();
	}

	public void UpdateMovieTime (){
		PlayerPrefs.SetString ("lastMovieTimeData", DateTime.UtcNow.Ticks.ToString ());
		PlayerPrefs.Save ();
	}

	public void UpdateLevelUpTime (int level){
		if(level > 1){
			long cost = (DateTime.UtcNow.Ticks - lastLevelUpTimeLong) / TimeSpan.TicksPerSecond;
			int costInt = (int)cost;
		}

		// Stamps the current UTC ticks as the last level-up time and saves.
		lastLevelUpTimeLong = DateTime.UtcNow.Ticks;
		PlayerPrefs.SetString ("lastLevelUpTimeData", lastLevelUpTimeLong.ToString ());
		PlayerPrefs.Save ();
	}
}
