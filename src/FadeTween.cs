/*
 * Fades a UI Text in and out forever: iTween drives a value from 0 to 1 over one second and back,
 * and each update replaces the text colour with white at that alpha.
 */
using UnityEngine;

public class FadeTween : MonoBehaviour
{
    void Start()
    {
        iTween.ValueTo(gameObject, iTween.Hash(
                "from", 0f, "to", 1f, "time", 1f,
                "loopType", iTween.LoopType.pingPong, "onupdate", "SetValue"));
    }

    void SetValue(float alpha)
    {
        gameObject.GetComponent<UnityEngine.UI.Text>().color = new Color(1, 1, 1, alpha);
    }
}
