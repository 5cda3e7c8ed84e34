/*
 * Snaps a horizontal ScrollRect to whole pages. Start measures the active pages and the cell width
 * and turns them into normalized offsets. A drag of more than 50 pixels moves the page index by
 * one. Update then eases the scroll position toward the centred target whenever no drag is in
 * progress.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    private ScrollRect _ScrollRect;
    [ReadOnly]
    public int index;
    [ReadOnly]
    public int page;
    [ReadOnly]
    public float pageWidth;
    [ReadOnly]
    public float allWidth;
    [ReadOnly]
    public float screenWidth;
    public float smooth;
    [ReadOnly]
    public Vector2 targetPosition;
    [ReadOnly]
    public bool isDrag;

    [ReadOnly]
    public float centerAdjustWidthFloat;    // x軸のアイテム中央揃え用固定値
    [ReadOnly]
    public float pageWidthFloat;

    public Image arrowLeft;
    public Image arrowRight;

    public float flickStartPosX;

    void Start()
    {
        index = 0;

        //レベルが37（5-4終わり）以上になったら、表示
        ZukanScript.Instance.PockleClearGroup.SetActive(DataManager.Instance.level >= 37);

        //ページの数　NORMALのポケル
        page = GetPageCount();

        // The cell width is cut to a whole number, and all the fractions below are built from it.
        pageWidth = (int)GetComponentInChildren<GridLayoutGroup>().cellSize.x;

        allWidth = pageWidth * page;

        //スクリーンの幅
        screenWidth = Screen.width * (640f / Screen.height);

        // centerAdjustWidthをpageWidthとscreenWidthとalliItemWidthを使って、
        // 0～1の範囲で表すために必要な値
        centerAdjustWidthFloat = ((screenWidth - pageWidth) / 2) / (allWidth - screenWidth);

        // pageWidthを0～1の範囲で表すために必要な値
        pageWidthFloat = pageWidth / (allWidth - screenWidth);

        // This must be fetched before GetSnapPosition, which reads it.
        _ScrollRect = GetComponent<ScrollRect>();

        // 目標地点の座標をセットする
        targetPosition = GetSnapPosition();
        _ScrollRect.normalizedPosition = targetPosition;

        ChangeArrowColor();
    }

    void Update()
    {

        // During a drag the ScrollRect moves freely. Afterwards each frame covers smooth *
        // deltaTime of the remaining gap, so the motion slows as it nears the target.
        if (!isDrag && _ScrollRect.normalizedPosition != targetPosition)
        {
            _ScrollRect.normalizedPosition = Vector2.Lerp(_ScrollRect.normalizedPosition, targetPosition, smooth * Time.deltaTime);
        }
    }

    public void OnBeginDrag(PointerEventData e)
    {
        flickStartPosX = e.position.x;
        isDrag = true;
    }

    public void OnEndDrag(PointerEventData e)
    {
        Debug.Log(e.position.x - flickStartPosX);
        // A finger moving left (negative delta) goes to the next page, and moving right goes back.
        // Moves within 50 pixels keep the page.
        if (e.position.x - flickStartPosX < -50)
        {
            index++;
        }
        else if (e.position.x - flickStartPosX > 50)
        {
            index--;
        }

        index = Mathf.Clamp(index, 0, page - 1);

        flickStartPosX = 0;

        ChangeArrowColor();

        targetPosition = GetSnapPosition();

        isDrag = false;
    }

    /// <summary>
    /// 左右の矢印の表示を調整
    /// </summary>
    void ChangeArrowColor()
    {
        // Each arrow dims to 20% alpha at its end of the range.
        arrowLeft.color = (index != 0) ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.2f);

        arrowRight.color = (index != page - 1) ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.2f);
    }

    /// <summary>
    /// 指定場所にターゲットを配置
    /// </summary>
    /// <returns></returns>
    Vector2 GetSnapPosition()
    {
        // When the rect isn't horizontal or there are no pages, the current x is kept; y is always
        // 0.
        return new Vector2(_ScrollRect.horizontal && page > 0 ? (pageWidthFloat * index - centerAdjustWidthFloat) : _ScrollRect.normalizedPosition.x, 0); ;
    }

    /// <summary>
    /// アクティブなオブジェクトのページ数を取得
    /// </summary>
    /// <returns></returns>
    int GetPageCount()
    {
        int total = 0;
        // Only active children count, so hidden groups add no pages.
        foreach (Transform tf in GetComponent<ScrollRect>().content)
        {
            if (tf.gameObject.activeSelf)
            {
                total++;
            }
        }
        return total;
    }
}
