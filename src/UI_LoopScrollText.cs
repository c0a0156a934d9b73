using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一行テキストの横ループスクロール. The text enters from the right edge of the parent's width
/// and moves left at speed (units per second) until it has left on the left, then starts again.
/// </summary>
public class UI_LoopScrollText : MonoBehaviour
{
    protected Text mText;
    protected RectTransform mRect;
    protected float mSpeed;
    protected float mStartX;
    protected float mEndX;

    public void SetScrollText(string text, float speed)
    {
        if (mText == null)
        {
            mText = GetComponent<Text>();
            mRect = GetComponent<RectTransform>();
        }
        mText.text = text;
        mSpeed = speed;
        RectTransform parentRect = transform.parent != null ? transform.parent.GetComponent<RectTransform>() : null;
        float areaWidth = parentRect != null ? parentRect.rect.width : 0f;
        mStartX = areaWidth;
        mEndX = -mText.preferredWidth;
        mRect.anchoredPosition = new Vector2(StartPosX(), mRect.anchoredPosition.y);
    }

    /// <summary>
    /// Where the text (re)starts.
    /// </summary>
    protected virtual float StartPosX()
    {
        return mStartX;
    }

    void Update()
    {
        if (mRect == null || mSpeed <= 0f)
        {
            return;
        }
        Vector2 pos = mRect.anchoredPosition;
        pos.x -= mSpeed * Time.deltaTime;
        if (pos.x < mEndX)
        {
            pos.x = mStartX;
        }
        mRect.anchoredPosition = pos;
    }
}
