/*
 * Captures the screen to a PNG file, shows it on a panel with game time frozen, and shares that
 * file. TakePicture acts as a toggle: with time running it takes a shot, first asking for Android
 * storage permission if needed; with time stopped it closes the panel and restores time, music,
 * banner and hidden UI. ClickShutter hides UI and shows a logo, then starts a coroutine that waits
 * for the end of the frame, writes the file and loads it into a sprite, while DisplayCanvas
 * freezes time 0.05 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

/// <summary>
///スクリーンショットマネージャー
/// </summary>
public class ScreenShotManager : SingletonMonoBehaviour<ScreenShotManager> {
		
	public GameObject ScreenShotPanel;
	public Image ScreenShotFrame;
	public Image ScreenShotImage;
	
	public GameObject PictureLogo;
	
	private string ScreenShotImagePath;
	
	// The last shot's sprite, destroyed with its texture when the next shot replaces it.
	private Sprite ScreenShotSprite;
	
	public GameObject[] disappearUI;
	
	//撮影処理
	public void TakePicture(){
		
		Debug.Log("カメラ撮影！");
		
		// A timeScale of 0 is what DisplayCanvas leaves behind, so it marks the panel as open.
		if(Time.timeScale != 0){
			
			Debug.Log("timeScaleは0じゃないよ");
			

			// The shot is taken only after permission is present or granted; a refusal leaves the
			// game running with nothing captured.
			if (!UniAndroidPermission.IsPermitted (AndroidPermission.WRITE_EXTERNAL_STORAGE)) {
				
				Debug.Log("READ_EXTERNAL_STORAGE権限がオフになっている！");
				
				//WRITE_EXTERNAL_STORAGE権限をリクエスト
				UniAndroidPermission.RequestPremission (AndroidPermission.WRITE_EXTERNAL_STORAGE, delegate {
					//Androidユーザーが許可
					Debug.Log ("許可された");
					
					
					//撮影処理
					ClickShutter();
					
				}, delegate {
					//Androidユーザーが許可しなかった時の処理
					Debug.Log ("許可されなかった");
				});
			} else {
				Debug.Log("READ_EXTERNAL_STORAGE権限があるよ");
				
				//撮影処理
				ClickShutter();	
			}
		
		
		
		} else {
			Debug.Log("timeScaleは0だったよ");
			
			//バナー表示
			AdManager.Instance.ShowBanner();
			
			//時間進行再開
			Time.timeScale = 1;
			
			
			//メインBGM再開
			SoundManager.Instance.PauseBGM();
			
			//キャンバスを非表示
			ScreenShotPanel.SetActive(false);
			
			if(disappearUI != null){
				for (int i = 0; i <disappearUI.Length; i++) {
					disappearUI[i].SetActive(true);
				}
			}
		}
	}
	
	//撮影処理
	void ClickShutter(){
		//決定音
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_camera);
		
		if(disappearUI != null){
			for (int i = 0; i <disappearUI.Length; i++) {
				disappearUI[i].SetActive(false);
			}
		}
		//オジポックルマークを表示
		PictureLogo.SetActive(true);
		
		//ディレイ対策で0.05秒後に表示
		//画像処理
		GetScreenshot();
		//キャンバスを表示
		Invoke("DisplayCanvas",0.05f);
		
		//バナー非表示
		AdManager.Instance.HideBanner();
	}
	
	void DisplayCanvas(){
		//オジポックルマークを非表示
		PictureLogo.SetActive(false);
		
		//時間進行停止
		Time.timeScale = 0;
		
		//メインBGM一時停止
		SoundManager.Instance.PauseBGM();
		
		//キャンバスを表示
		ScreenShotPanel.SetActive(true);			
	}
	
	//保存処理
	void GetScreenshot(){
		// The fixed file name means each shot overwrites the previous one.
		string _ssName = "image.png";
		StartCoroutine(SaveScreenCaptureImage(_ssName));
	}
	
	IEnumerator SaveScreenCaptureImage(string fileName)
	{
		// 保存先のディレクトリ
		string directoryPath = Application.persistentDataPath + "/screenshot/";
		if(!Directory.Exists(directoryPath)){
			//ディレクトリを作る
			Directory.CreateDirectory(directoryPath);
		}
		
		// レンダリング完了まで待機
		yield return new WaitForEndOfFrame();
		
		//パスを変数に保存
		ScreenShotImagePath = directoryPath + fileName;
		
		// スクリーンショットのテクスチャを保存
		Texture2D screenShotTexture = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,false);
		// ReadPixels copies the whole screen from the finished frame, which is why the coroutine
		// waits for the end of the frame first.
		screenShotTexture.ReadPixels(new Rect(0,0,Screen.width,Screen.height),0,0);
		screenShotTexture.Apply();
	
		//png に変換
		byte[] imageBytes = screenShotTexture.EncodeToPNG();
		
		//ファイル書き出し
		File.WriteAllBytes(ScreenShotImagePath,imageBytes);
		//テクスチャを破棄
		Destroy(screenShotTexture);
		
		//スクリーンショット表示
		DisplayScreenshot();
	}
	
	
	//表示処理
	void DisplayScreenshot(){
		//画像の読み込み、UI表示
		byte[] _bytes = System.IO.File.ReadAllBytes(ScreenShotImagePath);
		Texture2D texture = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false );
		
		//スクリーンショットを画像化
        texture.LoadImage( _bytes );
		
		//表示UIを取得
		Image image = ScreenShotImage.GetComponent<Image>();
		Image frameImage = ScreenShotFrame.GetComponent<Image>();
		
		
		//画面の縦横比に合わせて表示サイズを設定
		float aspectRatio = (float)Screen.width / Screen.height;
		// Height is fixed at 512 and width follows the screen: a 1920 by 1080 screen gives a ratio
		// of about 1.78 and a width of 910.
		int _h = 512;
		
		int _w = (int)(_h * aspectRatio);
		
		image.GetComponent<RectTransform>().sizeDelta = new Vector2(_w,_h);
		// The frame is 10 units larger in each direction, leaving a 5 unit border around the
		// image.
		frameImage.GetComponent<RectTransform>().sizeDelta = new Vector2(_w + 10,_h + 10);
		
		//スプライト化して画像を代入
		if(ScreenShotSprite){
			// The previous shot's sprite and texture are destroyed before replacing them, so
			// repeated shots do not accumulate textures.
			Destroy(ScreenShotSprite.texture);
			Destroy(ScreenShotSprite);
		}
		Sprite sprite = Sprite.Create(texture, new Rect(0, 0, Screen.width, Screen.height), Vector2.zero);
        image.sprite = sprite;
		ScreenShotSprite = sprite;
	}
	
	//共有ボタン
	public void ShareImage(){
		
		// The caption depends on the saved language setting, and any unmatched value gets the
		// English text; every case shares the saved PNG path.
		switch (PlayerPrefs.GetInt("KEY_LANGUAGE")) {
		case (int)Constant.Language.ja:
			SocialConnector.Share("【Android/iPhoneアプリ ちっさいおっさん収集ゲーム】#おじぽっくる","http://share.example/app", ScreenShotImagePath );
			break;
		case (int)Constant.Language.en:
			SocialConnector.Share(" [Android/iPhone] Little bitty man collecting game #Ojipockle","http://share.example/app", ScreenShotImagePath );
			break;
		case (int)Constant.Language.tw:
			SocialConnector.Share(" [Android/iPhone] 收集小矮人遊戲 #Ojipockle","http://share.example/app", ScreenShotImagePath );
			break;
		case (int)Constant.Language.cn:
			SocialConnector.Share(" [Android/iPhone] 小小人收集游戏 #Ojipockle","http://share.example/app", ScreenShotImagePath );
			break;	
		default:
			SocialConnector.Share(" [Android/iPhone] Little bitty man collecting game #Ojipockle","http://share.example/app", ScreenShotImagePath );
			break;			
		}
	}
}
