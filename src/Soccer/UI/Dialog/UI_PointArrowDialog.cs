/*
 * Shows a pointer arrow, an overlay rectangle and a tap-limiting mask over the screen at positions
 * the caller gives. Awake hides all four display parts. Each Set method then places its part,
 * turns it on or off, and negates the incoming y before using it, so all three setters take
 * coordinates in the same convention. Open does nothing and Close destroys the whole game object,
 * so one instance serves a single showing.
 */
namespace Soccer.UI.Dialog {

    /// <summary>
    /// ポイントを動的に決定するダイアログ
    /// </summary>
    public class UI_PointArrowDialog : UI_DialogAbstract {

        /// <summary>
        /// ポイント矢印
        /// </summary>
        [UnityEngine.SerializeField]
        private Common.UI_PointArrow mPointArrow;

        /// <summary>
        /// オーバーレイマスク
        /// </summary>
        [UnityEngine.SerializeField]
        private UnityEngine.RectTransform mOverlayMask;

        /// <summary>
        /// タップ入力制御マスク
        /// </summary>
        [UnityEngine.SerializeField]
        private UI_RectMaskTapController mRectMaskBase;

        /// <summary>
        /// タップ入力制御マスクのタップ可能エリア
        /// </summary>
        [UnityEngine.SerializeField]
        private UnityEngine.RectTransform mRectMaskTarget;

        /// <summary>
        /// 生成直後の初期化処理
        /// </summary>
        protected override void Awake() {
            // The base dialog's Awake runs first. The parts are then hidden, and they stay hidden
            // until one of the setters below turns them on.
            base.Awake();
            // 前に出している表示物を隠しておきます。
            mPointArrow.gameObject.SetActive(false);
            mOverlayMask.gameObject.SetActive(false);
            mRectMaskBase.gameObject.SetActive(false);
            mRectMaskTarget.gameObject.SetActive(false);
        }

        /// <summary>
        /// 開く。
        /// </summary>
        public override void Open() {}

        /// <summary>
        /// 閉じる。
        /// </summary>
        public override void Close() {
            Destroy(gameObject);
        }

        /// <summary>
        /// ポイント矢印の位置とオンオフをセットする。
        /// </summary>
        /// <param name="pos">座標</param>
        /// <param name="is_visible">オンオフ</param>
        public void SetPointArrow(UnityEngine.Vector2 pos, bool is_visible = true) {
            // Only the sign of y changes. For example, pos (100, 50) is applied as (100, -50). The
            // two mask setters apply the same flip to rect.y.
            pos.y *= -1;
            mPointArrow.position = pos;
            mPointArrow.visible = is_visible;
        }

        /// <summary>
        /// オーバーレイマスクを設定
        /// </summary>
        /// <param name="rect">Rect</param>
        /// <param name="is_on">オンオフ</param>
        public void SetOverlayMask(UnityEngine.Rect rect, bool is_on = true) {
            // The rect's x and y become the anchored position and its width and height become the
            // size. For example, rect (10, 20, 200, 80) gives anchoredPosition (10, -20) and
            // sizeDelta (200, 80).
            rect.y *= -1;
            mOverlayMask.anchoredPosition = new UnityEngine.Vector2(rect.x, rect.y);
            mOverlayMask.sizeDelta = new UnityEngine.Vector2(rect.width, rect.height);
            mOverlayMask.gameObject.SetActive(is_on);
        }

        /// <summary>
        /// タップ制御マスクを設定
        /// </summary>
        /// <param name="rect">Rect</param>
        /// <param name="is_on">オンオフ</param>
        public void SetPerforatedMask(UnityEngine.Rect rect, bool is_on = true) {
            rect.y *= -1;
            mRectMaskTarget.anchoredPosition = new UnityEngine.Vector2(rect.x, rect.y);
            mRectMaskTarget.sizeDelta = new UnityEngine.Vector2(rect.width, rect.height);
            // The tap controller is handed the target rect. Its raycast filter then fails inside
            // that rect, so taps there fall through to what lies beneath while the rest of the
            // screen is blocked.
            mRectMaskBase.touchPassRect = mRectMaskTarget;
            // The blocking layer and its pass-through area are switched by the same flag, so this
            // call shows or hides them as a pair.
            mRectMaskBase.gameObject.SetActive(is_on);
            mRectMaskTarget.transform.gameObject.SetActive(is_on);
        }
    }
}
