/*
 * Starts the title scene and handles the tap that leaves it. On the first tap, the language is
 * saved from the system language if none is saved yet. The transition animation then plays and the
 * banner is hidden. After one second, the scene changes: Tutorial when the saved play count is 0,
 * otherwise Main.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleScript : MonoBehaviour
{

    private int playCount;

    void Awake()
    {
        Debug.Log("タイトルのAwake");
        Application.targetFrameRate = 30;
        // The count is read once here, so the choice in TransitionScean uses the value saved when
        // the scene loaded.
        playCount = PlayerPrefs.GetInt("KEY_PLAY_COUNT");
    }

    void Start()
    {
        Debug.Log("タイトルのStart");

        //BGM鳴らす
        SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_title);

        //Adの呼び出し
        AdManager.Instance.ShowSmartBanner();
    }

    //遷移用のメゾット
    public void TransitionScean()
    {
        SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck3);

        if (!PlayerPrefs.HasKey("KEY_LANGUAGE"))
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Japanese:
                    PlayerPrefs.SetInt("KEY_LANGUAGE", (int)Constant.Language.ja);
                    break;
                case SystemLanguage.English:
                    PlayerPrefs.SetInt("KEY_LANGUAGE", (int)Constant.Language.en);
                    break;
                case SystemLanguage.ChineseTraditional:
                    PlayerPrefs.SetInt("KEY_LANGUAGE", (int)Constant.Language.tw);
                    break;
                case SystemLanguage.ChineseSimplified:
                    PlayerPrefs.SetInt("KEY_LANGUAGE", (int)Constant.Language.cn);
                    break;
                // Any system language other than these four falls back to English.
                default:
                    PlayerPrefs.SetInt("KEY_LANGUAGE", (int)Constant.Language.en);
                    break;
            }
        }

        StartCoroutine(TransitionManager.Instance.AnimTransition(false));
        //遷移する前に広告を非表示にする
        AdManager.Instance.HideBanner();
        //1秒後にシーン移動する
        if (playCount == 0)
        {
            // The play count is not raised on this path, so it stays 0 until another scene writes
            // it.
            Invoke("TransitionTutorial2", 1.0f);
        }
        else
        {
            playCount += 1;
            PlayerPrefs.SetInt("KEY_PLAY_COUNT", playCount);
            // Invoke finds the method by its string name, so renaming the private transition
            // methods breaks the scene change without a compile error.
            Invoke("TransitionMain2", 1.0f);
        }
    }

    private void TransitionTutorial2()
    {
        SceneManager.LoadScene("Tutorial");
    }

    private void TransitionMain2()
    {
        SceneManager.LoadScene("Main");
    }
}
