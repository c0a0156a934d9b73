/*
 * Holds a ScrollRect at its start position (top when vertical, left when horizontal) until the
 * user drags it. The state starts at WAIT. While in WAIT, each call to OnChangeScrollPosition
 * pulls the content back to the start and, if it had moved, switches the state to END. Dragging
 * sets BEGIN and then END. Once the state has left WAIT, only ResetState brings the snapping back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Soccer.UI.Dialog {

    /// <summary>
    /// スクロールビューの制御
    /// </summary>
    public class UI_ScrollViewController : MonoBehaviour, IEndDragHandler, IBeginDragHandler  {


        /// <summary>
        /// スクロール処理状態遷移
        /// </summary>
        enum SCROLL_STATE {
            WAIT,
            BEGIN,
            END,
        }

        /// <summary>
        /// スクロール処理状態遷移
        /// </summary>
        private SCROLL_STATE mScrollState = SCROLL_STATE.WAIT;

        /// <summary>
        /// コンポーネント参照
        /// </summary>
        private ScrollRect mScrollRect;

        /// <summary>
        /// 生成時初期化処理
        /// </summary>
        void Awake() {
            // The component expects a ScrollRect on the same game object, because the handlers
            // below use it without a null check.
            mScrollState = SCROLL_STATE.WAIT;
            mScrollRect = this.GetComponent<ScrollRect>();
            mScrollRect.velocity = Vector2.zero; // これを挟まないと生成直後に一回だけ速くスクロールして、一番下まで移動してしまいます
        }

        /// <summary>
        /// スクロールビューのコンテンツ位置が変わったときのコールバック
        /// </summary>
        /// <param name="position">The position.</param>
        public void OnChangeScrollPosition(Vector2 position) {
            // Positions are forced only in WAIT. After a drag has begun or a snap has happened,
            // later position changes are left alone.
            if( SCROLL_STATE.WAIT == mScrollState ) {
                bool is_move = false;
                if( mScrollRect.vertical ) {
                    // In ScrollRect, a vertical normalized position of 1 is the top and a
                    // horizontal one of 0 is the left edge. Both values are written even when they
                    // already match.
                    is_move = (mScrollRect.verticalNormalizedPosition != 1.0f);
                    mScrollRect.verticalNormalizedPosition = 1.0f;
                }
                if( mScrollRect.horizontal ) {
                    is_move = (mScrollRect.horizontalNormalizedPosition != 0.0f);
                    mScrollRect.horizontalNormalizedPosition = 0.0f;
                }

                // Leaving WAIT here stops further forced snaps. The attached scrollbars are also
                // set to the same start values so their handles match the content.
                if( is_move ) {
                    mScrollState = SCROLL_STATE.END;
                    if( null != mScrollRect.verticalScrollbar ) {mScrollRect.verticalScrollbar.value = 1.0f;}
                    if( null != mScrollRect.horizontalScrollbar ) {mScrollRect.horizontalScrollbar.value = 0.0f;}
                }
            }
        }

        /// <summary>
        /// ビュー要素のドラッグの開始コールバック
        /// </summary>
        /// <param name="eventData">Event data.</param>
        public void OnBeginDrag(PointerEventData eventData) {
            // A user drag takes control away from the snapping in OnChangeScrollPosition.
            mScrollState = SCROLL_STATE.BEGIN;
        }

        /// <summary>
        /// ビュー要素のドラッグの終了コールバック
        /// </summary>
        /// <param name="eventData">Event data.</param>
        public void OnEndDrag(PointerEventData eventData) {
            mScrollState = SCROLL_STATE.END;
        }

        /// <summary>
        /// 状態のリセット
        /// </summary>
        public void ResetState() {
            // Back to WAIT, so the next position change snaps the view to its start again.
            mScrollState = SCROLL_STATE.WAIT;
        }

    }
}
