/*
 * Swings the object back and forth between its local position and a point xMoveValue left and
 * yMoveValue down, 0.5 seconds per leg, forever.
 */
using UnityEngine;

public class TweenArrow : MonoBehaviour
{
    public int xMoveValue;
    public int yMoveValue;

    void Start()
    {
        iTween.MoveTo(gameObject, iTween.Hash(
            "x", transform.localPosition.x - xMoveValue, "y", transform.localPosition.y - yMoveValue, "easeType", iTween.EaseType.easeInOutQuad,
            "loopType", iTween.LoopType.pingPong, "Time", 0.5, "islocal", true));
    }
}
