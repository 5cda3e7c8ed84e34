using UnityEngine;
using System.Collections;

public class AdSwitch : MonoBehaviour {
  public string text_ad;
  private string url_ad = "https://www.adserver.example/ojipockle/Ad/iOS";
  private string url_android_ad = "https://www.adserver.example/ojipockle/Ad/Android";

  // Start is called before the first frame update
  IEnumerator Start () {
#if UNITY_IOS
    WWW www_ad = new WWW (url_ad);
#else
    WWW www_ad = new WWW (url_android_ad);
#endif
    // Start runs as a coroutine, and this yield waits for the download before the text is read.
    yield return www_ad;
    // 広告トグルスイッチ番号の取得
    text_ad = www_ad.text;
    // 番号が異なる場合、アプリ内での切り替え処理も行う
    if (www_ad.error == null && PlayerPrefs.GetString("AD_SWITCH") != text_ad){
      // The value is written only when the download succeeded and its text differs from the stored one.
      PlayerPrefs.SetString("AD_SWITCH", text_ad);
      Debug.Log("広告番号は" + text_ad);
    }
  }
}
