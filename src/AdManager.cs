/*
 * Reads the per-slot ad network choice from the stored "AD_SWITCH" setting and routes banner,
 * smart banner and interstitial requests to the AdMob or Adfurikun components, using the saved
 * language and those choices. The rewarded video flow runs through several methods in turn. Update
 * reveals UnityAdsBtn once canWacthMovie is true and Unity Ads is ready. ShowMovieWindow opens the
 * window and clears that flag. ShowUnityAds plays the video, and HandleShowResult awards hearts by
 * outcome. The Adfurikun custom banner is registered once, on the first Update, before
 * ShowBannerAdfuri can show it.
 */
using System;
using UnityEngine;

public class AdManager : SingletonMonoBehaviour<AdManager>
{
	[HeaderAttribute("広告データ")]
	[ReadOnly]
	public string ad_banner, ad_smartbanner, ad_inters, ad_movie;
		
	[ReadOnly]
	public bool isDisplayBanner;
	
	public bool canWacthMovie;
	
	private string ADFURIKUN_APPID = "YOUR_ADFURIKUN_APP_ID";
	
	[ReadOnly]
	private bool initialized;

	public GameObject UnityAdsBtn;//広告閲覧ボタン

	void Awake()
	{
		if (PlayerPrefs.HasKey("AD_SWITCH"))
		{
			// The setting is text lines of "label,value" in fixed order: banner, smart banner,
			// interstitial, movie. For example "b,admob\nsb,none" gives ad_banner "admob". CRLF is
			// normalized first so values carry no trailing '\r' that would miss every switch case.
			// The setting needs at least four lines, each with a comma.
			string[] split = PlayerPrefs.GetString("AD_SWITCH").Replace("\r\n", "\n").Split("\n"[0]);
			ad_banner = split[0].Split(","[0])[1];
			ad_smartbanner = split[1].Split(","[0])[1];
			ad_inters = split[2].Split(","[0])[1];
			ad_movie = split[3].Split(","[0])[1];
		}
		
		// The button starts hidden; Update turns it on when the conditions hold.
		if(UnityAdsBtn) UnityAdsBtn.SetActive(false);
	}


	void Update()
	{
		//seblect1 → movie
		if (UnityAdsBtn && canWacthMovie && UnityEngine.Advertisements.Advertisement.IsReady () && !UnityAdsBtn.activeSelf) {
			UnityAdsBtn.SetActive (true);
		}
		
		// The flag limits registration to the first frame, which comes after the Awake calls of
		// objects loaded with the scene.
		if (!initialized)
		{
			initialized = true;

			GameObject obj = GameObject.Find("AdfurikunUtility");
			if(obj != null)
			{
				AdfurikunUtility instance = obj.GetComponent<AdfurikunUtility>();
				if(instance != null)
				{
					// The x position is the screen width minus a 320-unit banner scaled by
					// density, plus 0.5. For example, width 1080 and density 3 give 1080 - 960 +
					// 0.5 = 120.5, with y at 0.
					instance.addCustomSizeAd(
						ADFURIKUN_APPID,
						(Screen.width - 320 * instance.androidDensity + 0.5f),
						0,
						AdfurikunUtility.AdSize.AdSize_Smart,
						AdfurikunBannerAd.AndroidTransition.Alpha,
						false);
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// 広告（アドフリくん、AdMob）バナー広告の表示
	/// </summary>
	public void ShowBanner()
	{
		// For non-Japanese players, ad_banner is ignored and AdMob is always used.
		if(PlayerPrefs.GetInt("KEY_LANGUAGE") != (int)Constant.Language.ja) // 日本語でないなら標準処理（admob）へ行く
		{
			ShowBannerAdMob();
			return;
		}
		
		switch (AdManager.Instance.ad_banner)
		{
			case "adfuri":
				ShowBannerAdfuri();
				break;
			case "admob":
				ShowBannerAdMob();
				break;
			case "rand":
				// The integer Range excludes its upper bound, so it returns 0 or 1 with equal
				// chance.
				switch(UnityEngine.Random.Range(0,2))
				{
					case 0:
						ShowBannerAdMob();
						break;
					case 1:
						ShowBannerAdfuri();
						break;
				}
				break;
			case "none":
				break;
			default://知らないインデックスならAdfurikunにする
				ShowBannerAdfuri();
				break;
		}
	}

	public void ShowSmartBanner()
	{
		// Every value except "none" ends in the AdMob smart banner.
		switch (ad_smartbanner)
		{
			case "admob":
				ShowSmartBannerAdMob();
				break;
			case "rand":
				ShowSmartBannerAdMob();
				break;
			case "none":
				break;
			default:
				ShowSmartBannerAdMob();
				break;
		}
	}

	/// <summary>
	/// All three banners are hidden whichever one was shown. HideBannerAdfuri also resets
	/// isDisplayBanner so a later show works again.
	/// </summary>
	public void HideBanner()
	{
		HideBannerAdfuri();
		HideBannerAdMob();
		HideSmartBannerAdMob();
	}

	//仲介広告バナーなど
	/// <summary>
	/// ゲーム終了やバトル失敗の時の広告
	/// </summary>
	public void ShowInters()
	{
		if(PlayerPrefs.GetInt("KEY_LANGUAGE") != (int)Constant.Language.ja) // 日本語でないなら標準処理（admob）へ行く
		{
			ShowIntersAdMob();
			return;
		}
		
		// Only the Japanese path hides banners before the interstitial, because the non-Japanese
		// path has already returned.
		HideBanner();

		switch (AdManager.Instance.ad_inters)
		{
			case "adfuri":
				ShowIntersAdfuri();
				break;
			case "admob":
				ShowIntersAdMob();
				break;
			case "rand":
				switch(UnityEngine.Random.Range(0,2))
				{
					case 0:
						ShowIntersAdMob();
						break;
					case 1:
						ShowIntersAdfuri();
						break;
				}
				break;
			case "none":
				break;
			default://知らないインデックスならAdfurikunにする
				ShowIntersAdfuri();
				break;
		}
	}
	
	/// <summary>
	/// 広告視聴のためのメソッド
	/// </summary>
	public void ShowUnityAds(){

		// The scale is reset to 1 because ShowMovieWindow animates the window from half size.
		MainScript.Instance.MovieWindow.transform.localScale = new Vector3 (1f, 1f, 1f);
		MainScript.Instance.MovieWindow.SetActive (false);
		
		// If no ad is ready, the window still closes but nothing plays and no reward callback
		// comes.
		if (UnityEngine.Advertisements.Advertisement.IsReady ()) {
			UnityEngine.Advertisements.ShowOptions options = 
		
			new UnityEngine.Advertisements.ShowOptions ();
			
			options.resultCallback = HandleShowResult;
			// UnityAds再生			
			UnityEngine.Advertisements.Advertisement.Show (null, options);
		}
	}
	
	/// <summary>
	/// 広告閲覧ボタンを押した結果を確認
	/// </summary>
	void HandleShowResult(UnityEngine.Advertisements.ShowResult result){
		switch (result) {
			// A finished video gives 30 hearts and, when a Pockle object exists, adds 15 to
			// PockleManager's countUp.
			case UnityEngine.Advertisements.ShowResult.Finished:
				TouchManager.Instance.createHeart(30);
				//SE再生
				SoundManager.Instance.PlaySE(SoundManager.Instance.SE_twinkle);
				if(GameObject.Find("Pockle")){
					PockleManager.Instance.countUp += 15;
				}
				Debug.Log("300pt獲得！");
				break;
			// A skipped video gives 10 hearts and leaves countUp unchanged.
			case UnityEngine.Advertisements.ShowResult.Skipped:
				TouchManager.Instance.createHeart(10);
				//SE再生
				SoundManager.Instance.PlaySE(SoundManager.Instance.SE_twinkle);
				Debug.Log("100pt獲得！");
				break;
			case UnityEngine.Advertisements.ShowResult.Failed:
				Debug.Log("0pt…");
				break;
		}
	}

	/// <summary>
	/// AdMobのバナー広告表示
	/// </summary>
	public void ShowBannerAdMob()
	{
		// The AdMob component must be on this same GameObject; each call looks it up again.
		this.GetComponent<AdMob>().ShowBanner();
	}

	/// <summary>
	/// AdMobのバナー広告消去
	/// </summary>	
	public void HideBannerAdMob()
	{
		this.GetComponent<AdMob>().HideBanner();
	}

	public void ShowSmartBannerAdMob()
	{
		this.GetComponent<AdMob>().ShowSmartBanner();
	}

	public void HideSmartBannerAdMob()
	{
		this.GetComponent<AdMob>().HideSmartBanner();
	}
	
	/// <summary>
	/// AdMobのインタースティシャル広告表示
	/// </summary>
	public void ShowIntersAdMob()
	{
		this.GetComponent<AdMob>().ShowInterstitial();
	}

	/// <summary>
	/// アドフリくんのカスタムバナー広告表示
	/// </summary>
	public void ShowBannerAdfuri()
	{
		// isDisplayBanner keeps repeated calls from showing the custom ad again until
		// HideBannerAdfuri clears it.
		if(!isDisplayBanner)
		{
			ShowAdfurikunCustomAd (0, true);
			isDisplayBanner = true;
		}
	}
	
	/// <summary>
	/// アドフリくんのカスタムバナー広告非表示
	/// </summary>
	public void HideBannerAdfuri()
	{
		ShowAdfurikunCustomAd (0, false);
		isDisplayBanner = false;
	}
	
	/// <summary>
	/// アドフリくんのインタースティシャル広告表示
	/// </summary>
	public void ShowIntersAdfuri()
	{
		ShowAdfurikunIntersAd (0);
	}
	
	/// <summary>
	/// 広告表示後のメソッド
	/// </summary>
	public void SelectIntersFinishAd()
	{
		SystemManager.Instance.OpenQuitAppPanel();
	}
	
	public void ShowMovieWindow()
	{
		// The method toggles the window: if it is open it closes with a sound, otherwise it opens.
		if(MainScript.Instance.MovieWindow.activeSelf)
		{
			MainScript.Instance.MovieWindow.transform.localScale = new Vector3 (1f, 1f, 1f);
			MainScript.Instance.MovieWindow.SetActive(false);
			SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck4);
		}
		else
		{
			if(MainScript.Instance.ItemWindow.activeSelf)
			{
				ItemManager.Instance.ShowItemWindow();
			}
			
			TimeManager.Instance.UpdateMovieTime();
			
			// Clearing the flag and hiding the button stops Update from reshowing it until
			// canWacthMovie is set true again.
			AdManager.Instance.canWacthMovie = false;
			AdManager.Instance.UnityAdsBtn.SetActive (false);
			
			
			// ScaleFrom animates from half size up to the current scale, which ShowUnityAds and
			// the close branch restore to 1.
			iTween.ScaleFrom (MainScript.Instance.MovieWindow, iTween.Hash ("x", 0.5, "y", 0.5,"easeType", "easeOutBack", "time", 0.4f));
			MainScript.Instance.MovieWindow.SetActive(true);	
		}
	}
	
#region アドフリくん制御
	/// <summary>
	/// アドフリくんのバナー広告表示
	/// </summary>
	public void ShowAdfurikunBannerAd(int index, bool show)
	{
		GameObject obj = GameObject.Find("AdfurikunUtility");
		if(obj != null)
		{
			AdfurikunUtility instance = obj.GetComponent<AdfurikunUtility>();
			if(instance != null)
			{
				if (show) 
					instance.showBannerAd (index);
				else
					instance.hideBannerAd (index);
			}
		}
	}

	/// <summary>
	/// アドフリくんのカスタムバナー広告表示
	/// </summary>
	public void ShowAdfurikunCustomAd(int index, bool show)
	{
		GameObject obj = GameObject.Find("AdfurikunUtility");
		if(obj != null)
		{
			AdfurikunUtility instance = obj.GetComponent<AdfurikunUtility>();
			if(instance != null)
			{
				if (show) 
					instance.showCustomSizeAd (index);
				else
					instance.hideCustomSizeAd (index);
			}
		}
	}

	/// <summary>
	/// アドフリくんのインタースティシャル広告表示
	/// </summary>
	public void ShowAdfurikunIntersAd(int index)
	{
		GameObject obj = GameObject.Find("AdfurikunUtility");
		if(obj != null)
		{
			AdfurikunUtility instance = obj.GetComponent<AdfurikunUtility>();
			if(instance != null)
			{
				instance.showIntersAd(this.gameObject, index);
			}
		}
	}

	/// <summary>
	/// Quits the application; the index argument is ignored.
	/// </summary>
	private void AdfurikunIntersAdCustomClose(int index)
	{
		Application.Quit();
	}
#endregion
}
