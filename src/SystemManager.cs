/*
 * App-wide helpers on a singleton: quitting, the quit panel with the banner ad, language and scene
 * switching, localized text, a UI hit test, and coroutines that pop up or fade UI. A scene change
 * plays a sound, does per-scene cleanup, unloads unused assets and starts the closing transition.
 * It loads the next scene one second later, after the 0.8 second transition fade. The language is
 * stored in PlayerPrefs under KEY_LANGUAGE and read again each time text is chosen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class SystemManager : SingletonMonoBehaviour<SystemManager>
{
	/// <summary>
	/// アプリケーション終了
	/// </summary>
	public void QuitApp()
	{
		Application.Quit();
	}

	/// <summary>
	/// アプリケーション終了パネルを表示
	/// </summary>
	public void OpenQuitAppPanel()
	{
		// Toggles the panel, so the same call opens and closes it; the banner is hidden while the
		// panel is open and shown again once it closes.
		MainScript.Instance.QuitAppPanel.SetActive(!MainScript.Instance.QuitAppPanel.activeSelf);

        // メイン画面の時にアプリ終了画面が出現しているときの処理
        if (MainScript.Instance.QuitAppPanel.activeSelf)
        {
            AdManager.Instance.HideBanner();
        }else{
            AdManager.Instance.ShowBanner();
        }
	}

	/// <summary>
	/// 言語切替
	/// </summary>
	public void ChangeLanguage( int no )
	{
		// Only a real change saves the choice and restarts from Title; picking the current
		// language does nothing, and with no saved key GetInt returns 0.
		if( PlayerPrefs.GetInt( "KEY_LANGUAGE" ) != no ){
			PlayerPrefs.SetInt("KEY_LANGUAGE", no);
			ChangeScean( "Title" );
		}
	}

	/// <summary>
	/// シーン切り替え
	/// </summary>
	/// <param name="_nextScean">変更先のシーン名</param>
	public void ChangeScean( string _nextScean )
	{
		// 選択音を再生
		SoundManager.Instance.PlaySE ( SoundManager.Instance.SE_sendMessage );

		// 現在のシーンで処理を変える
		string nextScene = _nextScean;
		// Asking for the scene that is already active returns here, after the select sound has
		// already played.
		if( nextScene == SceneManager.GetActiveScene().name ) return;

		switch (SceneManager.GetActiveScene().name) {
		case "Title":
			break;

		case "Tutorial":
			break;

		case "Main":

            // バナー広告を非表示
            AdManager.Instance.HideBanner();

			// ハート入れ物に入っているハートの数だけ
			Transform heartBox = TouchManager.Instance.HeartBox.transform;
            // Each child of the heart box adds one point and is made visible before the scene
            // unloads, so three children add three points.
            foreach (Transform childTransform in heartBox)
            {
				// ポイントを加算
				DataManager.Instance.AddPoint();

				// 入れ物を開いて表示
				childTransform.gameObject.SetActive( true );
			}

			break;

		case "Shop":
			break;

		case "Zukan":

            // バナー広告を非表示
            AdManager.Instance.HideBanner();
			break;
		}

		// 不要なアセットを開放する
		Resources.UnloadUnusedAssets();

		// トランジション
		StartCoroutine( TransitionManager.Instance.AnimTransition(false) );

		// 次のシーンを遅延表示
		StartCoroutine( LoadNextLevel( _nextScean ) );
	}

	/// <summary>
	/// 次のシーンを遅延読み込み
	/// </summary>
	/// <returns>The next level.</returns>
	public IEnumerator LoadNextLevel( string _scean )
	{
		// 1秒待つ
		yield return new WaitForSeconds(1.0f);

		// 次のシーンへ
		SceneManager.LoadScene( _scean );
	}

	/// <summary>
	/// 選択言語によって制御をかえる
	/// </summary>
	public string StringTranslationText( string jp, string en, string tw, string cn )
	{
		// エラー回避とデバック用に英語をデフォルトにしています
		string langText = en;

		// データから言語を取得して、合致する文章をセットする
		switch( PlayerPrefs.GetInt("KEY_LANGUAGE") )
		{
		case (int)Constant.Language.ja: // 日本語
			langText = jp;
			break;
		case (int)Constant.Language.en: // 英語
			langText = en;
			break;
		case (int)Constant.Language.tw: // 繁体字
			langText = tw;
			break;
		case (int)Constant.Language.cn: // 簡体字
			langText = cn;
			break;
		}

		// A stored value outside the four cases returns the English text set at the start.
		return langText;
	}

	/// <summary>
	/// UIの上にあるかどうかを調べる
	/// </summary>
	public static bool IsHitUI(){
		// Raycasts from the mouse position through every raycaster of the current EventSystem, and
		// any hit counts as over UI, so a scene needs an EventSystem.
		PointerEventData pointer =new PointerEventData(EventSystem.current);

		pointer.position = new Vector2( Input.mousePosition.x, Input.mousePosition.y);

		List<RaycastResult> result = new List<RaycastResult>();

		EventSystem.current.RaycastAll(pointer, result);

		return result.Count > 0;
	}

	/// <summary>
	/// UIをポップアップ
	/// </summary>
	public static void PopUpPanel( GameObject panel, bool _isOpen )
	{
		if(_isOpen){
			panel.SetActive(true);
			// ScaleFrom starts the panel at 0.8 scale and eases back to its set scale over 0.4
			// seconds with a slight overshoot.
			iTween.ScaleFrom( panel, iTween.Hash("x",0.8,"y",0.8,"z",0.8,"time",0.4,"easeType","easeOutBack"));// ポップする
		}else{
			panel.SetActive(false);
		}
	}

	/// <summary>
	/// 画像をフェードアウトする
	/// ロゴなどを表示動かす
	/// </summary>
	/// <param name="fadeTime">フェードアウトにかかる時間</param>
	/// <param name="waitTime">フェードアウトの少し前に使う、余韻の時間</param>
	public static IEnumerator FadeImage( GameObject imageObject, float fadeTime, float waitTime, bool display )
	{
		// The wait comes first, so the object keeps its previous state for waitTime seconds.
		yield return new WaitForSeconds (waitTime);

		Image image = imageObject.GetComponent<Image>();
		float time = 0;

		// 開いた状態にする
		imageObject.SetActive(true);

		// フェードイン
		if( display ){
			while(time <= fadeTime){
				// Alpha rises linearly with time/fadeTime, so fadeTime 2 at time 0.5 gives 0.25;
				// the last step can stop short, so alpha is set to 1 after the loop.
				image.color = new Color( image.color.r, image.color.g, image.color.b, Mathf.Lerp( 0f, 1f, time/fadeTime ));
				time += Time.deltaTime;
				yield return null;
			}
			image.color = new Color( image.color.r, image.color.g, image.color.b, 1f );
		}
		// フェードアウト
		else{
			while(time <= fadeTime){
				image.color = new Color( image.color.r, image.color.g, image.color.b, Mathf.Lerp( 1f, 0f, time/fadeTime ));
				time += Time.deltaTime;
				yield return null;
			}
			// 閉じた状態にする
			imageObject.SetActive(false);
			// The hidden image gets alpha 1 back, so it is opaque if it is later activated
			// directly.
			image.color = new Color( image.color.r, image.color.g, image.color.b, 1f );
		}
	}

	/// <summary>
	/// キャンバスグループをフェードアウトする
	/// </summary>
	/// <param name="fadeTime">フェードアウトにかかる時間</param>
	/// <param name="waitTime">フェードアウトの少し前に使う、余韻の時間</param>
	public static IEnumerator FadeCanvasGroup( CanvasGroup canvasGroup, float fadeTime, float waitTime, bool display )
	{
		yield return new WaitForSeconds (waitTime);

		float time = 0;
		canvasGroup.alpha = 0;

		// フェードイン
		if( display ){
			while(time <= fadeTime){
				canvasGroup.alpha = Mathf.Lerp( 0f, 1f, time/fadeTime );
				time += Time.deltaTime;
				yield return null;
			}
			canvasGroup.alpha = 1;
		}
		// フェードアウト
		else{
			while(time <= fadeTime){
				canvasGroup.alpha = Mathf.Lerp( 1f, 0f, time/fadeTime );
				time += Time.deltaTime;
				yield return null;
			}
			canvasGroup.alpha = 0;
		}
	}

	/// <summary>
	/// 画面を黒くフェードアウトする
	/// </summary>
	/// <param name="imageObject">フェードしたいブラックシート</param>
	/// <param name="fadeTime">フェードアウトにかかる時間</param>
	/// <param name="_clearValue">黒シートの最大透明度</param>
	/// <param name="display">true = フェードインする/ false = フェードアウト</param>
	public static IEnumerator FadeBlack( GameObject imageObject, float fadeTime, float _clearValue, bool display )
	{
		Image image = imageObject.GetComponent<Image>();
		float time = 0;

		// 開いた状態にする
		imageObject.SetActive(true);

		// フェードイン
		if( display ){
			while(time <= fadeTime ){
				// Darkens only up to _clearValue, so _clearValue 0.6 gives alpha 0.3 halfway; once
				// time passes fadeTime, alpha is fixed at _clearValue in that same frame.
				image.color = new Color( 0f, 0f, 0f, Mathf.Lerp( 0f, _clearValue, time/fadeTime ));

				time += Time.deltaTime;
				if( time > fadeTime ){
					// 黒は固定する
					image.color = new Color( 0f, 0f, 0f, _clearValue );
				}
				yield return null;
			}
		}
		// フェードアウト
		else{
			while(time <= fadeTime){
				image.color = new Color( 0f, 0f, 0f, Mathf.Lerp( _clearValue, 0f, time/fadeTime ));

				time += Time.deltaTime;
				yield return null;
			}
			// 閉じた状態にする
			imageObject.SetActive(false);

			image.color = new Color( 0f, 0f, 0f, 1f );
		}
	}
}
