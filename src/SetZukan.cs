/*
 * Labels a list entry using the index from the PushBtn on the same object, which must be present.
 * The number is always shown, the name only when the entry is found, and the New badge only when
 * the stored value is exactly 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetZukan : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        int PockleNo = GetComponent<PushBtn>().PockleNo;
        gameObject.transform.FindChild("Number").GetComponent<Text>().text = string.Format("No.{0:D3}", PockleNo);
        int PockleFind = DataManager.Instance.pockleData[PockleNo];
        if (PockleFind > 0)
        {
            string _name = ZukanScript.Instance.GetPockleName(PockleNo);
            gameObject.transform.FindChild("Name").GetComponent<Text>().text = _name;
        }
        if (PockleFind != 1)
        {
            gameObject.transform.FindChild("New").gameObject.SetActive(false);
        }
    }
}
