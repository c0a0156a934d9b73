/*
 * Slides a RectTransform between an off-screen start point and its layout position using DOTween.
 * Awake records the layout position as the finish point and builds the start point one screen plus
 * the object's own size away, on the side opposite the slide direction. PlayIn and PlayOut kill
 * this component's tweens, jump to one end and tween to the other. mState is SlIDING during the
 * tween and is set to IN or OUT when the tween completes.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 指定した方向からのスライド表示
/// </summary>
public class UI_SlideTweenController : MonoBehaviour {

    /// <summary>
    /// コンポーネント配下のパーツのスライド方向
    /// </summary>
    public enum SLIDE_DIR {
        /// <summary>
        /// UP means the object enters moving upward, so it starts below the screen. The other
        /// values follow the same pattern.
        /// </summary>
        UP,
        DOWN,
        LEFT,
        RIGHT,
    }

    public SLIDE_DIR slideInDirection;
    public float duration = 1; // in second
    public Ease easeType = Ease.Linear;
    public bool isInScreenStart = false;

    // スライド状態
    private enum State {
        OUT,
        SlIDING,
        IN,
    }
    private State mState = State.OUT;

    RectTransform mRectTransform;
    Vector2 startPosition;
    Vector2 finishPosition;

    void Awake() {
        mRectTransform = GetComponent<RectTransform>();
        // The finish point is captured once here, so later layout changes to the anchored position
        // are not picked up.
        finishPosition = mRectTransform.anchoredPosition;
        startPosition = finishPosition;

        switch (slideInDirection) {
            case SLIDE_DIR.UP:
                // For example, a screen height of 1920 and an object height of 200 give a start y
                // of -2120.
                startPosition.y = -Screen.height - mRectTransform.sizeDelta.y;
                break;

            case SLIDE_DIR.DOWN:
                startPosition.y = Screen.height + mRectTransform.sizeDelta.y;
                break;

            case SLIDE_DIR.LEFT:
                // LEFT starts to the right of the screen and moves left. RIGHT does the mirror
                // image.
                startPosition.x = Screen.width + mRectTransform.sizeDelta.x;
                break;

            case SLIDE_DIR.RIGHT:
                startPosition.x = -Screen.width - mRectTransform.sizeDelta.x;
                break;
        }
        if (!isInScreenStart) {
            mRectTransform.anchoredPosition = startPosition;
        }
    }

    public void PlayIn(System.Action callback = null) {
        // A repeated PlayIn is ignored once the object is in. A call during a slide restarts from
        // the start point.
        if (mState == State.IN) {
            // スライド終わってここには来ないはず
             return;
        }
        mState = State.SlIDING;

        // 演出停止
        DOTween.Kill(this, false);

        // 初期化
        mRectTransform.anchoredPosition = startPosition;

        // スライド
        mRectTransform.DOAnchorPos(finishPosition, duration)
            .SetEase(easeType)
            .SetTarget(this)
            .OnComplete(() => {
                    OnPlayComplete(State.IN);
                });
    }

    public void PlayOut(System.Action callback = null) {
        // PlayOut is skipped only when the object is both OUT and at its start point. With
        // isInScreenStart the state is OUT but the position is the finish point, so the first
        // PlayOut still runs.
        if (mState == State.OUT && mRectTransform.anchoredPosition == startPosition) {
             return;
        }
        mState = State.SlIDING;

        // 演出停止
        DOTween.Kill(this, false);

        // 初期化
        mRectTransform.anchoredPosition = finishPosition;

        // スライド
        mRectTransform.DOAnchorPos(startPosition, duration)
            .SetEase(easeType)
            .SetTarget(this)
            .OnComplete(() => {
                    OnPlayComplete(State.OUT);
                });
    }

    /// <summary>
    /// スライド完了時の状態を設定する。
    /// </summary>
    private void OnPlayComplete( State st ) {
        mState = st;
    }
}
