/*
 * Fills one collection box. A found entry (stored value above zero) gets myPockle textured, turned
 * 180 degrees about Y and named; otherwise myPockle is hidden. The number is always padded to
 * three digits, the New badge stays only for a value of exactly 1, and DisplayDetail opens only
 * found entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZukanBoxInfo : MonoBehaviour {

    public int PockleNo;
    public GameObject myPockle;

    // Use this for initialization
    void Start()
    {
        int PockleFind = DataManager.Instance.pockleData[PockleNo];
        if (PockleFind <= 0)
        {
            myPockle.SetActive(false);
        }
        else
        {
            ChangeTex.Instance.SelectTexture(myPockle, PockleNo);
            myPockle.transform.localEulerAngles = new Vector3(0, 180, 0);
            string _name = ZukanScript.Instance.GetPockleName(PockleNo);
            transform.FindChild("Name").GetComponent<Text>().text = _name;
        }

        transform.FindChild("Number").GetComponent<Text>().text = string.Format("No.{0:D3}", PockleNo);
        if (PockleFind != 1)
        {
            transform.FindChild("New").gameObject.SetActive(false);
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
