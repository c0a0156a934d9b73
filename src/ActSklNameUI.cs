/*
 * Shows a skill level and name label that pops in with a short scale tween and removes itself
 * after a set time. SetUp must run before Start, because Start reads the team number, level and
 * name that SetUp stores. Update then drives a phase counter. Either the OffTime timeout or an
 * Erase request followed by a shrink tween ends in EraseCallback, which notifies GameManagerScript
 * and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ActSklNameUI : MonoBehaviour
{
    /// <summary>
    /// Static
    /// </summary>
    static readonly Vector3 POS_INIT_T0 = new Vector3( 0f, 350f, 0f );
    static readonly Vector3 POS_INIT_T1 = new Vector3( 0f, -210f, 0f );
    static readonly Vector3 SCL_ZERO_SIZE = new Vector3( 0f, 0f, 1f );
    static readonly Vector3 SCL_MAX_SIZE = new Vector3( 1.15f, 1.15f, 1f );


    /// <summary>
    /// UI - ローカル
    /// </summary>
    Text	LvText;
    Text	NmText;
    int		DispLvl;
    string	DispName;
    /// <summary>
    /// パラメータ
    /// </summary>
    int		TeamNo;
    Sequence        AnimSeq;


    /// <summary>
    /// 制御
    /// </summary>
    int     Phase;
    float   Timer;
    float   OffTime;
    bool    EraseFlag;
    RectTransform RectTr;


    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        // 使用オブジェクト取得
        LvText = transform.FindChild( "Level" ).GetComponent<Text>();
        NmText = transform.FindChild( "Name" ).GetComponent<Text>();
        RectTr = GetComponent<RectTransform>();


        // チームによる初期座標の設定
        if (TeamNo == 0) {
            RectTr.localScale = SCL_MAX_SIZE;
            RectTr.localPosition = POS_INIT_T0;
        }
        else {
            RectTr.localScale = SCL_ZERO_SIZE;
            RectTr.localPosition = POS_INIT_T1;
        }

        // Text設定
        LvText.text	= "Lv" + DispLvl.ToString();
        NmText.text	= DispName;

        Phase = 0;
        Timer = 0f;
    }

    void Update()
    {
        // The timeout is checked before the phase switch, so reaching OffTime destroys the label
        // at whatever phase or tween it is in.
        Timer += Singleton<TimeManager>.I.RealTimeSpan;
        if (Timer >= OffTime) {
            EraseCallback();
            return;
        }

        switch (Phase) {
        case 0:
            Phase = 1;
            // Phase moves to 1 at once so the tween is started only once. SetUpdate(true) makes
            // both steps run regardless of Unity's time scale, and phase 2 is set only after the
            // 1.3 step and then the 1.1 step finish.
            RectTr.DOScale( Vector3.one * 1.3f,0.02f )
                .SetEase( Ease.OutCubic )
                .SetUpdate(true)
                .OnComplete(() => {
                RectTr.DOScale( Vector3.one * 1.1f,0.01f )
                    .SetEase( Ease.OutCubic )
                    .SetUpdate(true)
                    .OnComplete(() => {
                    Phase = 2;
                });
            });
            break;
        case 1:
        case 2:
            if (EraseFlag) {
                RectTr.DOScale( Vector3.zero,0.10f )
                    .SetEase( Ease.OutCubic )
                    .SetUpdate(true)
                    .OnComplete(EraseCallback);
            }
            break;
        }
    }

    void EraseCallback()
    {
        Singleton<GameManagerScript>.I.ClrActSklNameUIScr();
        Destroy( this.gameObject );
    }

    public void SetUp( int lvl, string name, int teamNo, float offTime )
    {
        // The stored level is shown one higher, so lvl 0 displays as "Lv1".
        DispLvl = lvl + 1;
        DispName = name;
        TeamNo = teamNo;

        OffTime = offTime;
        EraseFlag = false;
    }
    /// <summary>
    /// SetUpは先に行う事
    /// 消去
    /// </summary>
    public void Erase()
    {
        EraseFlag = true;
    }
}
