/*
 * Shows a timed point-boost label with a countdown, plus a separate boost purchase button. SetText
 * stores the boost percent, the expiry and a timeout callback, and it switches the countdown on
 * when the expiry is still in time. Update then rewrites the remaining-time label every frame
 * until the time runs out, hides both labels and passes the callback to Util.Action.CallOnce.
 * SetBoostBtn only fills and toggles the button and does not touch the countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Soccer.Common;

public class LeagueBoostButton : MonoBehaviour
{
    // ブースト
    const string FORMAT_MULTIPLE = "獲得ptブースト+{0}%";
    const string FORMAT_RESTDAY = "残り{0}日";
    const string FORMAT_RESTHOUR = "残り{0}時間";
    const string FORMAT_RESTMIN = "残り{0}分";
    const string FORMAT_RESTSEC = "残り{0}秒";

    [Header("ブースト表示")]
    [SerializeField]
    Text m_MultipleText;
    [SerializeField]
    Text m_RestTimeText;

    Coroutine m_CountRoutine;
    DateTime expiredTime;
    bool isCountDown = false;
    Action onTimeout;
    TimeSpan restTime;

    /// <summary>
    /// The Unix epoch is read as UTC and shifted to local time, so adding the expiredAt seconds
    /// gives a local expiry time.
    /// </summary>
    readonly DateTime baseTime = new DateTime(1970, 1, 1, 0, 0, 0).ToLocalTime();

    // ぶーすとぼたん
    [Header("ぶーすとぼたん")]
    [SerializeField]
    GameObject m_BoostBtn;
    [SerializeField]
    Text m_MultipleBtnText;
    [SerializeField]
    Text m_NeedDiaBtnText;

    const string FORMAT_BTNMULTI = "<size=18>獲得pt</size>+{0}<size=18>%</size>";
    const string FORMAT_BTNDIA = "×{0:00}で";

    public void SetText(int multi, long expiredAt, Action timeout)
    {
        m_MultipleText.text = string.Format(FORMAT_MULTIPLE, multi);
        // expiredAt counts seconds from that epoch.
        expiredTime = baseTime + TimeSpan.FromSeconds(expiredAt);
        isCountDown = Singleton<DataManager>.I.TimeData.IsInTime(expiredAt);
        m_MultipleText.gameObject.SetActive(isCountDown);
        m_RestTimeText.gameObject.SetActive(isCountDown);
        onTimeout = timeout;
    }

    void Update()
    {
        if(isCountDown)
        {
            restTime = expiredTime - Singleton<DataManager>.I.TimeData.GetServerNow();

            // Only the largest non-zero unit is shown: 1 day 5 hours left gives 残り1日, and 2 hours
            // 30 minutes gives 残り2時間. A negative remainder, or one under a second, falls through
            // to the timeout below.
            if(restTime.Days > 0)
            {
                m_RestTimeText.text = string.Format(FORMAT_RESTDAY, restTime.Days);
                return;
            }
            if(restTime.Hours > 0)
            {
                m_RestTimeText.text = string.Format(FORMAT_RESTHOUR, restTime.Hours);
                return;
            }
            if(restTime.Minutes > 0)
            {
                m_RestTimeText.text = string.Format(FORMAT_RESTMIN, restTime.Minutes);
                return;
            }
            if(restTime.Seconds > 0)
            {
                m_RestTimeText.text = string.Format(FORMAT_RESTSEC, restTime.Seconds);
                return;
            }

            isCountDown = false;
            m_MultipleText.gameObject.SetActive(false);
            m_RestTimeText.gameObject.SetActive(false);
            Util.Action.CallOnce(ref onTimeout);
        }
    }

    /// <summary>
    /// ブーストボタンのセット
    /// </summary>
    /// <param name="isShow">表示・非表示</param>
    /// <param name="needDia">必要ダイア数（10の位は切り捨て想定）</param>
    /// <param name="multi">加算％ボーナス</param>
    public void SetBoostBtn(bool isShow, int needDia = 0, int multi = 0)
    {
        m_BoostBtn.SetActive(isShow);
        // {0:00} pads to at least two digits, so 5 becomes ×05で and 120 stays ×120で. Both texts
        // are filled even when isShow is false.
        m_NeedDiaBtnText.text = string.Format(FORMAT_BTNDIA, needDia);
        m_MultipleBtnText.text = string.Format(FORMAT_BTNMULTI, multi);
    }
}
