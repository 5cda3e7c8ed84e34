using UnityEngine;

public class BalloonSize : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Repeats a pingPong scale to double size, three seconds each way.
        iTween.ScaleTo(gameObject, iTween.Hash("x", 2.0f, "y", 2.0f, "z", 2.0f,
                "loopType", "pingPong", "time", 3.0f, "easeType", "easeInOutQuad"));

    }
}
