/*
 * Runs the main game screen: on start it plays music, refreshes level, point and day data, then
 * picks one launch message or story branch from values stored in PlayerPrefs. Afterwards it
 * answers button and back-key input by toggling the menu, settings, manual, credit and review
 * panels and moving the banner ad in step with them. Level-up panels, the final-choice and
 * rainbow-magic story steps, and the ending sequence are driven from here. The ending uses Invoke
 * timers: ApperAllPockle schedules 36 calls to ApperPockleOnEnchPos plus HideRainbow and
 * FinishCredit, and these share the apperNo and isClear fields. Return-to-ending flags are written
 * to PlayerPrefs before a scene reload so that the next Start can pick them up.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainScript : SingletonMonoBehaviour<MainScript>
{
    /// <summary>
    /// Copy of the stored KEY_PLAY_COUNT; a value of 1 or less marks the first launch, and Start
    /// then writes 2 so later launches take the normal branch.
    /// </summary>
    private int playCount;
	/// <summary>
	/// True while the side menu is out; PushMenu flips it and picks the slide direction from it.
	/// </summary>
	[ReadOnly]public bool isMenuActive;
	public GameObject tab_item;
	public GameObject tab_zukan;
    public GameObject tab_shop;
    public GameObject btn_setting;
    public GameObject btn_manual;
    public GameObject btn_moregame;
    public GameObject btn_campos;
    public GameObject btn_screenshot;
    public GameObject sideBase;
	public GameObject MainPanel;
	public GameObject ManualPanel;
	public GameObject SettingPanel;
	public GameObject QuitAppPanel;
	public GameObject ItemWindow;
	public GameObject MovieWindow;
	public GameObject CreditWindow;
    public GameObject RequestReviewPanel;

    [Header("設定")]
    public GameObject[] Btn_Language;
    public Sprite active_lang;
    [Header("レベルアップ")]
    public GameObject LevelUpPanel;
	public GameObject LevelUp1;
	public GameObject LevelUp2;
	public GameObject LevelUp3;
	public GameObject LevelUp4;
    public GameObject LevelUp4Text;
    public string ScreenShotImagePath;
    /// <summary>
    /// Last fixed camera spot chosen by ChangeCamPos; it starts at 0, so the first press selects
    /// spot 1.
    /// </summary>
    int camPosNo;

	public GameObject NovelNextBtn;
	public GameObject HandMark;
	public GameObject Slide;
	public GameObject Hold;
	public GameObject Here;
	public GameObject LastChoiceWindow;
	public GameObject MoneyModel;
	/// <summary>
	/// Set only by FinishCredit; it makes OpenCredit show the closing text instead of closing the
	/// credit window.
	/// </summary>
	bool isClear;
    public GameObject BtnEpilogue;
    public GameObject BtnEpilogue_Dummy;
	/// <summary>
	/// Counts ending appearances; ApperAllPockle resets it to 0 and each ApperPockleOnEnchPos call
	/// increments it before use, so the calls see 1 to 36.
	/// </summary>
	int apperNo;
    public GameObject EndingPockleName;
    public Entity_Pockle PockleFile;
	public GameObject Money2D;

	void Awake () {
        Application.targetFrameRate = 60;//GoogleAdmobの動画再生を安定させるため、60fps固定とします。
    }

	/// <summary>
	/// The else-if chain on later launches shows at most one message: return-ending flags come
	/// first, then the review thank-you, then night, then morning, then the after-clear text.
	/// </summary>
	void Start () {
        SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_main);
        DataManager.Instance.RenewLevelInfo();
        DataManager.Instance.RenewPointInfo();
        DataManager.Instance.CheckDay();

        // GetInt returns 0 for a missing key, so a fresh install also counts as a first launch.
        playCount = PlayerPrefs.GetInt("KEY_PLAY_COUNT");
        if( playCount <= 1 ){
            playCount = 2;
            PlayerPrefs.SetInt("KEY_PLAY_COUNT", playCount);
            // おじぽっくるが逃げ出して噴水前に置き去りになる演出
	        PockleManager.Instance.countUp = 60f;
            TextManager.Instance.DisplayText(0,7);
	        // The appearance timer stays off until StartGame turns it back on along with the manual.
	        PockleManager.Instance.enabled = false;
	        MainPanel.SetActive(false);
	    }
        else{
            // The banner appears half a second after launch; the first-launch branch never
            // schedules it.
            Invoke("ShowBanner", 0.5f);

            // Read once here so that both hour checks below use the same local hour.
            int hourNow = DateTime.Now.Hour;
            // 五色の指輪を使ったユーザー
            if( (PlayerPrefs.GetInt("KEY_RETURN_ENDHING") == 1)){
                TextManager.Instance.DisplayText(340,350);
                PlayerPrefs.SetInt("KEY_RETURN_ENDHING", 0);
            }
            // ポックル増殖バグを使ったユーザー
            else if( (PlayerPrefs.GetInt("KEY_RETURN_ENDHING") == 2)){
                PockleManager.Instance.isReturnEnding = true;
                MainPanel.SetActive(false);
                PlayerPrefs.SetInt("KEY_RETURN_ENDHING", 0);
            }
            //ゲームを褒められたユーザー
            else if( PlayerPrefs.GetInt("KEY_REVIEW_USER") == 1){
                MessageForReview();
            }
            // 夜にゲームしてたユーザー
            else if( hourNow == 1 || hourNow == 2 || hourNow == 3 ){
                if( PlayerPrefs.GetInt("KEY_NIGHT_MESSAGE_COUNT") == 0 )
                    MessageForNight();
            }
            // 朝早くにゲームしてたユーザー
            else if( hourNow == 5 || hourNow == 6 ){
                if( PlayerPrefs.GetInt("KEY_MORNING_MESSAGE_COUNT") == 0 )
                    MessageForMorning();
            }
            // クリア後初プレイのとき
            else{
                // The after-clear text needs a clear and its own flag still at 0; setting the flag
                // keeps it from showing on every launch.
                if( PlayerPrefs.GetInt("KEY_CLEAR_GAME") >= 1 && PlayerPrefs.GetInt("KEY_CLEAR_AFTER_TEXT") == 0){
                    TextManager.Instance.DisplayText(90,99);
                    PlayerPrefs.SetInt("KEY_CLEAR_AFTER_TEXT", 1);
                }
            }
        }

        // These panels are reset after the launch text is started, so whatever state they were
        // saved in the scene, the game begins with them hidden.
        isMenuActive = true;
		LevelUpPanel.SetActive(false);
		ManualPanel.SetActive(false);
		SettingPanel.SetActive(false);
		QuitAppPanel.SetActive(false);

        // Also runs on every resume through OnApplicationPause, so the reward-video gate is
        // checked again after time spent outside the app.
        CheckMovieStatus();

    }

    void ShowBanner(){
        AdManager.Instance.ShowBanner();
    }

	void Update () {
		// Escape is the back key; it closes the topmost thing in this order: web view, settings,
		// then the paused-time case, item window, movie window, and only if none of these applies
		// the quit panel.
		if( Input.GetKeyUp(KeyCode.Escape) ){
            if(WebViewManager.Instance.webPanel.activeSelf)
                WebViewManager.Instance.CloseWebView();
            else if( SettingPanel.activeSelf ) OpenSetting();
            else if( Time.timeScale == 0 ) ScreenShotManager.Instance.TakePicture();
            else if( ItemWindow.activeSelf ) ItemManager.Instance.ShowItemWindow();
            else if( MovieWindow.activeSelf ) AdManager.Instance.ShowMovieWindow();
			else SystemManager.Instance.OpenQuitAppPanel();
		}
	}

    /// <summary>
    /// pause is false when the app comes back to the foreground; only then is the movie timer
    /// checked.
    /// </summary>
    void OnApplicationPause(bool pause){
        if(!pause)
            CheckMovieStatus();
    }

	/// <summary>
	/// Collapsing slides the three tabs to x -80 and the buttons to x 40 in local space over 0.4 to
	/// 0.6 seconds; expanding brings them back to 0 and -45 with staggered bounce times so they
	/// land one after another.
	/// </summary>
	public void PushMenu(){
        if( isMenuActive ){
            isMenuActive = false;
	        iTween.MoveTo(tab_item, iTween.Hash("x",-80,"easeType","easeOutQuint","Time",0.4,"islocal",true));
            iTween.MoveTo(tab_zukan, iTween.Hash("x",-80,"easeType","easeOutQuint","Time",0.4,"islocal",true));
            iTween.MoveTo(tab_shop, iTween.Hash("x",-80,"easeType","easeOutQuint","Time",0.4,"islocal",true));
            iTween.MoveTo(btn_manual, iTween.Hash("x",40,"easeType","easeOutQuint","Time",0.6,"islocal",true));
            iTween.MoveTo(btn_setting, iTween.Hash("x",40,"easeType","easeOutQuint","Time",0.6,"islocal",true));
            iTween.MoveTo(btn_moregame, iTween.Hash("x",40,"easeType","easeOutQuint","Time",0.6,"islocal",true));
            iTween.MoveTo(btn_campos, iTween.Hash("x",40,"easeType","easeOutQuint","Time",0.6,"islocal",true));
            iTween.MoveTo(btn_screenshot, iTween.Hash("x",40,"easeType","easeOutQuint","Time",0.6,"islocal",true));
            iTween.MoveTo(sideBase, iTween.Hash("x",80,"easeType","easeOutQuint","Time",0.6,"islocal",true));
            // The banner is hidden while the menu is collapsed and shown again when it expands.
            AdManager.Instance.HideBanner();
	    }
        else{
            isMenuActive = true;
            iTween.MoveTo(tab_item, iTween.Hash("x",0,"easeType","easeOutBounce","Time",1.0,"islocal",true));
            iTween.MoveTo(tab_zukan, iTween.Hash("x",0,"easeType","easeOutBounce","Time",0.8,"islocal",true));
            iTween.MoveTo(tab_shop, iTween.Hash("x",0,"easeType","easeOutBounce","Time",0.6,"islocal",true));
            iTween.MoveTo(btn_manual, iTween.Hash("x",-45,"easeType","easeOutBounce","Time",0.7,"islocal",true));
            iTween.MoveTo(btn_setting, iTween.Hash("x",-45,"easeType","easeOutBounce","Time",0.8,"islocal",true));
            iTween.MoveTo(btn_moregame, iTween.Hash("x",-45,"easeType","easeOutBounce","Time",0.9,"islocal",true));
            iTween.MoveTo(btn_campos, iTween.Hash("x",-45,"easeType","easeOutBounce","Time",1.0,"islocal",true));
            iTween.MoveTo(btn_screenshot, iTween.Hash("x",-45,"easeType","easeOutBounce","Time",1.1,"islocal",true));
            iTween.MoveTo(sideBase, iTween.Hash("x",0,"easeType","easeOutBounce","Time",0.6,"islocal",true));
            AdManager.Instance.ShowBanner();
        }
	}

    /// <summary>
    /// LevelUp1 is always shown and the other three are reset to hidden; the switch may add one
    /// more. For example level 7 adds LevelUp2, level 10 adds LevelUp3, level 9 adds LevelUp4 with
    /// the new-skill text, and level 5 shows LevelUp1 alone.
    /// </summary>
    public void ShowLevelUpPanel(int level){
        LevelUp1.SetActive(true);
        LevelUp2.SetActive(false);
        LevelUp3.SetActive(false);
        LevelUp4.SetActive(false);
        
        SoundManager.Instance.PauseBGM();
        LevelUpPanel.SetActive(true);
        // The new-skill text is chosen from KEY_LANGUAGE: the Japanese value gets the Japanese
        // line and any other language gets English.
        switch(level){
            // パッチン
            case 3: case 7: case 12: case 18: case 25: case 31:
                LevelUp2.SetActive(true);
                break;
            //長さ
            case 4: case 10: case 16: case 22: case 28: case 34:
                LevelUp3.SetActive(true);
                break;
            //技習得
            case 6: //おすわり
                if(PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja)
                    LevelUp4Text.GetComponent<Text>().text = "おじぽっくるが\nおすわり をおぼえました！";
                else
                    LevelUp4Text.GetComponent<Text>().text = "Ojipockles learned\n [Sitting]";
                LevelUp4.SetActive(true);
                break;
            case 9: //いねむり
                if(PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja)
                    LevelUp4Text.GetComponent<Text>().text = "おじぽっくるが\nいねむり をおぼえました！";
                else
                    LevelUp4Text.GetComponent<Text>().text = "Ojipockles learned\n [Sleeping]";
                LevelUp4.SetActive(true);
                break;
            case 14: //ほふくぜんしん
                if(PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja)
                    LevelUp4Text.GetComponent<Text>().text = "おじぽっくるが\nほふくぜんしん をおぼえました！";
                else
                    LevelUp4Text.GetComponent<Text>().text = "Ojipockles learned\n [Crawling along]";
                LevelUp4.SetActive(true);
                break;
            case 17: //かべのぼり
                if(PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja)
                    LevelUp4Text.GetComponent<Text>().text = "おじぽっくるが\nかべのぼり をおぼえました！";
                else
                    LevelUp4Text.GetComponent<Text>().text = "Ojipockles learned\n [Climbing wall]";
                LevelUp4.SetActive(true);
                break;
            case 20: //ブレイクダンス
                if(PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja)
                    LevelUp4Text.GetComponent<Text>().text = "おじぽっくるが\nブレイクダンス をおぼえました！";
                else
                    LevelUp4Text.GetComponent<Text>().text = "Ojipockles learned\n [BreakDance]";
                LevelUp4.SetActive(true);
                break;
            case 24: //そらのぼり
                if(PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja)
                    LevelUp4Text.GetComponent<Text>().text = "おじぽっくるが\nそらのぼり をおぼえました！";
                else
                    LevelUp4Text.GetComponent<Text>().text = "Ojipockles learned\n [Climbing sky]";
                LevelUp4.SetActive(true);
                break;
        }
	}

	/// <summary>
	/// Clears the extra level-up panels so the next ShowLevelUpPanel starts from a clean set, then
	/// starts story text for levels 2, 3 and 4 only.
	/// </summary>
	public void HideLevelUpPanel(){
        SoundManager.Instance.PlayStopSE(null, false);
        SoundManager.Instance.PlaySE(SoundManager.Instance.SE_coin);
		SoundManager.Instance.PauseBGM();
        LevelUpPanel.SetActive(false);
        LevelUp2.SetActive(false);
        LevelUp3.SetActive(false);
        LevelUp4.SetActive(false);
        int level = DataManager.Instance.level;
		// Uses the level stored in DataManager at close time, not the value that was passed to
		// ShowLevelUpPanel.
		switch ( level ){
			case 2 :
                TextManager.Instance.DisplayText(20,30);
				break;
			case 3 :
                TextManager.Instance.DisplayText(30,40);
				break;
			case 4 :
                TextManager.Instance.DisplayText(40,55);
				break;
        }

        // レビュー用パネル表示
        if(level >= 5 && !PlayerPrefs.HasKey("KEY_REVIEW_USER")){
            // The review request appears from level 5 until KEY_REVIEW_USER exists; closing the
            // panel writes 0, so it is asked at most once unless the key is deleted.
            OpenRequestReviewPanel(true);
        }
	}

	/// <summary>
	/// Both opening and closing go through this method; StartGame uses it to show the manual when
	/// play begins.
	/// </summary>
	public void OpenManual(bool _open){
		ManualPanel.SetActive(_open);
	}

	/// <summary>
	/// Toggles the settings panel; the banner is hidden while settings are open and shown again
	/// when they close.
	/// </summary>
	public void OpenSetting(){
		SettingPanel.SetActive(!SettingPanel.activeSelf);
        if(SettingPanel.activeSelf){
            AdManager.Instance.HideBanner();

            //setting内の言語表示を更新
            Btn_Language[PlayerPrefs.GetInt("KEY_LANGUAGE")].GetComponent<Image>().sprite = active_lang;
            // The stored language value is used directly as the index into Btn_Language, so the
            // button order must match the language values.
            Btn_Language[PlayerPrefs.GetInt("KEY_LANGUAGE")].GetComponentInChildren<Text>().color = Color.white;

            // The real epilogue button replaces its dummy only after a clear has been saved.
            if( PlayerPrefs.GetInt("KEY_CLEAR_GAME") >= 1 ){
                BtnEpilogue.SetActive(true);
                BtnEpilogue_Dummy.SetActive(false);
            }
            else{
                BtnEpilogue.SetActive(false);
                BtnEpilogue_Dummy.SetActive(true);
            }
        }
        else
            AdManager.Instance.ShowBanner();
	}

    /// <summary>
    /// レビュー用Panel
    /// </summary>
    public void OpenReviewPage(){
        Application.OpenURL("https://play.google.com/store/apps/details?id=net.mivanix.ojipockle");
        // KEY_REVIEW_USER states: 0 means the request was dismissed, 1 means the store page was
        // opened at level 3 or higher, and 2 means the wand was used, which this method never
        // overwrites.
        if(DataManager.Instance.level >= 3 && PlayerPrefs.GetInt("KEY_REVIEW_USER") != 2)
            PlayerPrefs.SetInt("KEY_REVIEW_USER", 1);
    }

    /// <summary>
    /// Closing without a prior answer writes 0 so HideLevelUpPanel stops asking; an existing 1 or 2
    /// is left as it is.
    /// </summary>
    public void OpenRequestReviewPanel(bool open){
        RequestReviewPanel.SetActive(open);
        if(open){
            AdManager.Instance.HideBanner();
        }
        else if(!PlayerPrefs.HasKey("KEY_REVIEW_USER")){
            PlayerPrefs.SetInt("KEY_REVIEW_USER", 0);
        }
    }

	/// <summary>
	/// With the window closed it opens. When it is open after a clear it shows the closing text and
	/// re-enables novel clicks instead of closing; when it is open before a clear it simply closes.
	/// </summary>
	public void OpenCredit() {
		if( CreditWindow.activeSelf ) {
			if( isClear ) {
				TextManager.Instance.DisplayText(440,450);
				TextManager.Instance.NovelPanel.GetComponent<Button>().enabled = true;
			}
			else
				CreditWindow.SetActive(false);
		}
		else CreditWindow.SetActive(true);
	}

	/// <summary>
	/// The morning and night messages each show a short text and then bump a counter that Start
	/// checks for zero.
	/// </summary>
	public void MessageForMorning(){
        TextManager.Instance.DisplayText(70,72);
        DataManager.Instance.Add_Morning_Message_Count();
    }

	public void MessageForNight(){
        TextManager.Instance.DisplayText(80,82);
        DataManager.Instance.Add_Night_Message_Count();
    }

	public void MessageForReview(){
        TextManager.Instance.DisplayText(60,63);
    }

	/// <summary>
	/// Writes 2 into KEY_REVIEW_USER, the value OpenReviewPage leaves alone.
	/// </summary>
	public void useWandForReview(){
        ItemManager.Instance.UseWand(4);
        PlayerPrefs.SetInt("KEY_REVIEW_USER", 2);
    }

	/// <summary>
	/// Hides the main UI and turns off both the novel panel's button and its raycast target, so
	/// taps go only to the next button under the animated hand.
	/// </summary>
	void ShowNextBtn(){
		MainPanel.SetActive(false);
		NovelNextBtn.SetActive(true);
		HandMark.SetActive(true);
		verticalMove();
		Slide.SetActive(true);
		Hold.SetActive(false);
        TextManager.Instance.NovelPanel.GetComponent<Button>().enabled = false;
        TextManager.Instance.NovelPanel.GetComponent<Image>().raycastTarget = false;
	}

	/// <summary>
	/// Stopping first keeps repeat calls from stacking a second ping-pong tween on the hand.
	/// </summary>
	void verticalMove(){
		iTween.Stop(HandMark);
		iTween.MoveBy(HandMark, iTween.Hash("y",-10,"easeType","easeInOutQuad","Time",3.0,"loopType","pingPong"));
	}

	/// <summary>
	/// Undoes ShowNextBtn and shows the next story text; the tween is stopped before the hand is
	/// put back at (-160, -100), otherwise the running tween would move it again.
	/// </summary>
	public void NextTextMain(){
        TextManager.Instance.NovelPanel.GetComponent<Button>().enabled = true;
        TextManager.Instance.NovelPanel.GetComponent<Image>().raycastTarget = true;
		MainPanel.SetActive(true);
		NovelNextBtn.SetActive(false);
		HandMark.SetActive(false);
        TextManager.Instance.DisplayText(8,15);
		iTween.Stop(HandMark);
		HandMark.transform.localPosition = new Vector3(-160, -100, 0);
	}

	/// <summary>
	/// Toggles the marker; the looping nudge of -1 x and +1 y is started only when the marker has
	/// just been shown.
	/// </summary>
	void ShowHere() {
		Here.SetActive(!Here.activeSelf);
		if( Here.activeSelf ) iTween.MoveAdd(Here, iTween.Hash("x",-1, "y",1, "easeType",iTween.EaseType.easeInOutQuad, "loopType","pingPong", "islocal",true));
	}

	/// <summary>
	/// Re-enables the appearance timer turned off on first launch and opens the manual.
	/// </summary>
	void StartGame(){
		PockleManager.Instance.enabled = true;
		OpenManual(true);
	}

    public void FontSizeUp50(){
        TextManager.Instance.NovelText.GetComponent<Text>().fontSize = 50;
    }

    /// <summary>
    /// English text uses 30 and every other language 32; FontSizeUp50 sets 50 and this method is
    /// the way back.
    /// </summary>
    public void FontSizeDown(){
        if( PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.en ) TextManager.Instance.NovelText.GetComponent<Text>().fontSize = 30;
        else TextManager.Instance.NovelText.GetComponent<Text>().fontSize = 32;
    }

	public void PlayOrgel(){
		SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_orgel);
	}

	public void PlayOriginal(){
		SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_zukan);
	}

	public void ShowLastChoice(){
		LastChoiceWindow.SetActive(true);
	}

    /// <summary>
    /// All three final choices add 1 to the same KEY_LAST_CHOICE counter; they differ only in the
    /// text range they show, so the counter records how many choices were made, not which one.
    /// </summary>
    public void LastChoice1(){
        LastChoiceWindow.SetActive(false);
        TextManager.Instance.DisplayText(400,420);
        int gushutupo = PlayerPrefs.GetInt("KEY_LAST_CHOICE");
        gushutupo++;
        PlayerPrefs.SetInt("KEY_LAST_CHOICE",gushutupo);
    }

    public void LastChoice2(){
        LastChoiceWindow.SetActive(false);
        TextManager.Instance.DisplayText(350,374);
        int patchin = PlayerPrefs.GetInt("KEY_LAST_CHOICE");
        patchin++;
        PlayerPrefs.SetInt("KEY_LAST_CHOICE",patchin);
    }

    public void LastChoice3(){
        LastChoiceWindow.SetActive(false);
        TextManager.Instance.DisplayText(375,399);
        int diyoo = PlayerPrefs.GetInt("KEY_LAST_CHOICE");
        diyoo++;
        PlayerPrefs.SetInt("KEY_LAST_CHOICE",diyoo);
    }

    public void StopBGM(){
		SoundManager.Instance.StopBGM();
	}

	public void PlaySpringSound(){
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlaySE(SoundManager.Instance.SE_spring5);
	}

	/// <summary>
	/// Saves return flag 1 before the scene changes, removes the camera's target character with a
	/// smoke particle, and starts the item rainbow effect.
	/// </summary>
	public void RainbowMagicEnding(){
        SoundManager.Instance.StopBGM();
        PlayerPrefs.SetInt("KEY_RETURN_ENDHING",1);
		// The target is read from the MoveCamera on the camera's parent, so that parent must have
		// MoveCamera with a target set.
		GameObject target = Camera.main.transform.parent.GetComponent<MoveCamera>().targetPockle;
		TouchManager.Instance.createParticle( TouchManager.Instance.Particle_smoke, target, 1 );
		Destroy(target);
		ItemManager.Instance.RainbowMagic();
	}

	public void RainbowMagicTrueEnding(){
        SoundManager.Instance.StopBGM();
		ItemManager.Instance.RainbowScreen.SetActive(true);
        SoundManager.Instance.PlaySE(SoundManager.Instance.SE_twinkle);
	}

	/// <summary>
	/// Moves the camera rig and spawns 100 money objects under this object, each at a random spot
	/// with x and z in -2 to 2 and y in 6 to 8, rotated randomly on all axes.
	/// </summary>
	public void MoveCameraForMoney(){
        SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_god);
		Camera.main.transform.parent.position = new Vector3(5.8f,3.5f,0f);
		ItemManager.Instance.RainbowScreen.SetActive(false);
		for( int i=1; i<=100; i++ ){
			GameObject money = Instantiate(MoneyModel);
			money.transform.parent = this.transform;
			money.transform.position = new Vector3(UnityEngine.Random.Range(-2f,2f), UnityEngine.Random.Range(6f,8f), UnityEngine.Random.Range(-2f,2f));
			money.transform.eulerAngles = new Vector3(UnityEngine.Random.Range(0f,360f), UnityEngine.Random.Range(0f,360f), UnityEngine.Random.Range(0f,360f));
			// The Money tag is set here on each spawned copy.
			money.tag = "Money";
		}
	}

	public void TouchMoney(){
		TextManager.Instance.DisplayText(365,370);
	}

	public void ShowMoney(){
		GameObject image = Instantiate(Money2D);
		// Scales the 2D money up to 33 on every axis over one second and back again, repeating.
		iTween.ScaleTo(image, iTween.Hash("x",33,"y",33,"z",33,"time",1.0f, "easeType","easeInOutQuad", "loopType","pingPong"));
		this.FontSizeUp50();
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlaySE(SoundManager.Instance.SE_spring5);
	}

	/// <summary>
	/// Builds a new character from the pockle model with body texture 0 and head prefab and texture
	/// 17, then replaces the player rig's MoveCamera, collider and rigidbody with
	/// ObapockleMoveCamera.
	/// </summary>
	public void SatokoTransform(){
        SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_god);
		GameObject player = Camera.main.transform.parent.gameObject;
		ItemManager.Instance.RainbowScreen.SetActive(false);
		GameObject oba = Instantiate(PockleManager.Instance.pockleModel);
		oba.name = "obapockle";
		oba.transform.parent = PockleManager.Instance.pockleFolder.transform;
		oba.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = ChangeTex.Instance.tex[0];
		GameObject head = Instantiate(ChangeTex.Instance.head[17]);
		head.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = ChangeTex.Instance.tex[17];
		// The head is parented to the rig's head bone before positions are set, so moving the body
		// below carries the head with it.
		head.transform.parent = oba.transform.Find("metarig/hips/spine/neck/head").gameObject.transform;
		// Puts the head 0.05 above the body's origin in world space while the body is still at its
		// spawn point.
		head.transform.position = oba.transform.position + new Vector3(0,0.05f,0);
		head.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
		oba.transform.position = new Vector3(4f,3.5f,0);
		oba.transform.eulerAngles = new Vector3(0,-90,0);
		// Removing CharacterMotion and renaming BODY leaves this copy out of normal character
		// behaviour and lookups by that name.
		Destroy(oba.GetComponent<CharacterMotion>());
		oba.transform.FindChild("BODY").name = "OBA_BODY";
		Destroy(player.GetComponent<MoveCamera>());
		Destroy(player.GetComponent<Collider>());
		Destroy( player.GetComponent<Rigidbody>() );
		player.AddComponent<ObapockleMoveCamera>();
		TextManager.Instance.DisplayText(390,400);
	}

	/// <summary>
	/// Starts the ending: disables camera control, its collider and this object's TouchManager, and
	/// schedules the timeline below.
	/// </summary>
	public void ApperAllPockle(){
        SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_ending);
        Camera.main.transform.parent.GetComponent<MoveCamera>().enabled = false;
        Camera.main.transform.parent.GetComponent<Collider>().enabled = false;
		this.GetComponent<TouchManager>().enabled = false;
		// Rainbow hides at 4 s and credits finish at 80 s, after the last appearance at 36 × 2.1 =
		// 75.6 s.
		Invoke( "HideRainbow", 4f);
        Invoke( "FinishCredit", 80f);
		apperNo = 0;
		// Appearances are scheduled at 2.1, 4.2 and so on up to 75.6 s; each call uses the shared
		// apperNo rather than i.
		for( int i=1; i<=36; i++) {
			Invoke("ApperPockleOnEnchPos", 2.1f*i);
		}
	}

	public void HideSprayRainbow(){
		ItemManager.Instance.RainbowScreen.SetActive(false);
	}

	/// <summary>
	/// Runs 4 s into the ending; it shows text 420–430 with clicks and the arrow off, a 30 percent
	/// black background and white text, then advances it automatically.
	/// </summary>
	public void HideRainbow(){
		ItemManager.Instance.RainbowScreen.SetActive(false);
		TextManager.Instance.DisplayText(420,430);
		TextManager.Instance.NovelPanel.GetComponent<Button>().enabled = false;
		TextManager.Instance.NovelArrow.GetComponent<Image>().enabled = false;
		TextManager.Instance.NovelBackground.GetComponent<Image>().color = new Color(0,0,0,0.3f);
        TextManager.Instance.NovelText.GetComponent<Text>().color = new Color(1,1,1);
        // Both delays count from this call, so the text advances at 16 s and 26 s into the ending.
        Invoke( "AutoNextText", 12f);
		Invoke( "AutoNextText", 22f);
	}

	public void AutoNextText(){
        TextManager.Instance.NextText();
		// The novel button is turned off again after each step so the player cannot skip ahead
		// during the timed ending.
		TextManager.Instance.NovelPanel.GetComponent<Button>().enabled = false;
	}

	/// <summary>
	/// isClear is set before OpenCredit so that a later tap on the open credit window shows the
	/// closing text instead of closing it.
	/// </summary>
	public void FinishCredit(){
		isClear = true;
		TextManager.Instance.NovelPanel.SetActive(false);
		this.OpenCredit();
		TextManager.Instance.NovelBackground.GetComponent<Image>().color = new Color(1,1,1,1);
        // Restores the opaque white background that HideRainbow dimmed and sets the text colour to
        // RGB 74, 45, 1 out of 255.
        TextManager.Instance.NovelText.GetComponent<Text>().color = new Color(74f/255f, 45f/255f, 1f/255f);
	}

	/// <summary>
	/// Calls 1 to 35 each spawn one character, show its name and move the camera to it; call 36
	/// hands the camera back and saves the clear.
	/// </summary>
	public void ApperPockleOnEnchPos(){
        EndingPockleName.SetActive(true);
		apperNo++;
		if( apperNo < 36 ){
            // Japanese and the tw language value both use Name_Ja; every other language uses
            // Name_En.
            switch ( PlayerPrefs.GetInt("KEY_LANGUAGE") ) {
                case (int)Constant.Language.ja: case (int)Constant.Language.tw:
                    EndingPockleName.GetComponent<Text>().text = PockleFile.sheets[0].list[apperNo].Name_Ja;
                    break;
                default:
                    EndingPockleName.GetComponent<Text>().text = PockleFile.sheets[0].list[apperNo].Name_En;
                    break;
            }
			GameObject pockle = Instantiate(PockleManager.Instance.pockleModel);
            pockle.transform.parent = PockleManager.Instance.pockleFolder.transform;
            pockle.name = "pockle"+apperNo;
			// Texture, position and facing all come from apperNo, so each of the 35 slots is
			// fixed.
			ChangeTex.Instance.SelectTexture(pockle, apperNo);
			pockle.transform.position = PockleManager.Instance.NewPocklePos(apperNo);
			pockle.transform.eulerAngles = PockleManager.Instance.NewPockleAngle(apperNo);
			Destroy(pockle.GetComponent<CharacterMotion>());
			pockle.AddComponent<EndingMotion>();
			// Appearance 30 is shown at three times the normal size, and appearance 35 also places
			// the KingHouseModel.
			if( apperNo == 30 ) pockle.transform.localScale = new Vector3(3,3,3);
			else if( apperNo == 35 ) Instantiate(PockleManager.Instance.KingHouseModel);
			// Camera positions come from EndingCamPos; the camera then looks at the character just
			// spawned.
			Camera.main.transform.parent.transform.position = EndingCamPos(apperNo);
			Camera.main.transform.LookAt(pockle.transform.position);
		}
		else{
			// Call 36 uses EndingCamPos(36), (0.4, 4.12, 0), and looks at MoveCamera's target, so
			// a target must still be set at this point.
			Camera.main.transform.parent.transform.position = EndingCamPos(apperNo);
			Camera.main.transform.LookAt(Camera.main.transform.parent.GetComponent<MoveCamera>().targetPockle.transform.position);
            Camera.main.transform.parent.GetComponent<MoveCamera>().enabled = true;
            EndingPockleName.SetActive(false);
            TextManager.Instance.DisplayText(430,431);
			TextManager.Instance.NovelPanel.GetComponent<Button>().enabled = false;
			Invoke( "AutoNextText", 1.5f);
            //ポックルデータをDataManagerにアップデート&新規ゲット後保存
            DataManager.Instance.pockleData[(int)Constant.POCKLE.ICA]++;
            // The count is saved under KEY_POCKLE_ followed by the ICA enum index, matching the
            // pockleData slot just incremented.
            PlayerPrefs.SetInt("KEY_POCKLE_"+(int)Constant.POCKLE.ICA, DataManager.Instance.pockleData[(int)Constant.POCKLE.ICA]);

            //クリアA保存
            PlayerPrefs.SetInt("KEY_CLEAR_GAME", 1);

			// Black tint for the credit window that FinishCredit opens about 4.4 s later.
			CreditWindow.GetComponent<Image>().color = new Color(0,0,0);
		}
	}

	/// <summary>
	/// Camera spot for each ending step 1 to 36; any other number gets the default (0, 6, 0).
	/// </summary>
	public Vector3 EndingCamPos(int no){
		Vector3 camPos = new Vector3(0,6,0);
		switch( no ){
		case 1: camPos = new Vector3(5.5f,1f,7.1f);break;
		case 2: camPos = new Vector3(6.31f,3.13f,4.64f);break;
		case 3: camPos = new Vector3(1.06f,2.48f,-5.4f);break;
		case 4: camPos = new Vector3(-0.85f,1.97f,-0.55f);break;
		case 5: camPos = new Vector3(-6.15f,2f,-5.77f);break;
		case 6: camPos = new Vector3(-3.69f,2.13f,-7.27f);break;
		case 7: camPos = new Vector3(6.18f,3.15f,-4.84f);break;
		case 8: camPos = new Vector3(5.76f,1.53f,-4.69f);break;
		case 9: camPos = new Vector3(-6.98f,3.79f,1.49f);break;
		case 10: camPos = new Vector3(-0.45f,0.19f,-6.72f);break;
		case 11: camPos = new Vector3(6.28f,5.71f,0.34f);break;
		case 12: camPos = new Vector3(-5.54f,3.28f,3.87f);break;
		case 13: camPos = new Vector3(6.32f,3.63f,8.62f);break;
		case 14: camPos = new Vector3(5.81f,4.5f,-2.79f);break;
		case 15: camPos = new Vector3(-2.56f,0.19f,-6.7f);break;
		case 16: camPos = new Vector3(5.93f,1.55f,1.6f);break;
		case 17: camPos = new Vector3(6.13f,0.93f,8.49f);break;
		case 18: camPos = new Vector3(5.29f,0.51f,-3.99f);break;
		case 19: camPos = new Vector3(6.48f,2.44f,-3.66f);break;
		case 20: camPos = new Vector3(-6.5f,6.76f,5.5f);break;
		case 21: camPos = new Vector3(-5.48f,1.75f,2.8f);break;
		case 22: camPos = new Vector3(5.98f,4.28f,-4.75f);break;
		case 23: camPos = new Vector3(4.24f,0.85f,-8.8f);break;
		case 24: camPos = new Vector3(-7.07f,2.18f,0.02f);break;
		case 25: camPos = new Vector3(-6.38f,0.13f,6.19f);break;
		case 26: camPos = new Vector3(-5.92f,3.1f,5.18f);break;
		case 27: camPos = new Vector3(5.61f,2.35f,-1.83f);break;
		case 28: camPos = new Vector3(-6.91f,3.71f,-4.18f);break;
		case 29: camPos = new Vector3(5.26f,2.28f,-6.91f);break;
		case 30: camPos = new Vector3(0,2,-6);break;
		case 31: camPos = new Vector3(6.2f,1.6f,-2.6f);break;
		case 32: camPos = new Vector3(-6.09f,0.27f,-9.23f);break;
		case 33: camPos = new Vector3(2.19f,3.38f,9.65f);break;
		case 34: camPos = new Vector3(5.61f,7.26f,-0.05f);break;
		case 35: camPos = new Vector3(5f,5.86f,-1.95f);break;
		case 36: camPos = new Vector3(0.4f,4.12f,0);break;
		}
		return camPos;
	}

	void PlayCoinSE(){
        SoundManager.Instance.PlaySE(SoundManager.Instance.SE_coin);
	}

    /// <summary>
    /// Saves return flag 2 and adds 60 to countUp before reloading Main; the next Start sees the
    /// flag, sets isReturnEnding and hides MainPanel.
    /// </summary>
    public void TransitionEnding(){
        PlayerPrefs.SetInt("KEY_RETURN_ENDHING", 2);
        PockleManager.Instance.countUp += 60f;
        TransitionMain();
    }
        
    void TransitionTitle(){
        SystemManager.Instance.ChangeScean("Title");
    }

    /// <summary>
    /// Unused assets are released before both coroutines start; the fade animation and the scene
    /// load run side by side.
    /// </summary>
    void TransitionMain(){
        AdManager.Instance.HideBanner();
        Resources.UnloadUnusedAssets();
        StartCoroutine(TransitionManager.Instance.AnimTransition(false));
        StartCoroutine(SystemManager.Instance.LoadNextLevel("Main"));
    }

	/// <summary>
	/// isTouching is cleared while the reference still exists; after the next line the target can
	/// no longer be reached from here.
	/// </summary>
	public void RemoveCamTarget(){
		Camera.main.transform.parent.GetComponent<MoveCamera>().targetPockle.GetComponent<CharacterMotion>().isTouching = false;
		Camera.main.transform.parent.GetComponent<MoveCamera>().targetPockle = null;
	}

    public void ChangeCamPos() {
        GameObject player = Camera.main.transform.parent.gameObject;
        // Cycles spots 1 to 4: starting from 0 gives 1, then 2, 3, 4, and (4 % 4) + 1 wraps back
        // to 1; each spot sits 6.2 up on a side of the scene and faces inward.
        camPosNo = ( camPosNo % 4 ) + 1;
		switch (camPosNo) {
			case 1:
				player.transform.localPosition = new Vector3(-6.8f,6.2f,0);
				player.transform.localEulerAngles = new Vector3(0,90,0);
				break;
			case 2:
				player.transform.localPosition = new Vector3(0,6.2f,-7);
				player.transform.localEulerAngles = new Vector3(0,0,0);
				break;
			case 3:
				player.transform.localPosition = new Vector3(6.8f,6.2f,0);
				player.transform.localEulerAngles = new Vector3(0,270,0);
				break;
			case 4:
				player.transform.localPosition = new Vector3(0,6.2f,7);
				player.transform.localEulerAngles = new Vector3(0,180,0);
				break;
			}
    }

    /// <summary>
    /// The reward video is unlocked only from level 5; below that this method leaves canWacthMovie
    /// as it is.
    /// </summary>
    public void CheckMovieStatus() {
        if(DataManager.Instance.level >= 5) {
            // Without a saved time the video is allowed at once; otherwise the stored value is
            // read as a tick count.
            if(PlayerPrefs.HasKey("lastMovieTimeData")) {    
                Int64 lastMovieTimeData = Convert.ToInt64(PlayerPrefs.GetString("lastMovieTimeData"));
                // Ticks count 100-nanosecond units, so dividing by TicksPerSecond (10,000,000) gives
                // whole seconds; 21600 seconds is six hours before the reward video unlocks again.
                Int64 timeEllapsed = (DateTime.UtcNow.Ticks - lastMovieTimeData) / TimeSpan.TicksPerSecond;
                // Compares whole elapsed seconds; for example 21599 s keeps the video locked and
                // 21600 s unlocks it.
                if(timeEllapsed >= 21600L)
                    AdManager.Instance.canWacthMovie = true;
            }
            else
                AdManager.Instance.canWacthMovie = true;
        }
    }
}
