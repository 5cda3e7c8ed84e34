/*
 * Pulses the object between its scale and 0.95 on x and y, 0.4 seconds each way, forever.
 */
using UnityEngine;

public class TweenLevelUpBtn : MonoBehaviour
{
    void Start()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("x", 0.95f, "y", 0.95f, "time", 0.4f, "easeType", iTween.EaseType.linear,
            "loopType", "pingPong", "islocal", true));
    }
}
