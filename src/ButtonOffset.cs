/*
 * Shrinks a UI object to 90% scale while it is pressed and scales it back to full size on release,
 * each change taking 0.4 seconds through iTween.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonOffset : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {

  //　大きさ変化にかける時間.
  float duration = 0.4f;

  /// ボタンを押している時
  public void OnPointerDown(PointerEventData eventData){
    iTween.ScaleTo(gameObject,iTween.Hash("x",0.9,"y",0.9,"time",duration));
  }

  //ボタンを離した時
  public void OnPointerUp(PointerEventData eventData){
    iTween.ScaleTo(gameObject,iTween.Hash("x",1,"y",1,"time",duration));
  }

}
