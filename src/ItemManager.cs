/*
 * Runs the item window for two items, a compass and a wand, whose rank (0 to 3), use count and
 * first-use flag are kept in PlayerPrefs. ShowItemWindow reads those keys to tint and skin the two
 * buttons. SelectCompass and SelectWand then either use the item at once, spend one of a limited
 * number of free uses, or open the exchange confirmation. The Confirm methods record the pending
 * item in choiceItemNo, which PushYesBtn reads to charge points through DataManager before using
 * the item. RandamMaigic rolls one wand effect that changes time speed or pockle size, or spawns
 * food.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemManager : SingletonMonoBehaviour<ItemManager>
{
    public GameObject CompassObj;
    public GameObject ItemWindow;
    public GameObject BtnItemCompass;
    public GameObject BtnItemWand;
    public Sprite Compass1;
    public Sprite Compass2;
    public Sprite Compass3;
    public Sprite Compass1_en;
    public Sprite Compass2_en;
    public Sprite Compass3_en;
    public Sprite Wand1;
    public Sprite Wand2;
    public Sprite Wand3;
    public Sprite Wand1_en;
    public Sprite Wand2_en;
    public Sprite Wand3_en;
    public GameObject ConfirmExchnage;
    public GameObject NovelPanel;
    public GameObject RainbowScreen;

    public Material compass_mat_normal;
    public Material compass_mat_silver;
    public Material compass_mat_gold;

    /// <summary>
    /// Pending exchange: 1 is the 50pt compass and 2 is the 500pt wand. Confirm50ptCompass or
    /// Confirm500ptWand sets it before the confirm panel opens, and PushYesBtn reads it. With any
    /// other value, Yes only closes the panel.
    /// </summary>
    private int choiceItemNo;

    /// <summary>
    /// Acts as a toggle: a second call while the window is open just hides it. Opening rebuilds
    /// both buttons from the stored ranks every time, so a rank bought since the last opening shows
    /// up.
    /// </summary>
    public void ShowItemWindow()
    {
        if (ItemWindow.activeSelf == true)
        {
            HideItemWindow();
        }
        else
        {
            SoundManager.Instance.PlaySE(SoundManager.Instance.SE_sendMessage);
            // An open movie window is closed first: ShowMovieWindow toggles it.
            if (MainScript.Instance.MovieWindow.activeSelf == true)
            {
                AdManager.Instance.ShowMovieWindow();
            }
            iTween.ScaleFrom(ItemWindow, iTween.Hash("x", 0.5, "y", 0.5, "easeType", "easeOutBack", "time", 0.4f));
            int compassRank = PlayerPrefs.GetInt("KEY_COMPASS_RANK");
            int wandRank = PlayerPrefs.GetInt("KEY_WAND_RANK");
            Color32 colorBrightType = new Color32(255, 255, 255, 255);
            Color32 colorDarkType = new Color32(124, 124, 124, 255);
            // Both buttons are reset to full brightness first, so a dark tint set while a rank was
            // 0 does not stay after the rank rises.
            BtnItemCompass.GetComponent<Image>().color = colorBrightType;
            BtnItemWand.GetComponent<Image>().color = colorBrightType;
            // Rank 0 dims the button and keeps its current sprite. Ranks 1 to 3 swap in the
            // matching sprite, choosing the Japanese or the _en variant from KEY_LANGUAGE. Any
            // other value leaves the button bright and unchanged.
            switch (compassRank)
            {
                case 0:
                    BtnItemCompass.GetComponent<Image>().color = colorDarkType;
                    break;
                case 1:
                    if (PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja)
                        BtnItemCompass.GetComponent<Image>().sprite = Compass1;
                    else
                        BtnItemCompass.GetComponent<Image>().sprite = Compass1_en;
                    break;
                case 2:
                    if (PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja)
                        BtnItemCompass.GetComponent<Image>().sprite = Compass2;
                    else
                        BtnItemCompass.GetComponent<Image>().sprite = Compass2_en;
                    break;
                case 3:
                    if (PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja)
                        BtnItemCompass.GetComponent<Image>().sprite = Compass3;
                    else
                        BtnItemCompass.GetComponent<Image>().sprite = Compass3_en;
                    break;
            }

            switch (wandRank)
            {
                case 0:
                    BtnItemWand.GetComponent<Image>().color = colorDarkType;
                    break;
                case 1:
                    if (PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja)
                        BtnItemWand.GetComponent<Image>().sprite = Wand1;
                    else
                        BtnItemWand.GetComponent<Image>().sprite = Wand1_en;
                    break;
                case 2:
                    if (PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja)
                        BtnItemWand.GetComponent<Image>().sprite = Wand2;
                    else
                        BtnItemWand.GetComponent<Image>().sprite = Wand2_en;
                    break;
                case 3:
                    if (PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja)
                        BtnItemWand.GetComponent<Image>().sprite = Wand3;
                    else
                        BtnItemWand.GetComponent<Image>().sprite = Wand3_en;
                    break;
            }

            //使用回数のみの表示を行う
            if (compassRank == 2)
            {
                // Only rank 2 shows a count of remaining free uses. For example,
                // KEY_COMPASS_USECOUNT = 2 gives 5 - 2 = "3".
                BtnItemCompass.transform.FindChild("Number").GetComponent<Text>().enabled = true;
                BtnItemCompass.transform.FindChild("Number").GetComponent<Text>().text = (5 - PlayerPrefs.GetInt("KEY_COMPASS_USECOUNT")) + "";
            }
            else
            {
                BtnItemCompass.transform.FindChild("Number").GetComponent<Text>().enabled = false;
            }
            if (wandRank == 2)
            {
                BtnItemWand.transform.FindChild("Number").GetComponent<Text>().enabled = true;
                // The wand allows 3 free uses, so a use count of 1 shows "2".
                BtnItemWand.transform.FindChild("Number").GetComponent<Text>().text = (3 - PlayerPrefs.GetInt("KEY_WAND_USECOUNT")) + "";
            }
            else
            {
                BtnItemWand.transform.FindChild("Number").GetComponent<Text>().enabled = false;
            }


            ItemWindow.SetActive(true);
        }
    }

    public void HideItemWindow()
    {
        ItemWindow.SetActive(false);

    }

    void HideConfirmWindow()
    {
        ConfirmExchnage.SetActive(false);
        NovelPanel.SetActive(false);
    }

    /// <summary>
    /// Nothing happens while a compass is already shown; that case displays text 196 to 197 and
    /// closes the window. Otherwise the stored rank decides: rank 0 shows text and closes, rank 1
    /// gives one free use and then costs 50pt, rank 2 gives limited free uses, and rank 3 uses the
    /// compass with no cost or limit.
    /// </summary>
    public void SelectCompass()
    {
        if (CompassObj.activeSelf == false)
        {
            int compassRank = PlayerPrefs.GetInt("KEY_COMPASS_RANK");
            switch (compassRank)
            {
                case 0:
                    TextManager.Instance.DisplayText(190, 190);
                    HideItemWindow();
                    break;
                case 1:
                    // KEY_COMPASS_FIRST equal to 1 marks the single free rank-1 use. Every later
                    // rank-1 selection goes to the 50pt confirmation.
                    if(PlayerPrefs.GetInt("KEY_COMPASS_FIRST") == 1)
                    {
                        UseCompass(1);
                        // The free use is consumed only when pockles are present. When
                        // pockleValueNow is 0, UseCompass shows text instead of a compass, and the
                        // flag stays at 1 for the next try.
                        if(PockleManager.Instance.pockleValueNow != 0)
                        {
                            PlayerPrefs.SetInt("KEY_COMPASS_FIRST", 0);
                        }
                    }
                    else
                    {
                        Confirm50ptCompass();
                    }
                    break;
                case 2:
                    ConfirmFreeCompass();
                    break;
                case 3:
                    UseCompass(3);
                    break;

            }
        }
        else
        {
            TextManager.Instance.DisplayText(196, 197);
            HideItemWindow();
        }
    }

    /// <summary>
    /// Sets choiceItemNo before the panel opens, so that PushYesBtn knows to charge 50 points and
    /// call UseCompass. The item window is closed so that the confirmation replaces it.
    /// </summary>
    void Confirm50ptCompass()
    {
        choiceItemNo = 1;
        HideItemWindow();
        ConfirmExchnage.SetActive(true);
        ConfirmExchnage.transform.FindChild("PriceText").GetComponent<Text>().text = "50pt";
        if (PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja)
            ConfirmExchnage.transform.FindChild("Item").GetComponent<Image>().sprite = Compass1;
        else
            ConfirmExchnage.transform.FindChild("Item").GetComponent<Image>().sprite = Compass1_en;
        TextManager.Instance.DisplayText(202, 203);

    }

    void ConfirmFreeCompass()
    {
        // Once five free uses are spent, rank 2 falls back to the same 50pt exchange as rank 1.
        if (PlayerPrefs.GetInt("KEY_COMPASS_USECOUNT") >= 5)
        {
            Confirm50ptCompass();
        }
        else
        {
            // The counter rises only when a pockle exists, matching UseCompass, which shows
            // nothing without one. A selection with no pockles therefore does not use up a free
            // use.
            if(PockleManager.Instance.pockleValueNow != 0)
            {
                DataManager.Instance.Add_Compass_UseCount();
            }
            UseCompass(2);
        }
    }


    /// <summary>
    /// Does nothing visible if the compass is already active. Without pockles it only displays text
    /// 200 to 201. The item window closes in every case.
    /// </summary>
    public void UseCompass(int rank)
    {
        if (CompassObj.activeSelf == false)
        {
            if(PockleManager.Instance.pockleValueNow != 0)
            {
                // The compass is aimed at the first entry of active_ossans before it is activated.
                CompassObj.GetComponent<PointToPockle>().targetPockle = PockleManager.Instance.active_ossans[0];
                CompassObj.SetActive(true);
                // The material is chosen from the stored KEY_COMPASS_RANK: normal, silver or gold
                // for ranks 1, 2 and 3. Any other rank keeps the current material.
                switch (PlayerPrefs.GetInt("KEY_COMPASS_RANK"))
                {
                    case 1:
                        CompassObj.GetComponent<Renderer>().material = compass_mat_normal;
                        break;
                    case 2:
                        CompassObj.GetComponent<Renderer>().material = compass_mat_silver;
                        break;
                    case 3:
                        CompassObj.GetComponent<Renderer>().material = compass_mat_gold;
                        break;
                }


                SoundManager.Instance.PlaySE(SoundManager.Instance.SE_level_up);
            }
            else
            {
                TextManager.Instance.DisplayText(200, 201);
            }
        }
        HideItemWindow();
    }

    /// <summary>
    /// A wand can be chosen only when TimeManager.magicalTimeNo is 0. TimeManager is read from this
    /// same GameObject. Ranks follow the compass pattern, but the paid exchange costs 500pt and
    /// rank 2 allows three free uses.
    /// </summary>
    public void SelectWand()
    {
        if (GetComponent<TimeManager>().magicalTimeNo == 0)
        {
            int wandRank = PlayerPrefs.GetInt("KEY_WAND_RANK");
            switch (wandRank)
            {
                case 0:
                    TextManager.Instance.DisplayText(190, 190);
                    HideItemWindow();
                    break;
                case 1:
                    if(PlayerPrefs.GetInt("KEY_WAND_FIRST") == 1)
                    {
                        UseWand(1);
                        // Unlike the compass, the first-use flag is cleared whatever the pockle
                        // count is.
                        PlayerPrefs.SetInt("KEY_WAND_FIRST", 0);
                    }
                    else
                    {
                        Confirm500ptWand();
                    }
                    break;
                case 2:
                    ConfirmFreeWand();
                    break;
                case 3:
                    UseWand(3);
                    break;
            }
        }
        else
        {
            //魔法の時間ですでに魔法を使っています
            TextManager.Instance.DisplayText(198, 199);
            HideItemWindow();
        }
    }

    void Confirm500ptWand()
    {
        choiceItemNo = 2;
        HideItemWindow();
        ConfirmExchnage.SetActive(true);
        ConfirmExchnage.transform.Find("PriceText").GetComponent<Text>().text = "500pt";
        if (PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja)
            ConfirmExchnage.transform.Find("Item").GetComponent<Image>().sprite = Wand1;
        else
            ConfirmExchnage.transform.Find("Item").GetComponent<Image>().sprite = Wand1_en;
        TextManager.Instance.DisplayText(204, 205);
    }

    void ConfirmFreeWand()
    {
        // After three free uses, rank 2 goes to the 500pt exchange.
        if (PlayerPrefs.GetInt("KEY_WAND_USECOUNT") >= 3)
        {
            Confirm500ptWand();
        }
        else
        {
            // The count is increased before the wand is used, with no pockle check.
            DataManager.Instance.Add_Wand_UseCount();
            UseWand(2);
        }
    }
    
    /// <summary>
    /// Every rank takes the same path here: pause the BGM, show text 206 to 209, and close the
    /// window. The visible effect comes from RainbowMagic and RandamMaigic.
    /// </summary>
    public void UseWand(int rank)
    {
        // BGM is paused while the wand text is shown; RandamMaigic's PauseBGM, a toggle, resumes it
        // when the effect starts.
        SoundManager.Instance.PauseBGM();
        TextManager.Instance.DisplayText(206, 209);
        HideItemWindow();
    }


    /// <summary>
    /// Shows the rainbow overlay with a sound; RandamMaigic hides the overlay again.
    /// </summary>
    public void RainbowMagic()
    {
        RainbowScreen.SetActive(true);
        SoundManager.Instance.PlaySE(SoundManager.Instance.SE_god);
    }

    /// <summary>
    /// Rolls one wand effect. Several cases share the same outcome to weight the draw.
    /// </summary>
    void RandamMaigic()
    {
        RainbowScreen.SetActive(false);
        SoundManager.Instance.PauseBGM();

        int randomRange;
        switch (PlayerPrefs.GetInt("KEY_WAND_RANK"))
        {
            case 3:
                randomRange = 16;
                break;
            default:
                randomRange = 11;
                break;
        }

        // Random.Range with ints excludes the upper bound. At rank 3 the roll is 1 to 15; at other
        // ranks it is 1 to 10. Results 11 to 15, the 100-food or shrink case and the big scale of
        // 20, can therefore come only at rank 3.
        switch (Random.Range(1, randomRange))
        {
            case 1:
            case 6:
            case 7:
            case 9:
                // At level 4 or above this roll spawns 50 food. Below that it falls back to the
                // same enlarge effect as cases 5, 10 and 15.
                if (DataManager.Instance.level >= 4)
                {
                    TextManager.Instance.DisplayText(210, 212);
                    MagicFood(50);
                }
                else
                {
                    GetComponent<TimeManager>().UpdateMagicalTime((int)Constant.MagicalTime.small);
                    TextManager.Instance.DisplayText(228, 232);
                    MagicScale(5.0f);
                }
                break;

            //動きがゆっくりになる
            case 2:
                GetComponent<TimeManager>().UpdateMagicalTime((int)Constant.MagicalTime.extreme_night);
                TextManager.Instance.DisplayText(216, 219);
                MagicTimeSpeed(0.5f);
                break;

            //動きが早くなる
            case 3:
            case 8:
            case 14:
                GetComponent<TimeManager>().UpdateMagicalTime((int)Constant.MagicalTime.extreme_daytime);
                TextManager.Instance.DisplayText(220, 223);
                MagicTimeSpeed(3f);
                break;

            //出てくるポックルが一段階小さくなる
            case 4:
                GetComponent<TimeManager>().UpdateMagicalTime((int)Constant.MagicalTime.extreme_small);
                TextManager.Instance.DisplayText(224, 227);
                MagicScale(0.4f);
                break;

            //出てくるポックルが一段階大きくなる
            case 5:
            case 10:
            case 15:
                GetComponent<TimeManager>().UpdateMagicalTime((int)Constant.MagicalTime.small);
                TextManager.Instance.DisplayText(228, 232);
                MagicScale(5f);
                break;

            // At level 4 or above this gives 100 food. Below that it gives the shrink effect of
            // case 4.
            case 11:
            case 13:
                if (DataManager.Instance.level >= 4)
                {
                    TextManager.Instance.DisplayText(213, 215);
                    MagicFood(100);
                }
                else
                {
                    GetComponent<TimeManager>().UpdateMagicalTime((int)Constant.MagicalTime.extreme_small);
                    TextManager.Instance.DisplayText(224, 227);
                    MagicScale(0.4f);
                }
                break;

            // The largest scale, 20, is reachable only at rank 3, because 12 is past the rank 1
            // and 2 range of 1 to 10.
            case 12:
                GetComponent<TimeManager>().UpdateMagicalTime((int)Constant.MagicalTime.big);
                TextManager.Instance.DisplayText(235, 237);
                MagicScale(20.0f);
                break;
        }
    }

    public void PushNoBtn()
    {
        HideConfirmWindow();
    }

    /// <summary>
    /// Closes the confirmation first, then acts on choiceItemNo. A shortfall of points only shows
    /// text 193 to 194, and nothing is deducted.
    /// </summary>
    public void PushYesBtn()
    {
        HideConfirmWindow();
        switch (choiceItemNo)
        {
            case 1:
                // With no pockles, the 50pt compass is refused before any points are checked, so
                // nothing is charged.
                if(PockleManager.Instance.pockleValueNow != 0)
                {
                    if (DataManager.Instance.nowPoint >= 50)
                    {
                        UseCompass(1);
                        // Points are removed after UseCompass. RenewPointInfo then refreshes the
                        // displayed total.
                        DataManager.Instance.RemovePoint(50);
                        DataManager.Instance.RenewPointInfo();
                    }
                    else
                    {
                        //交換に必要なポイントが足りないとき
                        TextManager.Instance.DisplayText(193, 194);
                    }
                }
                else
                {
                    // IsShowingText is reset right before DisplayText, because the confirmation
                    // had already put text up through DisplayText(202, 203).
                    TextManager.Instance.IsShowingText = false;
                    TextManager.Instance.DisplayText(200, 201);
                }
                break;

            case 2:
                // The wand exchange checks only the point balance; it has no pockle condition.
                if (DataManager.Instance.nowPoint >= 500)
                {
                    UseWand(1);
                    DataManager.Instance.RemovePoint(500);
                    DataManager.Instance.RenewPointInfo();
                    SoundManager.Instance.PlaySE(SoundManager.Instance.SE_level_up);
                    
                }
                else
                {
                    //交換に必要なポイントが足りないとき
                    TextManager.Instance.DisplayText(193, 194);
                }
                break;
        }
    }
    

    /// <summary>
    /// Applies one factor to the camera's timeSpeed, to Unity's Time.timeScale and to the BGM pitch
    /// together. For example, 0.5 halves game time and lowers the music, and 3 triples both.
    /// </summary>
    public void MagicTimeSpeed(float value)
    {
        Camera.main.GetComponentInParent<MoveCamera>().timeSpeed = value;
        Time.timeScale = value;
        SoundManager.Instance.audioBGM.pitch = value;
    }

    /// <summary>
    /// Sets the scale that PockleManager stores in pockleScale. The rolls use 0.4 to shrink, 5 to
    /// enlarge and 20 for the largest size.
    /// </summary>
    public void MagicScale(float value)
    {
            PockleManager.Instance.pockleScale = value;
    }

    /// <summary>
    /// Hands the food amount, 50 or 100 from RandamMaigic, to TimeManager.CreateFood on this
    /// GameObject.
    /// </summary>
    public void MagicFood(int value)
    {
        GetComponent<TimeManager>().CreateFood(value);
    }

}
