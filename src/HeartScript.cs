/*
 * Drives a collectible heart image. It floats, accepts touches after half a second, and is
 * collected by a press or by sliding onto it while a swipe is active. Collecting adds one point
 * once, plays a sound, animates toward the score area and destroys the heart after one second. In
 * the Tutorial scene it also counts toward nine hearts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class HeartScript : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler
{
    //ハートをはじいたかどうか
    public bool isSwiped;

    void Start()
    {
        //0.5秒後にタッチ可能にする
        Invoke("AllowTouch", 0.5f);

        // ハートをふわふわさせる
        Invoke("FloatHeart", Random.Range(0f, 1f));
    }

    void AllowTouch()
    {
        // The pointer handlers below fire only once the Image is a raycast target.
        gameObject.GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
    }

    void FloatHeart()
    {
        iTween.MoveBy(gameObject, iTween.Hash(
            "y", 0.1f, "easeType", "easeInOutQuad",
            "loopType", "pingPong"));
    }

    void DeleteHeart()
    {
        // The flag stops a press and a slide over the same heart from scoring it twice.
        if (!isSwiped)
        {
            isSwiped = true;
            //スコアを+1
            DataManager.Instance.AddPoint();

            //音再生
            SoundManager.Instance.PlaySE(SoundManager.Instance.SE_sendMessage);

            //少し大きくしながら揺らす
            iTween.ShakeScale(gameObject, iTween.Hash("amount", Vector3.one * 1f));

            //0.5秒後、0.5秒かけて縮小
            iTween.ScaleTo(gameObject, iTween.Hash(
                "x", 0f, "y", 0f, "z", 1f, "time", 0.5f, "Delay", 0.5f));
            //加算される位置まで移動
            var topL = GameObject.Find("TopLeft").transform.localPosition;
            var basePoint = GameObject.Find("PointBase").transform.localPosition;
            // The fly target is the sum of two local positions, then nudged 20 left and 20 up in
            // the MoveTo below.
            var target = topL + basePoint;

            iTween.MoveTo(gameObject, iTween.Hash(
                "x", target.x - 20, "y", target.y + 20, "easeType", "easeOutQuad",
                "Time", 1d, "islocal", true));

            if (SceneManager.GetActiveScene().name == "Tutorial")
            {
                TutorialScript.Instance.GetHeartCount++;
                // Because the test is >=, the ninth heart and any later ones call GetAllHeart.
                if (TutorialScript.Instance.GetHeartCount >= 9)
                {
                    TutorialScript.Instance.GetAllHeart();
                }
            }

            //オブジェクトを消す
            Destroy(gameObject, 1f);
        }
    }

    //ハートをタッチして削除
    public void OnPointerDown(PointerEventData eventData)
    {
        // Setting canSwipe on the scene's touch manager lets later OnPointerEnter calls on other
        // hearts collect them while the pointer is held; other scene names just collect this
        // heart.
        switch (SceneManager.GetActiveScene().name)
        {
            case "Tutorial":
                TutorialTouchManager.Instance.canSwipe = true;
                break;
            case "Main":
                TouchManager.Instance.canSwipe = true;
                break;
        }

        DeleteHeart();
    }
    //ハートをなぞって削除
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Sliding onto a heart collects it only while canSwipe is set, which the touch manager
        // clears on release.
        switch (SceneManager.GetActiveScene().name)
        {
            case "Tutorial":
                if (TutorialTouchManager.Instance.canSwipe)
                {
                    DeleteHeart();
                }
                break;
            case "Main":
                if (TouchManager.Instance.canSwipe)
                {
                    DeleteHeart();
                }
                break;
        }
    }
}
