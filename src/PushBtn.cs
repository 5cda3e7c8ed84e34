/*
 * Button handler that opens the detail view for its index only when that entry's stored value is
 * above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class PushBtn : MonoBehaviour
{
    public int PockleNo;

    void OnClick()
    {
        int PockleFind = DataManager.Instance.pockleData[PockleNo];
        if (PockleFind > 0)
        {
            ZukanScript.Instance.DisplayPockle(PockleNo);
        }
    }
}
