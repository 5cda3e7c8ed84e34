/*
 * At start, for the en, tw or cn language stored under KEY_LANGUAGE, swaps the Image sprite for
 * the English one and resizes it. Any other stored value leaves the image as it is.
 */
using UnityEngine;

public class LocalizeImage : MonoBehaviour
{
    public Sprite englishImage;

    // Use this for initialization
    void Start()
    {
        switch (PlayerPrefs.GetInt("KEY_LANGUAGE"))
        {
            //2は英語
            case (int)Constant.Language.en:
            case (int)Constant.Language.tw:
            case (int)Constant.Language.cn:
                // With no sprite assigned the image is left alone; SetNativeSize matches the rect
                // to the new sprite.
                if (englishImage)
                {
                    GetComponent<UnityEngine.UI.Image>().sprite = englishImage;
                    GetComponent<UnityEngine.UI.Image>().SetNativeSize();
                }
                break;
        }
    }
}
