/*
 * Keeps the player's save data in PlayerPrefs and mirrors the values used during play (points,
 * level, per-slot pockle states) in fields. Awake loads these or seeds defaults on a fresh save.
 * Update then moves the displayed point total toward the real one. AddLevel spends points, unlocks
 * slots, picks a new pockle and notifies other singletons in a fixed order. CheckDay resets the
 * daily counters when the local date changes, and many writes rely on the Save calls made on
 * pause, disable and quit to reach disk.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * -----セーブデータのキー------
 * MY_CODE  プレイヤーのコード
 * KEY_LANGUAGE  言語設定
 * TITLE_NEWS_NO  ニュース番号
 * KEY_DAY  日付データ
 * KEY_POINT  現在のポイント
 * KEY_LEVEL  現在のレベル
 * KEY_POCKLE_[n] ポケルデータ
 * KEY_NEWEST_POCKLE 最後に入手したポケルのNo
 * KEY_MAX_POCKLE 選べる最大数
 * AD_SWITCH  未使用
 * KEY_PURCHASE_USER  購入済みユーザー
 *   KEY_PLAY_COUNT  プレイ回数
 * KEY_RETURN_ENDHING  未使用
 * SETTING_BGM_VOLUME
 * SETTING_SE_VOLUME
 * KEY_REVIEW_USER  レビューに答えたか
 * KEY_COMPASS_RANK  コンパスを何回使うとレベルアップするか
 * KEY_COMPASS_FIRST  コンパスを初めて使ったか
 * KEY_COMPASS_USECOUNT  コンパスを使った回数
 * KEY_WAND_RANK  マジックワンドを何回使うとレベルアップするか
 * KEY_WAND_FIRST  ワンドを初めて使ったか
 * KEY_WAND_USECOUNT  マジックワンドを使った回数
 * KEY_MAGICAL_TIME  マジカルタイム中かどうか
 * KEY_COUNTUP  ポケルカウントアップの値を保存
 * lastTimeData  前回ゲームを閉じた時間
 * lastMagicalTimeData 前回マジカルタイムを行った時間
 * lastLevelUpTimeData 前回レベルアップをした時間
 * KEY_MORNING_MESSAGE_COUNT 朝のメッセージ　一日１回取得
 * KEY_NIGHT_MESSAGE_COUNT 夜のメッセージ　一日１回取得
 * KEY_LAST_CHOICE  最後に選んだポケル
 * KEY_CLEAR_GAME  ゲームクリアしているかどうか
 * KEY_CLEAR_AFTER_TEXT  この後の紹介文
 */

public class DataManager : SingletonMonoBehaviour<DataManager>
{
    /// <summary>
    /// PlayerPrefs key names. Changing any string value here leaves data saved under the old key
    /// unread, so existing players lose it.
    /// </summary>
    public const string MY_CODE = "MY_CODE";
    public const string KEY_LANGUAGE = "KEY_LANGUAGE";
    public const string TITLE_NEWS_NO = "TITLE_NEWS_NO";
    public const string KEY_DAY = "KEY_DAY";
    public const string KEY_POINT = "KEY_POINT";
    public const string KEY_LEVEL = "KEY_LEVEL";
    public const string AD_SWITCH = "AD_SWITCH";
    /// <summary>
    /// Prefix only: the slot number is appended, so slot 7 is stored under "KEY_POCKLE_7".
    /// </summary>
    public const string KEY_POCKLE_ = "KEY_POCKLE_";
    public const string KEY_NEWEST_POCKLE = "KEY_NEWEST_POCKLE";
    public const string KEY_MAX_POCKLE = "KEY_MAX_POCKLE";
    public const string KEY_PURCHASE_USER = "KEY_PURCHASE_USER";
    public const string KEY_PLAY_COUNT = "KEY_PLAY_COUNT";
    public const string KEY_RETURN_ENDHING = "KEY_RETURN_ENDHING";
    public const string SETTING_BGM_VOLUME = "SETTING_BGM_VOLUME";
    public const string SETTING_SE_VOLUME = "SETTING_SE_VOLUME";
    public const string KEY_REVIEW_USER = "KEY_REVIEW_USER";
    public const string KEY_COMPASS_RANK = "KEY_COMPASS_RANK";
    public const string KEY_COMPASS_FIRST = "KEY_COMPASS_FIRST";
    public const string KEY_COMPASS_USECOUNT = "KEY_COMPASS_USECOUNT";
    public const string KEY_WAND_RANK = "KEY_WAND_RANK";
    public const string KEY_WAND_FIRST = "KEY_WAND_FIRST";
    public const string KEY_WAND_USECOUNT = "KEY_WAND_USECOUNT";
    public const string KEY_MAGICAL_TIME = "KEY_MAGICAL_TIME";
    public const string KEY_COUNTUP = "KEY_COUNTUP";
    public const string lastTimeData = "lastTimeData";
    public const string lastMagicalTimeData = "lastMagicalTimeData";
    public const string lastLevelUpTimeData = "lastLevelUpTimeData";
    public const string lastMovieTimeData = "lastMovieTimeData";
    public const string KEY_MORNING_MESSAGE_COUNT = "KEY_MORNING_MESSAGE_COUNT";
    public const string KEY_NIGHT_MESSAGE_COUNT = "KEY_NIGHT_MESSAGE_COUNT";
    public const string KEY_LAST_CHOICE = "KEY_LAST_CHOICE";
    public const string KEY_CLEAR_GAME = "KEY_CLEAR_GAME";
    public const string KEY_CLEAR_AFTER_TEXT = "KEY_CLEAR_AFTER_TEXT";

    /// <summary>
    /// Each of these is expected to carry a Text component, which the Renew methods fetch on every
    /// call, except levelUpBtn, which is toggled with SetActive and may be left unassigned.
    /// </summary>
    public GameObject point_Text;
    public GameObject levelInfo;
    public GameObject nextPoint;
    public GameObject levelUpText;
    public GameObject levelUpBtn;

    /// <summary>
    /// Slot number of the last pockle chosen by SelectNewPockle. Awake treats a stored 0 as 1.
    /// </summary>
    [ReadOnly] public int NewestPockleNo;

    [ReadOnly] public int level;
    /// <summary>
    /// nowPoint is the real total and the saved one. instantPoint is the value on screen, which
    /// Update raises toward nowPoint a step per frame.
    /// </summary>
    [ReadOnly] public int nowPoint;
    [ReadOnly] public int instantPoint;
    /// <summary>
    /// Indexed by level for the cost of the next level-up. Level reaches 40, so this needs at least
    /// 41 entries or RenewLevelInfo throws at max level.
    /// </summary>
    [ReadOnly] public int[] maxPoint;
    /// <summary>
    /// Indexed 1 to 40, and index 0 is never used. Values seen in this class are: -100 not yet
    /// unlocked, -1 unlocked and waiting to be picked, 0 just picked by SelectNewPockle, and 1 or
    /// more, which RandamPockleNo counts as available.
    /// </summary>
    [ReadOnly] public int[] pockleData = new int[41];
    /// <summary>
    /// Holds the date as a yyyyMMdd integer after CheckDay runs.
    /// </summary>
    [ReadOnly] public int today;

    static bool created = false;

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh save lands on 0 here.
        NewestPockleNo = PlayerPrefs.GetInt(KEY_NEWEST_POCKLE);
        if (NewestPockleNo == 0)
        {
            NewestPockleNo = 1;
        }

        // Any slot with no saved key is seeded and written back. A fresh save starts with slot 1
        // at 1 and slots 2 to 40 at -100.
        for (int i = 1; i <= 40; i++)
        {
            if (PlayerPrefs.HasKey(KEY_POCKLE_ + i))
            {
                pockleData[i] = PlayerPrefs.GetInt(KEY_POCKLE_ + i);
            }
            else
            {
                if (i == 1)
                {
                    pockleData[1] = 1;
                    PlayerPrefs.SetInt(KEY_POCKLE_ + 1, 1);
                }
                else {
                    pockleData[i] = -100;
                    PlayerPrefs.SetInt(KEY_POCKLE_ + i, -100);
                }
            }
        }


        if (!PlayerPrefs.HasKey(KEY_LEVEL))
        {
            // Only writes the default; the value actually used is read back below.
            level = 1;
            PlayerPrefs.SetInt(KEY_LEVEL, 1);
        }
        if (!PlayerPrefs.HasKey(KEY_MAX_POCKLE))
        {
            PlayerPrefs.SetInt(KEY_MAX_POCKLE, 1);
        }
        if (!PlayerPrefs.HasKey(MY_CODE))
        {
            // Generated once per install; later launches keep the stored code.
            PlayerPrefs.SetString(MY_CODE, GenerateCode());
        }

        

        level = PlayerPrefs.GetInt(KEY_LEVEL);
        nowPoint = PlayerPrefs.GetInt(KEY_POINT);
        // Starting the display equal to the total stops Update from counting up from zero on every
        // launch.
        instantPoint = nowPoint;

        // サウンドのデータがなければ作成
        if (!PlayerPrefs.HasKey(SETTING_BGM_VOLUME))
        {
            // Volume defaults are written only when absent, so user settings survive restarts.
            PlayerPrefs.SetFloat(SETTING_BGM_VOLUME, 10f);
        }
        if (!PlayerPrefs.HasKey(SETTING_SE_VOLUME))
        {
            PlayerPrefs.SetFloat(SETTING_SE_VOLUME, 10f);
        }
    }

    void Update()
    {
        // Step size shrinks as the gap closes, and each step is smaller than the gap, so
        // instantPoint never overshoots. From 0 to 1500 it goes +100 until 500, then +10 until
        // 1400, then +1 to 1500. If nowPoint drops below instantPoint, nothing happens here;
        // RemovePoint snaps the display instead.
        if (instantPoint < nowPoint)
        {
            if (nowPoint - instantPoint > 1000)
            {
                instantPoint += 100;
            }
            else if (nowPoint - instantPoint > 100)
            {
                instantPoint += 10;
            }
            else {
                instantPoint += 1;
            }
            RenewPointInfo();
        }
    }

    // PointとLevelUpボタンの表示を更新
    public void RenewPointInfo()
    {
        point_Text.GetComponent<Text>().text = instantPoint + "pt";
        if (levelUpBtn)
        {
            // Shown only when the displayed (still animating) value reaches the cost, so the
            // button can appear a few frames after nowPoint already qualifies. It is also kept
            // hidden while TimeManager.magicalTimeNo is non-zero, and at level 40.
            if (instantPoint >= maxPoint[level] && GetComponent<TimeManager>().magicalTimeNo == 0)
            {
                levelUpBtn.SetActive(level <= 39);
            }
            else {
                levelUpBtn.SetActive(false);
            }
        }
    }

    // レベルの表示を更新
    public void RenewLevelInfo()
    {
        // D2 pads to two digits, so level 7 shows as "07".
        levelInfo.GetComponent<Text>().text = string.Format("{0:D2}", level);
        string nextP = "Next " + maxPoint[level] + "pt";
        if (level >= 40)
        {
            nextP = "Level Max";
        }
        nextPoint.GetComponent<Text>().text = nextP;
        // Unlike nextPoint, this label still shows maxPoint[level] at level 40.
        levelUpText.GetComponent<Text>().text = maxPoint[level] + "pt";
    }

    //招待コードの生成
    private string GenerateCode()
    {
        string charNumSource = "0123456789";
        string charAlphabetSource = "abcdefghijklnmopqrstuvwxyz";
        // Eight characters. Random.Range(1, 3) on ints yields 1 or 2, so each position is a digit
        // or a letter with equal odds.
        char[] resultChars = new char[8];

        for (int i = 0; i < 8; i++)
        {
            switch (Random.Range(1, 3))
            {
                case 1:
                    int rndNum = Random.Range(0, charNumSource.Length);
                    resultChars[i] = charNumSource[rndNum];
                    break;

                case 2:
                    rndNum = Random.Range(0, charAlphabetSource.Length);
                    resultChars[i] = charAlphabetSource[rndNum];
                    break;

            }
        }
        return new string(resultChars);
    }

    //直接加算ー＞ゲーム内報酬等
    public void AddPointDirect(int value)
    {
        // Saved and flushed at once; the on-screen value catches up through Update.
        nowPoint += value;
        PlayerPrefs.SetInt(KEY_POINT, nowPoint);
        PlayerPrefs.Save();
    }

    //少しずつ増加
    public void AddPoint()
    {
        // Invoke finds the method by its string name, so renaming AddPoint_invoke silently stops
        // points being added. Each call schedules its own +10 after 0.8 seconds.
        Invoke("AddPoint_invoke", 0.8f);
    }

    public void AddPoint_invoke()
    {
        // Writes without PlayerPrefs.Save, so the value reaches disk only through a later Save,
        // such as the one on pause, disable or quit.
        nowPoint += 10;
        PlayerPrefs.SetInt(KEY_POINT, nowPoint);
    }

    // ポイントを消費
    public void RemovePoint(int value)
    {
        // No lower bound here; AddLevel checks the balance before calling. instantPoint is snapped
        // so the display does not keep showing the pre-spend total.
        nowPoint -= value;
        instantPoint = nowPoint;
        PlayerPrefs.SetInt(KEY_POINT, nowPoint);
    }

    // ポイントを消費してレベルアップ
    public void AddLevel()
    {
        // AddLevel itself does not check for level 40; RenewPointInfo only hides levelUpBtn from
        // level 40 onward.
        if (nowPoint >= maxPoint[level])
        {
            AdManager.Instance.HideBanner();
            // Spending happens before level += 1, so the cost charged is the old level's maxPoint
            // entry.
            RemovePoint(maxPoint[level]);
            SoundManager.Instance.PlayStopSE(SoundManager.Instance.SE_levelup, true);
            level += 1;
            PlayerPrefs.SetInt(KEY_LEVEL, level);
            RenewLevelInfo();
            // Runs after the increment, so the button is re-checked against the new level's cost.
            RenewPointInfo();
            AddMaxPockleValue();
            // Must run before SelectNewPockle, which loops until it finds a slot at -1. Counting
            // only the unlocks below, one pick per level always has a slot left. At level 29 the
            // pool is exactly used up, and from 30 to 40 each pick takes the single slot just
            // unlocked.
            ReleaseSelectablePockle();
            SelectNewPockle();
            MainScript.Instance.ShowLevelUpPanel(level);
            // TimeManager is reached through its Instance here but through GetComponent elsewhere
            // in this class.
            TimeManager.Instance.UpdateLevelUpTime(level);
        }
    }


    private void AddMaxPockleValue()
    {
        // Starting from the default of 1, these six levels bring maxPockle to 7 by level 31.
        switch (level)
        {
            case 3:
            case 7:
            case 12:
            case 18:
            case 25:
            case 31:
                PockleManager.Instance.maxPockle += 1;
                PlayerPrefs.SetInt(KEY_MAX_POCKLE, PockleManager.Instance.maxPockle);
                PockleManager.Instance.RenewPockleInfo();
                break;
        }
    }

    private void ReleaseSelectablePockle()
    {
        // Maps each new level to the slots it unlocks. Levels 5, 6, 13 to 18 and 25 to 29 unlock
        // nothing. Levels 30 and up unlock exactly one slot each.
        switch (level)
        {
            case 2:
                pockleData[2] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 2, -1);
                pockleData[3] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 3, -1);
                break;
            case 3:
                pockleData[4] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 4, -1);
                pockleData[5] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 5, -1);
                pockleData[6] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 6, -1);
                break;
            case 4:
                pockleData[7] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 7, -1);
                break;
            case 7:
                pockleData[13] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 13, -1);
                break;
            case 8:
                pockleData[8] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 8, -1);
                pockleData[14] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 14, -1);
                break;
            case 9:
                pockleData[9] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 9, -1);
                pockleData[15] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 15, -1);
                break;
            case 10:
                pockleData[10] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 10, -1);
                pockleData[16] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 16, -1);
                pockleData[25] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 25, -1);
                pockleData[26] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 26, -1);
                pockleData[27] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 27, -1);
                pockleData[28] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 28, -1);
                pockleData[29] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 29, -1);
                break;
            case 11:
                pockleData[11] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 11, -1);
                pockleData[17] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 17, -1);
                break;
            case 12:
                pockleData[12] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 12, -1);
                pockleData[18] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 18, -1);
                break;
            case 19:
                pockleData[19] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 19, -1);
                break;
            case 20:
                pockleData[20] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 20, -1);
                break;
            case 21:
                pockleData[21] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 21, -1);
                break;
            case 22:
                pockleData[22] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 22, -1);
                break;
            case 23:
                pockleData[23] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 23, -1);
                break;
            case 24:
                pockleData[24] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 24, -1);
                break;
            case 30:
                pockleData[30] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 30, -1);
                break;
            case 31:
                pockleData[31] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 31, -1);
                break;
            case 32:
                pockleData[32] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 32, -1);
                break;
            case 33:
                pockleData[33] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 33, -1);
                break;
            case 34:
                pockleData[34] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 34, -1);
                break;
            case 35:
                pockleData[35] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 35, -1);
                break;
            case 36:
                pockleData[36] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 36, -1);
                break;
            case 37:
                pockleData[37] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 37, -1);
                break;
            case 38:
                pockleData[38] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 38, -1);
                break;
            case 39:
                pockleData[39] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 39, -1);
                break;
            case 40:
                pockleData[40] = -1;
                PlayerPrefs.SetInt(KEY_POCKLE_ + 40, -1);
                break;
        }
    }

    private void SelectNewPockle()
    {
        //出現ポケル（ランダム）
        do
        {
           // Random.Range(1, 41) on ints yields 1 to 40. This is rejection sampling, so with no
           // slot at -1 the loop never ends.
           NewestPockleNo = Random.Range(1, 41);
        } while (pockleData[NewestPockleNo] != -1);

        // ポケルが0=見たことが無いと決める
        pockleData[NewestPockleNo] = 0;
        PlayerPrefs.SetInt(KEY_POCKLE_ + NewestPockleNo, 0);
        PlayerPrefs.SetInt(KEY_NEWEST_POCKLE, NewestPockleNo);
    }


    public int RandamPockleNo()
    {
        int rndPockleNo;

        do
        {
            // Same sampling over slots at 1 or more. Awake seeds slot 1 to 1 on a fresh save,
            // giving the loop at least that slot unless other code changes it.
            rndPockleNo = Random.Range(1, 41);
        } while (pockleData[rndPockleNo] < 1);

        return rndPockleNo;

    }

    public void SaveCountUp()
    {
        // The float is flushed to disk before TimeManager.UpdateTime is called.
        PlayerPrefs.SetFloat(KEY_COUNTUP, PockleManager.Instance.countUp);
        PlayerPrefs.Save();
        GetComponent<TimeManager>().UpdateTime();
    }

    public void GetCountUp()
    {
        // Reads what SaveCountUp stored (0 if never saved) and adds TimeManager.waitCount on top.
        float tmpCount = PlayerPrefs.GetFloat(KEY_COUNTUP);
        PockleManager.Instance.countUp = tmpCount + GetComponent<TimeManager>().waitCount;
    }

    public void CheckDay()
    {
        // A missing key reads as 0, which never equals a real date, so the first run also resets
        // the counters.
        today = PlayerPrefs.GetInt(KEY_DAY);
        // The whole date is compared as yyyyMMdd, so the same day number in another month is a
        // new day too.
        int date = int.Parse(System.DateTime.Now.ToString("yyyyMMdd"));
        if (today != date)
        {
            today = date;
            PlayerPrefs.SetInt(KEY_DAY, today);
            // Only these four daily keys are reset; the changes are not flushed here.
            PlayerPrefs.SetInt(KEY_COMPASS_USECOUNT, 0);
            PlayerPrefs.SetInt(KEY_WAND_USECOUNT, 0);
            PlayerPrefs.SetInt(KEY_MORNING_MESSAGE_COUNT, 0);
            PlayerPrefs.SetInt(KEY_NIGHT_MESSAGE_COUNT, 0);
        }
    }

    public void Add_Compass_UseCount()
    {
        // Read, increment and write back with no Save; CheckDay returns it to 0 on a new day.
        int count = PlayerPrefs.GetInt(KEY_COMPASS_USECOUNT);
        count++;
        PlayerPrefs.SetInt(KEY_COMPASS_USECOUNT, count);
    }

    public void Add_Wand_UseCount()
    {
        int count = PlayerPrefs.GetInt(KEY_WAND_USECOUNT);
        count++;
        PlayerPrefs.SetInt(KEY_WAND_USECOUNT, count);
    }

    // メッセージ
    public void Add_Morning_Message_Count()
    {
        // Sets a flag rather than counting: repeated calls leave it at 1 until CheckDay clears it.
        PlayerPrefs.SetInt(KEY_MORNING_MESSAGE_COUNT,1);
    }

    public void Add_Night_Message_Count()
    {
        PlayerPrefs.SetInt(KEY_NIGHT_MESSAGE_COUNT,1);
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Flushes writes made without an explicit Save, such as points from AddPoint_invoke or
            // RemovePoint and the level from AddLevel.
            PlayerPrefs.Save();
        }
    }
    void OnDisable()
    {
        PlayerPrefs.Save();
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.Save();
    }
}
