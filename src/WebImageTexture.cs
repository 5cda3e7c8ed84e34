/*
 * A coroutine fetches a promo image and link from a server, waiting for each request in turn. It
 * stops early unless the switch page reads "on". It then reads a count and picks a random ad
 * number. It loads that number's image, from a Japanese or English folder, onto the renderer's
 * material and stores the matching link text in URL.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// テレビの宣伝用素材サーバーから画像データを取ってくるスクリプト
/// </summary>
public class WebImageTexture : SingletonMonoBehaviour<WebImageTexture>
{
	string MivanixServerPath = "https://tvscreen.example/ojipockle/";

	/// <summary> 画像ファイルのパス（テレビ宣伝用素材サーバー） </summary>
	[ReadOnly]
	public string img_path;
	
	/// <summary> URLのパス（テレビ宣伝用素材サーバー） </summary>
	[ReadOnly]
	public string url_path;
	
	/// <summary>
	/// 各ファイルのデータをダウンロードしてくるクラス
	/// </summary>
	public WWW tv_img, tv_url, switch_url, number_url;

	/// <summary> URL </summary>
	[ReadOnly]
	public string URL;
	
	[ReadOnly]
	public int adNo;
	
	IEnumerator Start()
	{
		//スイッチを確認
		using(switch_url = new WWW(MivanixServerPath+"TVscreen/switch.html"))
		{
			yield return switch_url;
			// This is an exact match, so extra whitespace or a newline in the page stops the
			// coroutine.
			if(switch_url.text != "on") yield break;
		}
		
		//切替え最大値を取得
		int number = 1;
		using(number_url = new WWW(MivanixServerPath+"TVscreen/number.html"))
		{
			yield return number_url;
			number = int.Parse(number_url.text);
		}
		
		// The integer Range excludes its maximum, so number + 1 yields 1..number. For example,
		// number 3 gives 1, 2 or 3.
		adNo = Random.Range(1, number + 1);
		if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			img_path = MivanixServerPath+"TVscreen/tv_screen_android/img" + adNo + ".jpg";
			url_path = MivanixServerPath+"TVscreen/tv_screen_android/url" + adNo + ".html";
		}
		else
		{
			img_path = MivanixServerPath+"TVscreen/tv_screen_android_english/img" + adNo + ".jpg";
			url_path = MivanixServerPath+"TVscreen/tv_screen_android_english/url" + adNo + ".html";
		}
		
		// 画像をダウンロードする
		using(tv_img = new WWW(img_path))
		{
			yield return tv_img;
			// Each read of tv_img.texture makes a new texture, so it is read once.
			Texture2D texture = tv_img.texture;
			// On a failed download, the texture is destroyed and the material keeps its previous
			// texture.
			if(texture.isBogus())
			{
				Debug.Log ("画像をダウンロードできませんでした");
				Destroy(texture);
			}
			else
			{
				GetComponent<Renderer>().material.mainTexture = texture;
			}
		}
		
		using(tv_url = new WWW(url_path))
		{
			yield return tv_url;
			// URL stays at its previous value until this last request finishes.
			URL = tv_url.text;
		}
	}
		
}
