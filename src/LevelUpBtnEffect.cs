/*
 * Places a level-up button at a fixed offset for one parameter slot and pulses its scale while it
 * is shown. SetButton must run first, because it creates the tween that ShowButton resumes and
 * DisableButton pauses. SetButton also leaves the object hidden until ShowButton is called.
 */
using DG.Tweening;
using UnityEngine;
using Soccer.UIScene;

/// <summary>
/// レベルアップボタンが出るエフェクト
/// </summary>
public class LevelUpBtnEffect : MonoBehaviour
{
    /// <summary>
    /// アニメーション
    /// </summary>
    private Tweener mTweener;

    /// <summary>
    /// レベルアップボタンの位置
    /// </summary>
    private readonly Vector3[] POSITIONS = new Vector3[]{
        new Vector3(  0.0f , 0.8f, 0.0f) ,//シュート	
        new Vector3(  5.9f , -2.2f, 0.0f) ,//守備		
        new Vector3(  5.9f , -9.0f, 0.0f) ,//攻撃		
        new Vector3(  0.0f , -12.0f, 0.0f) ,//チーム	
        new Vector3( -5.9f , -9.0f, 0.0f) ,//カウンター	
        new Vector3(  -5.9f, -2.2f, 0.0f) , //パス		
        new Vector3(  0.0f , -5.6f, 0.0f), //サンタ顔	
    };


    /// <summary>
    /// ボタンをセット（演出付き
    /// </summary>
    /// <param name="id"></param>
    public void SetButton(PlayerDetailData.PARAM_IDX id)
    {
        // The enum value is used directly as the array index, so the enum order must match
        // POSITIONS. A value of 7 or more throws.
        transform.localPosition = POSITIONS[(int)id];

        // A loop count of -1 repeats forever. With Yoyo, each cycle grows the button to 1.05 over
        // 0.3 s and then shrinks it back.
        mTweener = transform.DOScale(Vector3.one * 1.05f, 0.3f)
            .SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.InOutSine);
        mTweener.Pause();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// ボタンを表示する
    /// </summary>
    /// <param name="time">表示した時間から何秒立ったら非表示にするか渡す</param>
    public void ShowButton(float time)
    {
        this.gameObject.SetActive(true);

        if (!mTweener.IsPlaying())
        {
            mTweener.Play();
        }

        if (time > 0)
        {
            // A time of zero or less schedules nothing, so the button stays until DisableButton is
            // called.
            Invoke("DisableButton", time);
        }
    }

    /// <summary>
    /// ボタンを非表示にする
    /// </summary>
    public void DisableButton()
    {
        if (mTweener.IsPlaying())
        {
            mTweener.Pause();
        }

        this.gameObject.SetActive(false);
    }
}
