/*
 * Runs the exchange shop scene, where points are traded for compass or wand upgrades of rank 1 to
 * 3. Start builds the gold, textured character model from part prefabs attached to its rig bones
 * and opens the compass tab. SelectItem buttons call SpeakAboutItem, which stores the chosen item
 * in the itemName to itemRank fields. ShowConfirmExchnage, ExchangeItem and ItemGrayOut then read
 * those fields. ResetItemInfo clears them and is called on every tab switch and whenever the
 * confirm window closes. Ownership is stored as one saved rank per category, so buying rank 2 also
 * counts ranks 1 and 2 as owned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScript : SingletonMonoBehaviour<ShopScript>
{
    public GameObject CompassBox;
    public GameObject WandBox;

    public GameObject compass1;
    public GameObject compass2;
    public GameObject compass3;

    public GameObject wand1;
    public GameObject wand2;
    public GameObject wand3;

    public GameObject CompassTab;
    public GameObject WandTab;

    public GameObject ConfirmExchnage;

    //選択中のアイテム
    [ReadOnly]
    public string itemName;
	[ReadOnly]
	public int itemPrice;
    [ReadOnly]
    public Sprite itemImage;
    [ReadOnly]
    public int itemCategory;
    [ReadOnly]
    public int itemRank;

    [Header("GOD")]
    public GameObject godModel;
    public Texture godTex;

    public GameObject godHead;
    public GameObject godFace;
    public GameObject godBody;
    public GameObject godHand;
    public Material gold;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    void Start()
    {
        //BGM流す
        SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_god);

        //レベル変更
        DataManager.Instance.levelInfo.GetComponent<Text>().text = string.Format("{0:D2}", DataManager.Instance.level);
        // For example, level 5 shows as "05", and the point total gets a "pt" suffix.
        DataManager.Instance.point_Text.GetComponent<Text>().text = DataManager.Instance.instantPoint.ToString() + "pt";

        //神仕様に
        GameObject god = Instantiate(godModel);
        god.name = "GOD";
        god.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = godTex;

        GameObject head = Instantiate(godHead);
        // The gold material is assigned before the texture, so the texture lands on the new
        // material instead of the one the assignment replaces.
        head.transform.FindChild("BODY").GetComponent<Renderer>().material = gold;
        head.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = godTex;
        head.transform.parent = god.transform.Find("metarig/hips/spine/neck/head").gameObject.transform;
        // Each part is parented to its bone first and then snapped to the model root position at
        // unit local scale, so it follows that bone when the rig animates.
        head.transform.position = god.transform.position;
        head.transform.localScale = new Vector3(1, 1, 1);

        GameObject face = Instantiate(godFace);
        face.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = godTex;
        face.transform.parent = god.transform.Find("metarig/hips/spine/neck/head").gameObject.transform;
        face.transform.position = god.transform.position;
        face.transform.localScale = new Vector3(1, 1, 1);

        GameObject body = Instantiate(godBody);
        body.transform.FindChild("BODY").GetComponent<Renderer>().material = gold;
        body.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = godTex;
        body.transform.parent = god.transform.Find("metarig/hips").gameObject.transform;
        body.transform.position = god.transform.position;
        body.transform.localScale = new Vector3(1, 1, 1);

        GameObject hand = Instantiate(godHand);
        hand.transform.FindChild("BODY").GetComponent<Renderer>().material.mainTexture = godTex;
        hand.transform.parent = god.transform.Find("metarig/hips/spine/shoulder_R/upper_arm_R/forearm_R").gameObject.transform;
        hand.transform.position = god.transform.position;
        hand.transform.localScale = new Vector3(1, 1, 1);

        // The root is scaled and moved only after all parts are attached, so the parts scale and
        // move with it.
        god.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        god.transform.position = new Vector3(0.2f, -0.04f, 0f);
        god.AddComponent<GodFloatSky>().floatValue = 0.02f;

        //文章はじめる
        TextManager.Instance.DisplayText(0, 1);

        // Passing false opens the compass tab without the switch sound at scene start.
        ShowCompass(false);
    }

    void Update()
    {
        //Escが押されたら操作
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape first closes an open confirm window; only with no window open does it leave
            // for the Main scene.
            if(ConfirmExchnage.activeSelf)
            {
                HideConfirmExchnage();
            }
            else
            {
                SystemManager.Instance.ChangeScean("Main");
            }

        }
    }

    public void ShowCompass(bool _sound)
    {
        if (_sound)
        {
            SoundManager.Instance.PlaySE(SoundManager.Instance.SE_switch);
        }

        //選択中の物が選ばれていたら初期化
        ResetItemInfo();

        //タブの色
        Color backTabColor = new Color(255f / 255, 255f / 255, 255f / 255, 200f / 255);
        Color frontTabColor = new Color(255f / 255, 255f / 255, 255f / 255, 255f / 255);

        //コンパステーブを表示する
        CompassBox.SetActive(true);
        WandBox.SetActive(false);

        //大きくするアニメーション
        iTween.ScaleTo(CompassBox, iTween.Hash("x", 1, "y", 1, "z", 1, "easeType", "easeOutElastic", "Time", 2, "islocal", true));
        // The hidden box's tween is stopped and its scale is reset to 0.7, so the next time it is
        // shown it grows elastically from 0.7 to 1.
        iTween.Stop(WandBox);
        WandBox.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        //コンパスのタブを全面にする
        CompassTab.GetComponent<Image>().color = frontTabColor;
        WandTab.GetComponent<Image>().color = backTabColor;

        // Moving the tab to the last sibling draws it above the other tab in the UI.
        CompassTab.transform.SetAsLastSibling();

        //アニメーション
        iTween.MoveTo(CompassTab, iTween.Hash("x", -25, "y", 20, "easeType", "easeOutQuint", "Time", 0.4, "islocal", true));
        iTween.MoveTo(WandTab, iTween.Hash("x", -15, "y", -140, "easeType", "easeOutQuint", "Time", 0.4, "islocal", true));
    }

    public void ShowWand(bool _sound)
    {
        if (_sound)
        {
            SoundManager.Instance.PlaySE(SoundManager.Instance.SE_switch);
        }

        //選択中の物が選ばれていたら初期化
        ResetItemInfo();

        //タブの色
        Color backTabColor = new Color(255f / 255, 255f / 255, 255f / 255, 200f / 255);
        Color frontTabColor = new Color(255f / 255, 255f / 255, 255f / 255, 255f / 255);

        //ワンドテーブを表示する
        CompassBox.SetActive(false);
        WandBox.SetActive(true);

        //大きくするアニメーション
        iTween.ScaleTo(WandBox, iTween.Hash("x", 1, "y", 1, "z", 1, "easeType", "easeOutElastic", "Time", 2, "islocal", true));
        iTween.Stop(CompassBox);
        CompassBox.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        //ワンドのタブを全面にする
        CompassTab.GetComponent<Image>().color = backTabColor;
        WandTab.GetComponent<Image>().color = frontTabColor;

        WandTab.transform.SetAsLastSibling();

        //アニメーション
        iTween.MoveTo(CompassTab, iTween.Hash("x", -15, "y", 20, "easeType", "easeOutQuint", "Time", 0.4, "islocal", true));
        iTween.MoveTo(WandTab, iTween.Hash("x", -25, "y", -140, "easeType", "easeOutQuint", "Time", 0.4, "islocal", true));
    }

    //アイテムをグレーアウトさせる
    void ItemGrayOut()
    {
        // Maps the stored category and rank to one of the six item objects; any other pair leaves
        // item null, and nothing is grayed.
        GameObject item = null;
        switch (itemCategory)
        {
            case 1:
                switch (itemRank)
                {
                    case 1:
                        item = compass1;
                        break;
                    case 2:
                        item = compass2;
                        break;
                    case 3:
                        item = compass3;
                        break;
                }
                break;
            case 2:
                switch (itemRank)
                {
                    case 1:
                        item = wand1;
                        break;
                    case 2:
                        item = wand2;
                        break;
                    case 3:
                        item = wand3;
                        break;
                }
                break;

        }

        if (item)
        {
            Color grayOut = new Color(124f / 255, 124f / 255, 124f / 255);
            item.transform.FindChild("BackGround").GetComponent<Image>().color = grayOut;
            item.transform.FindChild("SoldOut").gameObject.SetActive(true);
        }

    }

    //選んだアイテムの情報を取得する
    public void SpeakAboutItem(string name, int price, int novelNo, Sprite image, int category, int rank)
    {
        // Text display is flagged off before new text starts, so the item's text replaces whatever
        // is showing. For example, novelNo 20 calls DisplayText(20, 30).
        TextManager.Instance.IsShowingText = false;
        itemName = name;
        itemPrice = price;
        itemImage = image;
        itemCategory = category;
        itemRank = rank;
        TextManager.Instance.DisplayText(novelNo, novelNo + 10);
    }

    //所持金かめるかどうか
    void CheckPrice()
    {
        //持っているアイテムかどうか
        bool hasRank = false;
        // Ownership is judged by which box is active, not by itemCategory, against the saved rank
        // for that box.
        if (CompassBox.activeSelf)
        {
            if (PlayerPrefs.GetInt("KEY_COMPASS_RANK") >= itemRank)
            {
                hasRank = true;
            }
        }
        else if (WandBox.activeSelf)
        {
            if (PlayerPrefs.GetInt("KEY_WAND_RANK") >= itemRank)
            {
                hasRank = true;
            }
        }

        //返事
        if (hasRank)
        {
            TextManager.Instance.DisplayText(90, 100);
        }
        else if (DataManager.Instance.nowPoint < itemPrice)
        {
            TextManager.Instance.DisplayText(70, 80);
        }
        else
        {
            TextManager.Instance.DisplayText(80, 90);
        }
    }

    //確認用のウィンドウを表示する
    public void ShowConfirmExchnage()
    {
        ConfirmExchnage.SetActive(true);

        // Japanese gets its own wording; every other language setting uses the English text.
        if (PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja) { 
            ConfirmExchnage.transform.Find("Item/Text").GetComponent<Text>().text = itemPrice + "ptとこうかんする？"; 
        } else { ConfirmExchnage.transform.Find("Item/Text").GetComponent<Text>().text = "Exchange " + itemPrice + "pt?"; }

        ConfirmExchnage.transform.Find("Item/Image").GetComponent<Image>().sprite = itemImage;
    }

    //確認用のウィンドウを非表示にする
    public void HideConfirmExchnage()
    {
        TextManager.Instance.IsShowingText = false;
        // Closing the window restarts the opening text and drops the selection.
        TextManager.Instance.DisplayText(0, 1);

        ResetItemInfo();
        ConfirmExchnage.SetActive(false);
    }

    //アイテム情報のリセット
    public void ResetItemInfo()
    {
        Color offColor = new Color(1f, 1f, 1f);

        if (CompassBox.activeSelf)
        {
            iTween.ScaleTo(compass1, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.8));
            iTween.ScaleTo(compass2, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.8));
            iTween.ScaleTo(compass3, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.8));

            int rank = PlayerPrefs.GetInt("KEY_COMPASS_RANK");
            // The nested checks whiten only items above the owned rank. For example, saved rank 1
            // whitens compass3 and compass2 but leaves compass1 gray, and rank 3 whitens none.
            if(rank < 3)
            {
                compass3.transform.FindChild("BackGround").GetComponent<Image>().color = offColor;

				if(rank < 2)
				{
					compass2.transform.FindChild("BackGround").GetComponent<Image>().color = offColor;

					if(rank < 1)
					{
						compass1.transform.FindChild("BackGround").GetComponent<Image>().color = offColor;

					}
				}
            }
            
        }
        else if (WandBox.activeSelf)
        {
            int rank = PlayerPrefs.GetInt("KEY_WAND_RANK");

            iTween.ScaleTo(wand1, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.8));
            iTween.ScaleTo(wand2, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.8));
            iTween.ScaleTo(wand3, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.8));

            if (rank < 3)
            {
                wand3.transform.FindChild("BackGround").GetComponent<Image>().color = offColor;

                if (rank < 2)
                {
                    wand2.transform.FindChild("BackGround").GetComponent<Image>().color = offColor;

                    if (rank < 1)
                    {
                        wand1.transform.FindChild("BackGround").GetComponent<Image>().color = offColor;
                    }
                }
            }
        }

        // With neither box active, only these fields are cleared.
        itemName = null;
        itemPrice = 0;
        itemImage = null;
        itemCategory = 0;
        itemRank = 0;
    }

    //アイテム交換する
    public void ExchangeItem()
    {
        SoundManager.Instance.PlaySE(SoundManager.Instance.SE_coin);

        //交換した分ポイントを消費する
        DataManager.Instance.RemovePoint(itemPrice);
        DataManager.Instance.RenewPointInfo();

        switch (itemCategory)
        {
            case 1:
                // The saved rank is set to this item's rank as given, not to the higher of the old
                // and new ranks.
                PlayerPrefs.SetInt("KEY_COMPASS_RANK", itemRank);

                if (itemRank == 1) { PlayerPrefs.SetInt("KEY_COMPASS_FIRST", 1); }
                // Save writes the preferences to disk right away instead of waiting for the
                // application to quit.
                PlayerPrefs.Save();

                break;
            case 2:
                PlayerPrefs.SetInt("KEY_WAND_RANK", itemRank);
                if (itemRank == 1) { PlayerPrefs.SetInt("KEY_WAND_FIRST", 1); }
                PlayerPrefs.Save();

                break;
        }

        // ItemGrayOut must run before HideConfirmExchnage, because that calls ResetItemInfo, which
        // zeroes the category and rank that ItemGrayOut reads.
        ItemGrayOut();
        HideConfirmExchnage();
    }

}
