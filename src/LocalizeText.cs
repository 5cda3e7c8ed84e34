/*
 * At start, replaces the UI Text content with the English, Traditional or Simplified Chinese text
 * chosen by the KEY_LANGUAGE preference. Each language can also override the font size. Any other
 * stored value keeps the text and size set on the component.
 */
using UnityEngine;

public class LocalizeText : MonoBehaviour
{

    [Multiline]
    public string englishText;
    public int englishFontSize;

    [Multiline]
    public string tiwaniseText;
    public int tiwaniseFontSize;

    [Multiline]
    public string chineseText;
    public int chineseFontSize;
    // Use this for initialization
    void Start()
    {
        switch (PlayerPrefs.GetInt("KEY_LANGUAGE"))
        {
            //2は英語
            case (int)Constant.Language.en:
                GetComponent<UnityEngine.UI.Text>().text = englishText;
                // A font size of 0 means keep the component's own size; the same rule applies to
                // each language below.
                if (englishFontSize != 0)
                {
                    GetComponent<UnityEngine.UI.Text>().fontSize = englishFontSize;
                }
                break;

            //3は繁体字
            case (int)Constant.Language.tw:
                GetComponent<UnityEngine.UI.Text>().text = tiwaniseText;
                if (tiwaniseFontSize != 0)
                {
                    GetComponent<UnityEngine.UI.Text>().fontSize = tiwaniseFontSize;
                }
                break;
            //4は簡体字
            case (int)Constant.Language.cn:
                GetComponent<UnityEngine.UI.Text>().text = chineseText;
                if (chineseFontSize != 0)
                {
                    GetComponent<UnityEngine.UI.Text>().fontSize = chineseFontSize;
                }
                break;
        }
    }
}
