using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// テキストループ表示. The Text on this object shows each string of the list in turn, changing
/// every interval seconds; an empty or null list clears it.
/// </summary>
public class UI_LoopText : MonoBehaviour
{
    [SerializeField]
    private float mInterval = 2.0f;

    private Text mText;
    private List<string> mTexts;
    private int mIndex;
    private float mTimer;

    private Text TextScr
    {
        get
        {
            if (mText == null) { mText = GetComponent<Text>(); }
            return mText;
        }
    }

    public void SetInterval(float interval)
    {
        mInterval = interval;
    }

    public void SetText(List<string> texts)
    {
        mTexts = texts;
        mIndex = 0;
        mTimer = 0f;
        TextScr.text = (mTexts != null && mTexts.Count > 0) ? mTexts[0] : string.Empty;
    }

    void Update()
    {
        if (mTexts == null || mTexts.Count < 2)
        {
            return;
        }
        mTimer += Time.deltaTime;
        if (mTimer >= mInterval)
        {
            mTimer -= mInterval;
            mIndex = (mIndex + 1) % mTexts.Count;
            TextScr.text = mTexts[mIndex];
        }
    }
}
