/*
 * Runs the collection screen. Start plays music, shows the banner, opens the character tab, hides
 * the detail panel and logo, and writes the percentage found. Tab buttons swap the character and
 * food scroll views. DisplayPockle opens a detail panel with a spawned model and localized text,
 * and DeletePockle closes it. Escape steps back through these states, and pockleNow tells whether
 * detail is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZukanScript : SingletonMonoBehaviour<ZukanScript>
{

    [ReadOnly]
    public GameObject pockleNow;//表示中のポックル
    public GameObject pockleModelData;//DisplayPocleに読み込ませる大元
    public GameObject DetailPanel;//ズームパネル

    public GameObject heartPt;
    public GameObject findPt;


    [ReadOnly]
    public int ossanNo;
    [ReadOnly]
    public string pockleName;

    public GameObject PictureLogo;

    public GameObject PockleScrollView;
    public GameObject FoodScrollView;
    public GameObject PockleTab; //tab上pockle
    public GameObject FoodTab;  //tab上food

    [ReadOnly]
    public string ScreenShotImagePath;

    int FoundValue = 0;
    public GameObject CompleteLevel;

    public GameObject PockleClearGroup;

    private void Awake()
    {
        Application.targetFrameRate = 60;
    }

    void Start()
    {
        Debug.Log("図鑑のStart");
        SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_zukan);
        AdManager.Instance.ShowBanner();
        ShowPockleScrollView(false);
        DetailPanel.SetActive(false);//ズーム前は当然DetailPanel見えない
        PictureLogo.SetActive(false);

        // Counts entries 1 through 36 whose stored value is above zero; index 0 is not checked.
        for (int j = 1; j <= 36; j++)//発見率を求めて充当
        {
            if (DataManager.Instance.pockleData[j] > 0)
            {
                FoundValue++;
            }
        }
        // Finding 18 entries gives 18/36f = 0.5, times 100, so "50%". Finding 35 gives 97.2, which
        // is truncated to "97%".
        CompleteLevel.GetComponent<Text>().text = (int)(FoundValue / 36f * 100) + "%";//普通にやるとだめ
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Checked first: while time is stopped, Escape takes a screenshot. Otherwise it closes
            // the detail view, then leaves the food tab, and only then changes to the Main scene.
            if (Time.timeScale == 0)//ズーム想定
            {
                ScreenShotManager.Instance.TakePicture();//ポーズ中に押すとスクリーンショットとる
            }
            else
            {
                if (pockleNow)
                {
                    DeletePockle();//Escapekeyでズーム戻り
                }
                else
                {
                    if (FoodScrollView.activeSelf)
                    {
                        ShowPockleScrollView(true);
                    }
                    else
                    {
                        SystemManager.Instance.ChangeScean("Main");
                    }
                }
            }
        }
    }

    public void ShowPockleScrollView(bool _sound)
    {
        if (_sound == true)SoundManager.Instance.PlaySE(SoundManager.Instance.SE_switch);
        // The back tab is drawn at alpha 200/255, about 0.78, and the front tab is fully opaque.
        UnityEngine.Color backTabColor = new UnityEngine.Color(1f, 1f, 1f, (200f / 255f));
        UnityEngine.Color frontTabColor = new UnityEngine.Color(1f, 1f, 1f, 1);
        PockleScrollView.SetActive(true);
        FoodScrollView.SetActive(false);
        PockleTab.GetComponent<Image>().color = frontTabColor;
        FoodTab.GetComponent<Image>().color = backTabColor;
        // Moving the front tab to last sibling draws it over the other. The front tab slides to x
        // -25 and the back tab to -15, each keeping its own y.
        PockleTab.transform.SetAsLastSibling();
        iTween.MoveTo(PockleTab, iTween.Hash("x", -25, "y", 20, "easeType", "easeOutQuint", "Time", 0.4, "islocal", true));
        iTween.MoveTo(FoodTab, iTween.Hash("x", -15, "y", -140, "easeType", "easeOutQuint", "Time", 0.4, "islocal", true));
    }

    public void ShowFoodScrollView(bool _sound)
    {
        if (_sound == true) SoundManager.Instance.PlaySE(SoundManager.Instance.SE_switch);
        UnityEngine.Color backTabColor = new UnityEngine.Color(1f, 1f, 1f, (200f / 255f));
        UnityEngine.Color frontTabColor = new UnityEngine.Color(1f, 1f, 1f, 1);
        PockleScrollView.SetActive(false);
        FoodScrollView.SetActive(true);
        PockleTab.GetComponent<Image>().color = backTabColor;
        FoodTab.GetComponent<Image>().color = frontTabColor;
        FoodTab.transform.SetAsLastSibling();
        iTween.MoveTo(PockleTab, iTween.Hash("x", -15, "y", 20, "easeType", "easeOutQuint", "Time", 0.4, "islocal", true));
        iTween.MoveTo(FoodTab, iTween.Hash("x", -25, "y", -140, "easeType", "easeOutQuint", "Time", 0.4, "islocal", true));
    }

    public void DisplayPockle(int No)
    {
        ossanNo = No;
        Debug.Log("ossanNo = " + ossanNo + "を表示");
        DetailPanel.SetActive(true);
        PockleScrollView.SetActive(false);

        //instantiate
        pockleNow = Instantiate(pockleModelData);
        // ChangeTex is looked up on this same object, so it must be attached here.
        GetComponent<ChangeTex>().SelectTextureFor2DCamera(pockleNow, ossanNo);
        pockleNow.transform.localEulerAngles = new Vector3(0, 180, 0);

        //object set
        pockleName = "No." + No + " " + GetPockleName(No);
        DetailPanel.transform.FindChild("BackFrame/PockleName/NameText").gameObject.GetComponent<Text>().text = pockleName;
        DetailPanel.transform.FindChild("BackFrame/BaseCaption/PockleCaptionText").gameObject.GetComponent<Text>().text = GetPockleCaption(No);
        // Heart is multiplied by 10 for display, so a Heart of 3 shows "30 pt". The row is indexed
        // directly by No in sheet 0.
        int pt = PockleFile.sheets[0].list[No].Heart * 10; //pocle数値定義
        heartPt.GetComponent<Text>().text = pt + " pt";
        findPt.GetComponent<Text>().text = DataManager.Instance.pockleData[No] + "";//オジさん数値定義

        // The tabs stay hidden while detail is open, and DeletePockle restores them.
        PockleTab.SetActive(false);//詳細を表示するのでtab消す
        FoodTab.SetActive(false);

    }
    public void DeletePockle()
    {
        // Does nothing when no model is shown, so repeated Escape presses have no further effect.
        if (pockleNow)
        {
            DetailPanel.SetActive(false);
            PockleScrollView.SetActive(true);
            Destroy(pockleNow);
            pockleNow = null;

            Debug.Log("削除");
            PockleTab.SetActive(true);
            FoodTab.SetActive(true);
        }
    }


    public string GetPockleName(int No)
    {
        string _name;
        switch (PlayerPrefs.GetInt("KEY_LANGUAGE"))
        {
            // The ja and tw settings share the Japanese name, and every other value uses English.
            case (int)Constant.Language.ja:
            case (int)Constant.Language.tw:
                _name = PockleFile.sheets[0].list[No].Name_Ja;
                break;
            default:
                _name = PockleFile.sheets[0].list[No].Name_En;
                break;
        }
        return _name;
    }
    public string GetPockleCaption(int No)
    {
        string caption;
        switch (PlayerPrefs.GetInt("KEY_LANGUAGE"))
        {
            case (int)Constant.Language.ja:
                caption = PockleFile.sheets[0].list[No].Caption_Ja;
                break;
            case (int)Constant.Language.en:
                caption = PockleFile.sheets[0].list[No].Caption_En;
                break;
            case (int)Constant.Language.tw:
                caption = PockleFile.sheets[0].list[No].Caption_Tw;
                break;
            case (int)Constant.Language.cn:
                caption = PockleFile.sheets[0].list[No].Caption_Cn;
                break;
            default:
                caption = PockleFile.sheets[0].list[No].Caption_En;
                break;
        }
        return caption;
    }

    public Entity_Pockle PockleFile;
}
