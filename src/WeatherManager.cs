/*
 * Sets sky, sun, room and TV lights from the device clock: Start reads hour and minute, and
 * ChangeWeather turns them into minutes since midnight, picks one of four bands and blends colours
 * linearly between the band's ends. From 19:00 to 5:59 only the ambient colour and the lamp choice
 * change, and LightOn and LightOnOff switch between room and TV lighting then. At level 3 or below
 * the time is forced to 20:00 and the curtains are fixed.
 */
using UnityEngine;

public class WeatherManager : SingletonMonoBehaviour<WeatherManager>
{
	//ライト
	public float lightR;
	public float lightG;
	public float lightB;
	//ライト（部屋）
	public float wlightR;
	public float wlightG;
	public float wlightB;
	//ライトの強さ
	public float lightPower;
	
	//時系列で切り替わるスカイボックス
	public Material SkyBoxMorning;
	public Material SkyBoxNoon;
	public Material SkyBoxSunset;
	public Material SkyBoxNight;
	
	//時刻取得
	public int TimeHour;
	public int TimeMinute;
	
	//カーテン
	public int weatherTime;
	public GameObject curtain1;
	public GameObject curtain2;
	public GameObject curtain3;
	public GameObject curtain4;
	//ライト
	public GameObject sunLight;
	public GameObject roomLight;
	public GameObject tvLight;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start(){
		GetTime();
		ChangeWeather();
	}
	
	//時刻取得
	public void GetTime(){
		TimeHour = System.DateTime.Now.Hour;
		TimeMinute = System.DateTime.Now.Minute;
	}
	
	//スカイボックス、ライト、カーテン、空色切り替えまとめ
	public void ChangeWeather(){
		if(DataManager.Instance.level<=3){
			TimeHour = 20;
			TimeMinute = 0;
			ChangeCurtain();
		}
		// Minutes since midnight, 0 to 1439; the bands split at 360 (6:00), 900 (15:00) and 1140
		// (19:00).
		weatherTime = TimeHour*60+TimeMinute;

		int start=0,end=0;
		float sLightR=0,sLightG=0,sLightB=0;
		float sWLightR=0,sWLightG=0,sWLightB=0;
		float eLightR=0,eLightG=0,eLightB=0;
		float eWLightR=0,eWLightG=0,eWLightB=0;

		//太陽光の色と天頂色
		if (weatherTime >= 360 && weatherTime < 900){
			start = 360;
			sLightR = 0.59f;
			sLightG = 0.93f;
			sLightB = 0.82f;
			sWLightR = 0.86f;
			sWLightG = 0.91f;
			sWLightB = 0.96f;
			end = 900;
			eLightR=0.38f;
			eLightG=0.92f;
			eLightB=0.96f;
			eWLightR=0.74f;
			eWLightG=0.72f;
			eWLightB=0.46f;
		}else if (weatherTime >= 900 && weatherTime < 1140){
			start = 900;
			sLightR = 0.38f;
			sLightG = 0.92f;
			sLightB = 0.96f;
			sWLightR = 0.74f;
			sWLightG = 0.72f;
			sWLightB = 0.46f;
			end = 1140;
			eLightR=1f;
			eLightG=0.47f;
			eLightB=0.19f;
			eWLightR=165f/255f;
			eWLightG=107f/255f;
			eWLightB=45f/255f;
		}else if (weatherTime >= 1140){
			//月明かりの色と天頂色1
			start = 1140;
			sWLightR = 0.82f;
			sWLightG = 0.65f;
			sWLightB = 0.53f;
			end = 1440;
			// Night bands copy the start colour to the end, so the blend stays constant. Their sun
			// colours stay 0 because the sun is switched off.
			eWLightR=sWLightR;
			eWLightG=sWLightG;
			eWLightB=sWLightB;
		}else if (weatherTime < 360){
			//朝陽の色と天頂色2
			start = 0;
			sWLightR = 0.11f;
			sWLightG = 0.14f;
			sWLightB = 0.37f;
			end = 360;
			eWLightR=sWLightR;
			eWLightG=sWLightG;
			eWLightB=sWLightB;
		}


		//昼間の色変化（6:00～19:00）
		if (weatherTime >= 360 && weatherTime <1140){
			//太陽ON/部屋OFF/TVOFF
			sunLight.SetActive(true);
			roomLight.SetActive(false);
			tvLight.SetActive(false);
			//太陽光の色(RGB変化)
			lightR = sLightR+(eLightR-sLightR)/(end-start)*(weatherTime-start);
			lightG = sLightG+(eLightG-sLightG)/(end-start)*(weatherTime-start);
			lightB = sLightB+(eLightB-sLightB)/(end-start)*(weatherTime-start);
			sunLight.GetComponent<Light>().color = new Color (lightR, lightG, lightB);
			//太陽光の傾き
			sunLight.transform.rotation = Quaternion.Euler(-3.5f*weatherTime/60+72,weatherTime/60+55, 0.5f*weatherTime/60-10);
		}else if (weatherTime>=1140){
			//部屋の色変化。太陽OFF/部屋ON/TVOFF
			sunLight.SetActive(false);
			roomLight.SetActive(true);
			tvLight.SetActive(false);
		}
		else if (weatherTime < 360){
			//TVON/太陽OFF/部屋OFF
			sunLight.SetActive(false);
			roomLight.SetActive(false);
			tvLight.SetActive(true);
		}

		//天頂色(RGB変化)
		wlightR = sWLightR+(eWLightR-sWLightR)/(end-start)*(weatherTime-start);
		wlightG = sWLightG+(eWLightG-sWLightG)/(end-start)*(weatherTime-start);
		wlightB = sWLightB+(eWLightB-sWLightB)/(end-start)*(weatherTime-start);
		RenderSettings.ambientLight = new Color (wlightR, wlightG, wlightB);

		//太陽光の強さを時間帯で変化
		if(TimeHour >= 6&&TimeHour < 13){
			// Integer division makes intensity step by the hour: 0.3 at 6:00 rising to 0.6 at
			// 12:00, then 0.55 at 13:00 falling to 0.3 at 18:00, and 0 otherwise.
			lightPower = weatherTime/60*0.05f;
		}else if(TimeHour >= 13&&TimeHour < 19){
			lightPower = 1.2f-weatherTime/60*0.05f;
		}else{
			lightPower = 0;
		}
		sunLight.GetComponent<Light>().intensity = lightPower;

		//スカイボックス切り替え
		if(TimeHour >= 6&&TimeHour < 10){
			RenderSettings.skybox = SkyBoxMorning;
		}else if(TimeHour >= 10&&TimeHour < 16){
			RenderSettings.skybox = SkyBoxNoon;
		}else if(TimeHour >= 16&&TimeHour < 19){
			RenderSettings.skybox = SkyBoxSunset;
		}else{
			RenderSettings.skybox = SkyBoxNight;
		}
	}

	//ルームライトをオンにする if文で一回オンにしたら元に戻せなくする
	public void LightOn(){
		// Acts only at night and only while the room light is off, so it can switch the room on
		// but never off.
		if (weatherTime >= 1140||weatherTime < 360){
			if(!roomLight.activeSelf){
				float r = 0,g = 0,b = 0;
				//月明かりの色と天頂色1
				r = 0.82f;
				g = 0.65f;
				b = 0.53f;
				//太陽OFF/部屋ON/TVOFF
				sunLight.SetActive(false);
				roomLight.SetActive(true);
				tvLight.SetActive(false);
				//色変化
				wlightR = r;
				wlightG = g;
				wlightB = b;
				RenderSettings.ambientLight = new Color (wlightR, wlightG, wlightB);
			}
		}
	}
	
	//カーテンの位置と大きさを固定
	public void ChangeCurtain(){
		curtain1.transform.localPosition = new Vector3(0f, 0f, 0f);
		curtain1.transform.localScale = new Vector3(1f,1f, 1f);
		curtain2.transform.localPosition = new Vector3(-3.7f, 0f, 0.1f);
		curtain2.transform.localScale = new Vector3(1f,1f, 1f);
		curtain3.transform.localPosition = new Vector3(1.94f, 3.5f, 3.4f);
		curtain3.transform.localScale = new Vector3(0.8f,0.55f, 1f);
		curtain4.transform.localPosition = new Vector3(1.8f, 3.5f, -0.1f);
		curtain4.transform.localScale = new Vector3(0.8f,0.55f, 1f);
	}

	//ルームライトボタン
	public void LightOnOff(){
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_switch);
		// The switch sound plays at any hour, but only at night does anything else change. There
		// it toggles between the room light with warm ambient, plus a second sound, and the TV
		// light with the dark blue ambient used before 6:00.
		if (weatherTime >= 1140||weatherTime < 360){
			float r = 0,g = 0,b = 0;
			//部屋ON時
			if(roomLight.activeSelf){
				r = 0.11f;
				g = 0.14f;
				b = 0.37f;
				//太陽OFF/部屋OFF/TVON
				sunLight.SetActive(false);
				roomLight.SetActive(false);
				tvLight.SetActive(true);
			}
			//部屋OFF時
			else{
				//月明かりの色と天頂色1
				r = 0.82f;
				g = 0.65f;
				b = 0.53f;
				//太陽OFF/部屋ON/TVOFF
				sunLight.SetActive(false);
				roomLight.SetActive(true);
				tvLight.SetActive(false);
				SoundManager.Instance.PlaySE(SoundManager.Instance.SE_light);
			}
			//色変化
			wlightR = r;
			wlightG = g;
			wlightB = b;
			RenderSettings.ambientLight = new Color (wlightR, wlightG, wlightB);
		}
	}
}
