/*
 * Lets the player spin the displayed Pockle by holding and dragging. Once released, it turns the
 * Pockle back toward 180 degrees in 2-degree steps.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SlideRotatePockle : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    float startPosX;
    //タッチしているかどうか
    public bool isSlide;

    void Update()
    {
        //表示ポケルがいない時は実行させない
        if (ZukanScript.Instance.pockleNow == null)
        {
            return;
        }

        if (isSlide)
        {
            if (Input.GetMouseButton(0))
            {
                //表示の別オブジェクトを回転
                ZukanScript.Instance.pockleNow.transform.Rotate(0, (startPosX - Input.mousePosition.x) / 100, 0);
            }
        }
        else if (ZukanScript.Instance.pockleNow.transform.eulerAngles.y > 182)
        {
            //表示の別オブジェクトをゆっくり回す
            ZukanScript.Instance.pockleNow.transform.Rotate(0, -2f, 0);
        }
        else if (ZukanScript.Instance.pockleNow.transform.eulerAngles.y < 178)
        {
            //表示の別オブジェクトをゆっくり回す
            ZukanScript.Instance.pockleNow.transform.Rotate(0, 2f, 0);
        }
    }
    //クリック開始
    public void OnPointerDown(PointerEventData data)
    {
        startPosX = Input.mousePosition.x;
        isSlide = true;
    }
    //クリック終了
    public void OnPointerUp(PointerEventData data)
    {
        startPosX = 0;
        isSlide = false;
    }
}
