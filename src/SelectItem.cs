/*
 * Turns one shop item button into a selectable entry and shows whether it is already owned. On
 * start, the item's category picks which saved rank key to read: category 1 reads the compass rank
 * and category 2 reads the wand rank. If the saved rank is at least this item's rank, the item
 * shows as sold out. Selecting the item highlights it and dims its two sibling items. It then
 * hands its name, price, text number, sprite, category and rank to ShopScript, which holds the
 * current selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectItem : MonoBehaviour {

    //このオブジェクトの情報
    public string thisName;
	public int thisPrice;
    public int thisNovelNo;
    public int thisCategory;
    public int thisRank;

    //反対側のオブジェクト
    public GameObject item1;
    public GameObject item2;

    void Start()
    {

        //購入済みのアイテムはボックスの色（灰色にして）「SOLD OUTと表記」
        int rank = 0;
        // Categories other than 1 and 2 leave rank at 0, so an item with thisRank of 0 or less
        // still counts as owned and is grayed.
        switch (thisCategory)
        {
            case 1:
                rank = PlayerPrefs.GetInt("KEY_COMPASS_RANK");
                break;
            case 2:
                rank = PlayerPrefs.GetInt("KEY_WAND_RANK");
                break;
        }

        if (rank >= thisRank)
        {
            Color grayOut = new Color(124f / 255, 124f / 255, 124f / 255);
            transform.FindChild("BackGround").GetComponent<Image>().color = grayOut;
            transform.FindChild("SoldOut").gameObject.SetActive(true);
        }

    }

	public void OnSelectThisItem()
	{
        // Picking the item that is already selected does nothing, so the sound and tweens do not
        // replay on repeated taps.
        if (ShopScript.Instance.itemName != thisName)
        {
            SoundManager.Instance.PlaySE(SoundManager.Instance.SE_sendMessage);
            //アイテムの色を反転させる
            Color onColor = new Color(124f / 255, 124f / 255, 124f / 255);
            Color offColor = new Color(1f, 1f, 1f);

            //アニメーション用
            iTween.ScaleTo(item1, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.8));
            iTween.ScaleTo(item2, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.8));
            iTween.ScaleTo(gameObject, iTween.Hash("x", 1.1, "y", 1.1, "z", 1, "time", 0.8));

            // The siblings are dimmed whether or not they are owned; ShopScript.ResetItemInfo
            // later whitens only the unowned ones.
            item1.transform.FindChild("BackGround").GetComponent<Image>().color = onColor;
            item2.transform.FindChild("BackGround").GetComponent<Image>().color = onColor;

            //持っていないアイテムなら選択中のアイテムを白く光らせる
            int rank = 0;
            switch (thisCategory)
            {
                case 1:
                    rank = PlayerPrefs.GetInt("KEY_COMPASS_RANK");
                    break;
                case 2:
                    rank = PlayerPrefs.GetInt("KEY_WAND_RANK");
                    break;
            }

            // An owned item keeps its gray sold-out background even while selected.
            if (rank < thisRank)
            {
                transform.FindChild("BackGround").GetComponent<Image>().color = offColor;
            }

            Sprite image = transform.FindChild("BackGround").GetComponent<Image>().sprite;

            ShopScript.Instance.SpeakAboutItem(thisName, thisPrice, thisNovelNo, image, thisCategory, thisRank);
        }
	}
}
