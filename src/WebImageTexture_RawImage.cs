/*
 * Loads a rotating title-screen banner from the server. A coroutine fetches how many entries exist
 * and advances a saved index with wraparound. It then loads that entry's PNG into the RawImage and
 * its link text into URL, which MoveURL opens. Any request error ends the coroutine and skips the
 * later steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WebImageTexture_RawImage : SingletonMonoBehaviour<WebImageTexture>
{
    public static string MivanixServerPath = "https://content.example/ojipockle/";

    WWW www_value;
    WWW www_png;
    WWW www_html;
    [ReadOnly]
    public int no;
    [ReadOnly]
    public string URL;

    /// <summary>
    ///いくつあるか
    /// </summary>
    IEnumerator Start()
    {
        //いくつあるか
        int value = 0;
        using (www_value = new WWW(MivanixServerPath + "TitleBtn/value.html"))
        {
            yield return www_value;

            if (!string.IsNullOrEmpty(www_value.error))
            {
                yield break;
            }
            else
            {
                // The body must be a bare integer, because int.Parse throws on anything else.
                value = int.Parse(www_value.text);
            }
        }
        //0なら終了
        if (value == 0)
        {
            yield break;
        }

        //前回の番号を取得し、順番にならべる
        if (PlayerPrefs.HasKey("TITLE_NEWS_NO"))
        {
            no = PlayerPrefs.GetInt("TITLE_NEWS_NO");
        }
        // The index starts at 0 when nothing is saved, so the first run shows entry 1. With value
        // 3, a saved 3 becomes 4 and wraps to 1.
        no++;
        if (no > value)
        {
            no = 1;
        }
        // The index is saved before the image request, so a failed download still advances the
        // next visit.
        PlayerPrefs.SetInt("TITLE_NEWS_NO", no);

        using (www_png = new WWW(MivanixServerPath + "TitleBtn/img" + no + ".png"))
        {
            yield return www_png;
            if (!string.IsNullOrEmpty(www_png.error))
            {
                yield break;
            }
            else
            {
                // 直接RawEmageにセットする
                var rawImage = GetComponent<UnityEngine.UI.RawImage>();
                rawImage.texture = www_png.textureNonReadable;
                rawImage.SetNativeSize();

                // Scales the native-size image by 256/300, about 0.853, so a 300-pixel-wide image
                // shows 256 wide.
                float _scale = 256f / 300f;
                rawImage.rectTransform.localScale = new Vector2(_scale, _scale);

                Destroy(www_png.textureNonReadable);
                Destroy(www_png.texture);
            }
        }

        using (www_html = new WWW(MivanixServerPath + "TitleBtn/url" + no + ".html"))
        {
            yield return www_html;
            if (!string.IsNullOrEmpty(www_html.error))
            {
                yield break;
            }
            else
            {
                URL = www_html.text;
            }
        }
    }

    public void MoveURL()
    {
        if (URL != string.Empty)
        {
            Application.OpenURL(URL);
        }
    }
}
