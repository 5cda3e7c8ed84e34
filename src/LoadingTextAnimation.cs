/*
 * While the purchase system reports loading, grows the text by one character every half second and
 * cycles back.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingTextAnimation : MonoBehaviour
{
    Text _text;

    string loading = "Loading...";
    int textLength;
    float timer;
    void Start()
    {
        _text = GetComponent<Text>();
        textLength = 6;
    }

    void Update()
    {
        //ローディング中だったら
        if (InAppPurcahse.Instance.isLoading)
        {
            timer += Time.deltaTime;
            if (timer > 0.5f)
            {
                // Starting at 6, the next tick shows "Loading" (7 chars), then 8, 9 and 10
                // characters, and reaching the full length of 10 resets the count to 6.
                textLength++;

                _text.text = loading.Substring(0, textLength);

                timer = 0;

                if (textLength >= loading.Length)
                {
                    textLength = 6;
                }
            }
        }

    }
}
