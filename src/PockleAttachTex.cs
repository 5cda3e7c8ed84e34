/*
 * Fills one collection-tab entry. The parent's Number label always shows the index padded to three
 * digits, so 7 gives "No.007". The texture and Name label are set only when the entry's stored
 * value is above zero; otherwise this object is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class PockleAttachTex : MonoBehaviour
{
    public int PockleNo;

    // Use this for initialization
    void Start()
    {
        //PokleTabの自分 new txt 用
        GameObject parentSet = transform.parent.gameObject;
        int PockleFind = DataManager.Instance.pockleData[PockleNo];
        if (PockleFind <= 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            ChangeTex.Instance.SelectTexture(this.gameObject, PockleNo);
            string _name = ZukanScript.Instance.GetPockleName(PockleNo);
            parentSet.transform.FindChild("Name").GetComponent<Text>().text = _name;
        }

        parentSet.transform.FindChild("Number").GetComponent<Text>().text = string.Format("No.{0:D3}", PockleNo);
        // The New badge stays only when the stored value is exactly 1, and 0, 2 or more hide it.
        if (PockleFind != 1)
        {
            parentSet.transform.FindChild("New").gameObject.SetActive(false);
        }
    }
    public void DisplayDetail()//DisplayPocleスクリプト
    {
        int PockleFind = DataManager.Instance.pockleData[PockleNo];
        if (PockleFind > 0)
        {
            ZukanScript.Instance.DisplayPockle(PockleNo);
        }
    }
}
