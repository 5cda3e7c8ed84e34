/*
 * Shows pages in a UniWebView placed on this same GameObject, under a panel that carries the title
 * text. OpenURL adds the component and registers its callbacks on first use, loads the address and
 * pauses background music. Closing destroys the component, so the next open builds a fresh one,
 * and pages steer the view through messages whose path is close, back or reload.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WebViewManager : SingletonMonoBehaviour<WebViewManager>
{
	public GameObject webPanel;
	private UniWebView _webView;
	public Text webViewTitle;
	public static string MivanixServerPath = "http://www.studio.example/ojipockle/";
	
	//クレジット
	public void OpenCredit(){
		OpenURL(MivanixServerPath+"Webview/credit",SystemManager.Instance.StringTranslationText("クレジット","CREDIT","CREDIT","CREDIT"));
	}
	
	//新着・アップデート情報を表示
	public void OpenNewInfo(){
		OpenURL(MivanixServerPath+"Webview/newinfo",SystemManager.Instance.StringTranslationText("新着情報","NEWS","新到信息","NEWS"));
	}
	
	//操作説明
	public void OpenHelp_Room(){
		OpenURL(MivanixServerPath+"Webview/help_room",SystemManager.Instance.StringTranslationText("操作説明","CONTROL YOURSELF","控制方式","CONTROL YOURSELF"));
	}
	
	//Mivanixホームページ
	public void OpenMivanixSite(){
		OpenURL("http://www.studio.example/","Mivanix");
	}

	
	//指定したURLをオープン
	public void OpenURL(string _url,string _title){

		// The banner ad is hidden only when the active scene is named Main.
		if(SceneManager.GetActiveScene().name=="Main"){
			AdManager.Instance.HideBanner();
		}

		webViewTitle.text = _title;
		webPanel.SetActive(true);
		
		// An existing UniWebView found here is reused as is; callbacks are registered only on a
		// component added by this method.
		_webView = GetComponent<UniWebView>();
		//UniWebViewがない場合
		if ( _webView == null ){
			//追加
			_webView = gameObject.AddComponent<UniWebView>();
			//必要な機能をデリゲートに登録
			_webView.OnReceivedMessage += OnReceivedMessage;
			_webView.OnLoadComplete += OnLoadComplete;
			_webView.OnWebViewShouldClose += OnWebViewShouldClose;
			_webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
		}
		
		//文書をロード
		_webView.url = _url;
		//ロード
		_webView.Load();
		//リロード
		_webView.Reload();
		SoundManager.Instance.PauseBGM();
	}
	
	//WebViewを閉じる関数
	public void CloseWebView(){
		webPanel.SetActive(false);
		if (_webView)
		{
			//消す
			_webView.Hide();
			Destroy(_webView);
			_webView = null;
		}
		SoundManager.Instance.PauseBGM();
	}
	
	//外部URLへ飛ばす場合はこの関数
	public void MoveURL(string _url){
		// Opens the address through the platform's own handler, without the panel or web view.
		Application.OpenURL(_url);
	}
	
	//指定したURLのオープンが成功した場合にコールバック
	private void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
		if (success) {
			//表示
			webView.Show();
		} else {
			//オープンが失敗した場合
			Debug.Log("ウェブビューが表示できません: " + errorMessage);
		}
	}
	
	//クローズ可能コールバック。falseで閉じない
	private bool OnWebViewShouldClose(UniWebView webView) {
		webPanel.SetActive(false);
		// The panel hides for any view, but only the current view may close, and it is released
		// here.
		if (webView == _webView) {
			_webView = null;
			// Resumes the music OpenURL paused, as CloseWebView does.
			SoundManager.Instance.PauseBGM();
			return true;
		}
		return false;
	}
	
	//ステータスバーの表示コールバック
	private UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			//iPad機種判定によるウェブビュー表示領域
			if(SystemInfo.deviceModel.Contains("iPad")){
				// Top inset is 74 on iPads and on every non-iOS platform, and 37 on other iOS
				// devices.
				return new UniWebViewEdgeInsets(74, 0, 0, 0);
			}else{
				return new UniWebViewEdgeInsets(37, 0, 0, 0);
			}
		}else{
			return new UniWebViewEdgeInsets(74, 0, 0, 0);
		}
	}

    //メッセージで動きを指定するサンプル
    private void OnReceivedMessage(UniWebView webView, UniWebViewMessage message) {
        Debug.Log(message.rawMessage);
        switch(message.path)
        {
        	//指定対象のURLを閉じる
        case "close":
            CloseWebView();
            break;
            
            //WEBを前ページリンクに戻す
        case "back":
            _webView.GoBack();
            break;

        case "deletecache":
            // The deletecache and showeveryplay messages are accepted but do nothing.
            break;

            //指定対象遷移先のURLのWEBページをリロードする
        case "reload":
            _webView.Reload();
            break;

        case "showeveryplay":
            break;
        }
    }
}
