/*
 * Shows an advice panel that opens and closes by tweening its vertical scale with DOTween, its
 * text taken from a fixed table keyed by a combined id. Start must run before Appear, because
 * Start caches the RectTransform that Appear positions.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class AdviceControl : MonoBehaviour {
    [SerializeField]
    private Text mTxtMessage;

    private RectTransform mRectTransform;
    private Dictionary<int, string> mMsgList;

    /// <summary>
    /// The table is filled at construction, so it exists before Start reads key 999, which is the
    /// fallback for every unknown id.
    /// </summary>
    public AdviceControl() {
        Dictionary<int, string> wMsgList = new Dictionary<int, string>();
        wMsgList.Add(0, "ボールが点線の外に出たぞ");
        wMsgList.Add(1, "ボールが相手に届かなかったぞ");
        wMsgList.Add(10, "ボールがパネルにあたらなかったぞ");
        wMsgList.Add(11, "点線の前に出てしまったぞ");
        wMsgList.Add(999, "失敗時アドバイス表示予定");
        mMsgList = wMsgList;
    }

    public void Appear(float x, float y) {
        mRectTransform.anchoredPosition = new Vector2(x, y);
        this.transform.localScale = new Vector3(1f, 0f, 1f);
        transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutCubic);
    }

    public void Hide() {
        transform.DOScale(new Vector3(1f, 0f, 1f), 0.3f).SetEase(Ease.OutCubic);
    }

    /// <summary>
    /// Kills running tweens first, so a pending Hide or Appear cannot rescale the panel after it is
    /// zeroed.
    /// </summary>
    public void HideNow() {
        transform.DOKill();
        transform.localScale = Vector3.zero;
    }

    public void SetMessage(string msg) {
        mTxtMessage.text = msg;
    }

    /// <summary>
    /// Key is type_id*10+message_id: type 1 with message 1 gives 11, and type 0 with message 1
    /// gives 1.
    /// </summary>
    public void SetMessageId(int type_id, int message_id) {
        if (mMsgList.ContainsKey(type_id*10+ message_id)) {
            mTxtMessage.text = mMsgList[type_id * 10 + message_id];
        }else {
            mTxtMessage.text = mMsgList[999];
        }
    }

    // Use this for initialization
    void Start () {
        mRectTransform = GetComponent<RectTransform>();
        this.transform.localScale = new Vector3(1f, 0f, 1f);
        mTxtMessage.text = mMsgList[999];
    }
	
    
}
