/*
 * An on-screen debug panel drawn with Unity's immediate-mode GUI while this component is enabled:
 * ShowDebug turns it on and the close button turns it off. The left scroll view picks one of seven
 * categories by setting its flag and clearing the other six, and an if/else chain then draws only
 * the matching right-hand scroll view. Its buttons act on sibling components on the same
 * GameObject (WeatherManager, TimeManager, ItemManager) and on the PockleManager, DataManager,
 * TouchManager and AdManager singletons, writing some values through to PlayerPrefs. Every
 * right-hand panel shares scrollPosition, so its scroll offset carries over from one category to
 * the next.
 */
using UnityEngine;

public class DebugBtn : MonoBehaviour
{
	//デフォ
	bool boolUp = false;
	/// <summary>
	/// Label text for the spawn-selection button; it is only assigned when that button is pressed,
	/// so the label keeps its initial value until the first press.
	/// </summary>
	public string pockleName;
	public GameObject MainCamera;
	
	//ボタン起動作
	public bool envelopmentbool = false;
	public bool pocklebool = false;
	public bool magicbool = false;
	public bool databool = false;
	public bool textbool = false;
	public bool langbool = false;
	
	//ぽっくるの部位を非表示にする
	public GameObject UI;
	public GameObject POCKLE;
	public GameObject ROOM;
	public GameObject LIGHT;
	
	
	/// <summary>
	/// Shared by all six right-hand scroll views, while scrollPos2 belongs only to the category
	/// list.
	/// </summary>
	public Vector2 scrollPosition = Vector2.zero;//大メニュー
	public Vector2 scrollPos2 = Vector2.zero;//小メニュー
	/// <summary>
	/// Starts true so the system panel is the one shown the first time the menu opens.
	/// </summary>
	public bool systembool = true;

	/// <summary>
	/// Pockle number targeted by the reset button, cycled from 1 to 36; because it starts at 36,
	/// the first press wraps it to 1.
	/// </summary>
	public int instantNo = 36;

	//ボタン起動
	public void ShowDebug ()
	{
		// Unity only calls OnGUI on enabled behaviours, so enabling this component is what makes
		// the panel appear; the banner ad is hidden at the same time.
		GetComponent<DebugBtn>().enabled = true;
		AdManager.Instance.HideBannerAdfuri ();
	}

	//ボタン表示
	void OnGUI ()
	{
		// Disabling the component stops OnGUI, which removes the whole panel until ShowDebug runs
		// again.
		if (GUI.Button (new Rect (Screen.width - 200, 460, 170, 40), "閉じる")) 
		{	
			GetComponent<DebugBtn>().enabled = false;
		}
		// Background box whose title is the current local date and time, redrawn on every GUI
		// event so it ticks live.
		GUI.Box (new Rect (Screen.width - 320, 5, 300, 510), System.DateTime.Now.ToString("yyyy/MM/dd\nHH:mm:ss") );
				
		//大メニュー
		scrollPos2 = GUI.BeginScrollView (new Rect (Screen.width - 310, 60, 120, 385),scrollPos2, new Rect (0,0,100,2000));
			if (GUI.Button (new Rect (0, 0, 100, 40), "システム")) {
				systembool = true;
				envelopmentbool = false; 
				pocklebool = false;
				magicbool = false;
				databool = false;	
				textbool = false;
				langbool = false;
			}
 			
			if (GUI.Button (new Rect (0, 50, 100, 40), "環境")) {
				systembool = false;
				envelopmentbool = true; 
				pocklebool = false;
				magicbool = false;
				databool = false;
				textbool = false;
				langbool = false;
			
			}
 			
			if (GUI.Button (new Rect (0, 100, 100, 40), "ぽっくる")) {
				systembool = false;
				envelopmentbool = false; 
				pocklebool = true;
				magicbool = false;
				databool = false;
				textbool = false;
				langbool = false;

			} 
			
			if (GUI.Button (new Rect (0, 150, 100, 40), "魔法")) {
				systembool = false;
				envelopmentbool = false; 
				pocklebool = false;
				magicbool = true;
				databool = false;
				textbool = false;
				langbool = false;

			}
			
			if (GUI.Button (new Rect (0, 200, 100, 40), "データ管理")) {
				systembool = false;
				envelopmentbool = false; 
				pocklebool = false;
				magicbool = false;
				databool = true;
				textbool = false;
				langbool = false;

			}
			
			if (GUI.Button (new Rect (0, 250, 100, 40), "会話ウィンドウ")) {
				systembool = false;
				envelopmentbool = false; 
				pocklebool = false;
				magicbool = false;
				databool = false;
				textbool = true;
				langbool = false;
				

			}
			
					
			if (GUI.Button (new Rect (0, 300, 100, 40), "消す")) {
				systembool = false;
				envelopmentbool = false; 
				pocklebool = false;
				magicbool = false;
				databool = false;
				textbool = false;
				langbool = true;
				

			}
			
			
		
		GUI.EndScrollView();

		//小さい方
		//スイッチ 
		if (systembool) {
		scrollPosition = GUI.BeginScrollView(new Rect (Screen.width-180, 60,150,385),scrollPosition, new Rect (0,0,100,2000));
		
		// Sets countUp to maxPockle multiplied by nextApperTime, the value this button treats as a
		// full count.
		if (GUI.Button (new Rect (0, 0, 120, 40), "カウントを満タンに")) {
					PockleManager.Instance.countUp = (PockleManager.Instance.maxPockle * PockleManager.Instance.nextApperTime);
		}
	
		// The label shows the current hour and minute from WeatherManager. From 6:00 to 18:59 a
		// press adds 10 minutes and rolls minute 60 into the next hour; at any other hour a press
		// adds a whole hour and keeps the minutes. For example 18:50 goes to 19:00, then 20:00,
		// 23:00 goes to 0:00, and 5:00 goes to 6:00, after which 10-minute steps resume.
		if (GUI.Button (new Rect (0, 50, 120, 40), "時間を進める\n"+GetComponent<WeatherManager>().TimeHour+":"+GetComponent<WeatherManager>().TimeMinute)) {
						if (GetComponent<WeatherManager>().TimeHour >= 6 && GetComponent<WeatherManager>().TimeHour < 19 ) {
								GetComponent<WeatherManager>().TimeMinute+=10;
								if (GetComponent<WeatherManager>().TimeMinute >= 60) {
										GetComponent<WeatherManager>().TimeMinute = 0;
										GetComponent<WeatherManager>().TimeHour += 1;
					
										if (GetComponent<WeatherManager>().TimeHour >= 24) {
												GetComponent<WeatherManager>().TimeHour = 0;
										}
								}
						} else {
								GetComponent<WeatherManager>().TimeHour++;
								if (GetComponent<WeatherManager>().TimeHour >= 24) {
										GetComponent<WeatherManager>().TimeHour = 0;
								}
					
						}
						// ChangeWeather runs after every step, whichever branch set the time.
						GetComponent<WeatherManager>().ChangeWeather ();
		}

		// The angle is stored on the MoveCamera of MainCamera's parent; each press adds one
		// degree, and the modulo wraps 29 back to 0.
		if (GUI.Button (new Rect (0, 100, 120, 40), "カメラ角度\n" + MainCamera.transform.parent.gameObject.GetComponent<MoveCamera>().cameraAngle + "度")) {
					MainCamera.transform.parent.gameObject.GetComponent<MoveCamera>().cameraAngle = (MainCamera.transform.parent.gameObject.GetComponent<MoveCamera>().cameraAngle+1)%30;
		}
	    
		if (GUI.Button (new Rect (0, 150, 120, 40), "コンパス使用")) {
								GetComponent<ItemManager>().UseCompass(3);
			
		}

		//調整したいだけ
		if (GUI.Button (new Rect (0, 200, 120, 40), "待機:waitCountは\n" + GetComponent<TimeManager>().waitCount + " (" + (GetComponent<TimeManager>().waitCount/Constant.SECOND_1_HOUR) + ":" + (GetComponent<TimeManager>().waitCount / Constant.SECOND_01_MINUTE)%60 + ":" + (GetComponent<TimeManager>().waitCount)%Constant.SECOND_01_MINUTE + ")")) {
			GetComponent<TimeManager>().UpdateTime ();
		}
		
		// The point total is increased in memory, written to PlayerPrefs under KEY_POINT, and then
		// RenewPointInfo is called; the 100000 button below repeats the same sequence.
		if (GUI.Button (new Rect (0, 250, 120, 40), "1000pt追加")) {
			DataManager.Instance.nowPoint += 1000;
			PlayerPrefs.SetInt("KEY_POINT",DataManager.Instance.nowPoint);
			DataManager.Instance.RenewPointInfo ();
		}
		
		if (GUI.Button (new Rect (0, 300, 120, 40), "100000pt追加")) {
			DataManager.Instance.nowPoint += 100000;
			PlayerPrefs.SetInt("KEY_POINT",DataManager.Instance.nowPoint);
			DataManager.Instance.RenewPointInfo ();
		}
		GUI.EndScrollView();
	   }  else if (envelopmentbool) {

		//ライティング調節用
			scrollPosition = GUI.BeginScrollView(new Rect (Screen.width-180, 60,150,385),scrollPosition, new Rect (0,0,100,2000));
			// Each press draws new RGB components from Random.value (0 to 1), stores them in
			// WeatherManager and applies them to the Light on the object named SunLight; the label
			// shows the current values to two decimals.
			if (GUI.Button (new Rect (0, 0, 120,  40), "太陽光\n"+GetComponent<WeatherManager>().lightR.ToString("N2")+"/" + GetComponent<WeatherManager>().lightG.ToString("N2")+"/" + GetComponent<WeatherManager>().lightB.ToString("N2"))) {
				GetComponent<WeatherManager>().lightR = Random.value;
				GetComponent<WeatherManager>().lightG = Random.value;
				GetComponent<WeatherManager>().lightB = Random.value;
				GameObject.Find ("SunLight").GetComponent<Light> ().color = new Color(GetComponent<WeatherManager>().lightR, GetComponent<WeatherManager>().lightG, GetComponent<WeatherManager>().lightB);
			}
			
			// Same random draw for the ambient colour, which is applied through
			// RenderSettings.ambientLight.
			if (GUI.Button (new Rect (0, 50, 120, 40), "環境光\n"+GetComponent<WeatherManager>().wlightR.ToString("N2")+"/" + GetComponent<WeatherManager>().wlightG.ToString("N2")+"/" + GetComponent<WeatherManager>().wlightB.ToString("N2"))) {
				GetComponent<WeatherManager>().wlightR = Random.value;
				GetComponent<WeatherManager>().wlightG = Random.value;
				GetComponent<WeatherManager>().wlightB = Random.value;
				RenderSettings.ambientLight = new Color(GetComponent<WeatherManager>().wlightR, GetComponent<WeatherManager>().wlightG, GetComponent<WeatherManager>().wlightB);
			}

			// Intensity rises by 0.05 per press and resets to 0 once it passes 1.0, and the result
			// is then applied to SunLight.
			if (GUI.Button (new Rect (0, 100, 120, 40), "強さ\n"+GetComponent<WeatherManager>().lightPower.ToString("N2"))) {
				GetComponent<WeatherManager>().lightPower += 0.05f;
				if (GetComponent<WeatherManager>().lightPower > 1.0f) {
					GetComponent<WeatherManager>().lightPower = 0.0f;
				}
				GameObject.Find ("SunLight").GetComponent<Light> ().intensity = GetComponent<WeatherManager>().lightPower;
			}
		
			// Randomizes the sun colour, the ambient colour and the intensity together, so the
			// intensity here also lands in Random.value's 0 to 1 range.
			if (GUI.Button (new Rect (0, 150, 120, 40), "ランダム")) {
				GetComponent<WeatherManager>().lightR = Random.value;
				GetComponent<WeatherManager>().lightG = Random.value;
				GetComponent<WeatherManager>().lightB = Random.value;
				
				GetComponent<WeatherManager>().wlightR = Random.value;
				GetComponent<WeatherManager>().wlightG = Random.value;
				GetComponent<WeatherManager>().wlightB = Random.value;
				
				GetComponent<WeatherManager>().lightPower = Random.value;
				
				GameObject.Find ("SunLight").GetComponent<Light> ().color = new Color(GetComponent<WeatherManager>().lightR, GetComponent<WeatherManager>().lightG, GetComponent<WeatherManager>().lightB);
				GameObject.Find ("SunLight").GetComponent<Light> ().intensity = GetComponent<WeatherManager>().lightPower;
				RenderSettings.ambientLight = new Color(GetComponent<WeatherManager>().wlightR, GetComponent<WeatherManager>().wlightG, GetComponent<WeatherManager>().wlightB);
			}
			
			if (GUI.Button (new Rect (0, 200, 120, 40), "全ポックル出現")) {
				PockleManager.Instance.LoadAllCharacter();
			}
		
		
		
			GUI.EndScrollView();

		} else if (pocklebool) {
		//ぽっくる用
			scrollPosition = GUI.BeginScrollView(new Rect (Screen.width-180, 60,150,385),scrollPosition, new Rect (0,0,100,2000));
			// Each press raises maxPockle by one, and nothing here caps it.
			if (GUI.Button (new Rect (0, 0, 120, 40),"最大ぽっくる" + PockleManager.Instance.maxPockle + "人"))
			{
				PockleManager.Instance.maxPockle++;
			}
		
			// Cycles instantPockleNo through 1 to 36, wrapping back to 1 after 36, and sets
			// pockleName to the matching numbered label.
			if (GUI.Button (new Rect (0, 50, 120, 40), "出現ポックルは\n"+pockleName))
			{
			PockleManager.Instance.instantPockleNo++;
			
				if (PockleManager.Instance.instantPockleNo > 36) {
					 PockleManager.Instance.instantPockleNo = 1;
				}
			
				switch (PockleManager.Instance.instantPockleNo) {
					case 1:
						pockleName = "1:はらまき"; 
						break;
					case 2:
						pockleName = "2:リーマン"; 
						break;
					case 3:
						pockleName = "3:ジャージ";
						break;
					case 4:
						pockleName = "4:スイマー";
						break;
					case 5: pockleName = "5:全身タイツ";
						break;
					case 6: 
						pockleName = "6:パジャマ";
						break;
					case 7: 
						pockleName = "7:くま";
						break;
					case 8: 
						pockleName = "8:ねこ";
						break;
					case 9:
						pockleName = "9:うさぎ";
						break;
					case 10:
						pockleName = "10:パンダ";
						break;
					case 11: pockleName = "11:いぬ";
						break;
					case 12: pockleName = "12:りす";
						break;
					case 13: pockleName = "13:虫とり";
						break;
					case 14: pockleName = "14:プリマ";
						break;
					case 15: pockleName = "15:ポリス";
						break;
					case 16: pockleName = "16:ツッパリ";
						break;
					case 17: pockleName = "17:アフロ";
						break;
					case 18: pockleName = "18:こそ泥";
						break;
					case 19: pockleName = "19:ムキムキ";
						break;
					case 20: pockleName = "20:ダンディ";
						break;
					case 21: pockleName = "21:黒ひげ";
						break;
					case 22: pockleName = "22:オカマ";
						break;
					case 23: pockleName = "23:社長";
						break;
					case 24: pockleName = "24:忍者";
						break;
					case 25: pockleName = "25:赤レンジャー";
						break;
					case 26: pockleName = "26:青レンジャー";
						break;
					case 27: pockleName = "27:黄レンジャー";
						break;
					case 28: pockleName = "28:緑レンジャー";
						break;
					case 29: pockleName = "29:ピンクレンジャー";
						break;
				    case 30: pockleName = "30:ロボ";
						break;
					case 31: pockleName = "31:サンタ";
						break;
					case 32: pockleName = "32:幽霊";
						break;
					case 33: pockleName = "33:原始";
						break;
					case 34: pockleName = "34:王様";
						break;
					case 35: pockleName = "35:殿様"; 
						break;
					case 36: pockleName = "36:神"; 
						break;
				}
			
			}
			
			// Scale rises by 0.05 per press and wraps to 0.05 once it passes 1.5.
			if (GUI.Button (new Rect (0, 100, 120, 40), "ポックルサイズ\n"+PockleManager.Instance.pockleScale))
				{
				PockleManager.Instance.pockleScale += 0.05f;
					if (PockleManager.Instance.pockleScale > 1.5f) {
					PockleManager.Instance.pockleScale = 0.05f;
					}
				}
						
			if (GUI.Button (new Rect (0, 150, 120, 40),"ぽっくる"+instantNo))
				{			
					instantNo++;
					if (instantNo >= 37) 
						{
						instantNo = 1;
						}
				}
			

			// Clears the stored flag for pockle instantNo both in DataManager.pockleData and in
			// PlayerPrefs under KEY_POCKLE_ followed by the number, for example KEY_POCKLE_7;
			// pockleData must be able to hold index 36.
			if (GUI.Button (new Rect (0, 200, 120, 40),"ぽっくる"+instantNo+"を初期化"))
				{			
					DataManager.Instance.pockleData[instantNo] = 0;
					PlayerPrefs.SetInt("KEY_POCKLE_"+ instantNo, 0);
				}
			

			GUI.EndScrollView();
	
		
		} else if (magicbool) {
			scrollPosition = GUI.BeginScrollView(new Rect (Screen.width-180, 60,150,385),scrollPosition, new Rect (0,0,100,2000));
			// The food, speed and scale buttons in this panel pass fixed arguments to
			// TimeManager.CreateFood, ItemManager.MagicTimeSpeed and ItemManager.MagicScale.
			if (GUI.Button (new Rect (0, 0, 120, 40), "まみまみ50" )) {
				GetComponent<TimeManager>().CreateFood(50);
			}

			if (GUI.Button (new Rect (0, 50, 120, 40), "３倍速" )) {

								GetComponent<ItemManager>().MagicTimeSpeed (3); 
			}
			
			if (GUI.Button (new Rect (0, 100, 120, 40), "1/2倍速" )) {
				
				GetComponent<ItemManager>().MagicTimeSpeed (0.5f); 
			}
			
			if (GUI.Button (new Rect (0, 150, 120, 40), "1倍速" )) {
				
			GetComponent<ItemManager>().MagicTimeSpeed (1); 
			}

			if (GUI.Button (new Rect (0, 200, 120, 40), "ぽっくる５倍" )) {
			GetComponent<ItemManager>().MagicScale (5); 
			}
		
			if (GUI.Button (new Rect (0, 250, 120, 40), "ぽっくる２０倍" )) {
				GetComponent<ItemManager>().MagicScale (20); 
			}
			
			if (GUI.Button (new Rect (0, 300, 120, 40), "ぽっくる１/３" )) {
				GetComponent<ItemManager>().MagicScale (0.4f); 
			}
			
			if (GUI.Button (new Rect (0, 350, 120, 40), "ぽっくる１倍" )) {
				GetComponent<ItemManager>().MagicScale (1f); 
			}
			
			if (GUI.Button (new Rect (0, 400, 120, 40), "まみまみ100" )) {
				GetComponent<TimeManager>().CreateFood(100);
			}
		
			GUI.EndScrollView();
		
		} else if (databool) {
			scrollPosition = GUI.BeginScrollView(new Rect (Screen.width-180, 60,150,385),scrollPosition, new Rect (0,0,100,2000));
			
			//リセットボタン
			if (GUI.Button (new Rect (0, 0, 120, 40), "全データを削除" )) {
				// DeleteAll wipes every PlayerPrefs key first. The loop then writes 0 for pockles
				// 1 to 36 both in memory and in PlayerPrefs, so the in-memory data matches the
				// cleared store, and it saves after each key.
				PlayerPrefs.DeleteAll();
			
				for(int i = 1; i <= 36; i++)
				{
					DataManager.Instance.pockleData[i] = 0;
					int isFind = DataManager.Instance.pockleData[i];
					PlayerPrefs.SetInt("KEY_POCKLE_"+i, isFind);
					PlayerPrefs.Save();
				}
			
			}
				
			// Marks all 36 pockles as 1 in memory and in PlayerPrefs, saving after each key.
			if (GUI.Button (new Rect (0, 50, 120, 40), "全ぽっくるを発見" )) {
					for(int i = 1; i <= 36; i++)
					{
						DataManager.Instance.pockleData[i] = 1;
						int isFind = DataManager.Instance.pockleData[i];
						PlayerPrefs.SetInt("KEY_POCKLE_"+i, isFind);
						PlayerPrefs.Save();
					}
		
			}
			
			if (GUI.Button (new Rect (0, 100, 120, 40), "購入回数は"+ PlayerPrefs.GetInt("KEY_PURCHASE_USER") + "回" )) {
			}
			
			if (GUI.Button (new Rect (0, 150, 120, 40), "none" )) {
			}
			
			if (GUI.Button (new Rect (0, 200, 120, 40), "none" )) {
			}
			
			GUI.EndScrollView();
		
		} else if (textbool) {
			scrollPosition = GUI.BeginScrollView(new Rect (Screen.width-180, 60,150,385),scrollPosition, new Rect (0,0,100,2000));
			
			// Each motion button acts only when the touched object is named BODY; the motion flag
			// is then set on the CharacterMotion of that object's parent.
			if (GUI.Button (new Rect (0, 0, 120, 40), "Jump" )) {
				GameObject COMMON = TouchManager.Instance.selectedGameObject.transform.parent.gameObject;
				if(TouchManager.Instance.selectedGameObject.name == "BODY"){ COMMON.GetComponent<CharacterMotion> ().Single_Jump = true; }
			}
			
			if (GUI.Button (new Rect (0, 50, 120, 40), "Dive" )) {
				GameObject COMMON = TouchManager.Instance.selectedGameObject.transform.parent.gameObject;
				if( TouchManager.Instance.selectedGameObject.name == "BODY") { COMMON.GetComponent<CharacterMotion> ().Single_Dive = true; }
			}
			
			if (GUI.Button (new Rect (0, 100, 120, 40), "Climb" )) {
				GameObject COMMON = TouchManager.Instance.selectedGameObject.transform.parent.gameObject;
				if( TouchManager.Instance.selectedGameObject.name == "BODY") { COMMON.GetComponent<CharacterMotion> ().Climb = true; }
			}
			
			if (GUI.Button (new Rect (0, 150, 120, 40), "Prone" )) {
				GameObject COMMON = TouchManager.Instance.selectedGameObject.transform.parent.gameObject;
				if( TouchManager.Instance.selectedGameObject.name == "BODY") { COMMON.GetComponent<CharacterMotion> ().Prone = true; }
			}
			
			if (GUI.Button (new Rect (0, 200, 120, 40), "Sit" )) {
				GameObject COMMON = TouchManager.Instance.selectedGameObject.transform.parent.gameObject;
				if( TouchManager.Instance.selectedGameObject.name == "BODY") { COMMON.GetComponent<CharacterMotion> ().Sit = true; }
			}
			
			if (GUI.Button (new Rect (0, 250, 120, 40), "Sleep" )) {
				GameObject COMMON = TouchManager.Instance.selectedGameObject.transform.parent.gameObject;
				if( TouchManager.Instance.selectedGameObject.name == "BODY") { COMMON.GetComponent<CharacterMotion> ().Sleep = true; }
			}
			
			if (GUI.Button (new Rect (0, 300, 120, 40), "BreakDance" )) {
				GameObject COMMON = TouchManager.Instance.selectedGameObject.transform.parent.gameObject;
				if( TouchManager.Instance.selectedGameObject.name == "BODY") { COMMON.GetComponent<CharacterMotion> ().BreakDance = true; }
			}
		
			GUI.EndScrollView();
		
		} else if (langbool) {
			scrollPosition = GUI.BeginScrollView(new Rect (Screen.width-180, 60,150,385),scrollPosition, new Rect (0,0,100,2000));
					
			// Each button flips the active state of its assigned object, so a second press
			// restores it.
			if (GUI.Button (new Rect (0, 0, 120, 40), "UI")) {
				UI.SetActive(!UI.activeSelf);
			}
			
			if (GUI.Button (new Rect (0, 50, 120, 40), "ぽっくる")) {
				POCKLE.SetActive(!POCKLE.activeSelf);
			}
			
			if (GUI.Button (new Rect (0, 100, 120, 40), "部屋")) {
				ROOM.SetActive(!ROOM.activeSelf);
			}
			
			if (GUI.Button (new Rect (0, 150, 120, 40), "ライト")) {
				LIGHT.SetActive(!LIGHT.activeSelf);
			}
			
			GUI.EndScrollView();
		}

	}

	

}
