/*
 * Drives one manager-order button in the match HUD. It shows the order's name, a countdown text
 * and a shrinking bar, and moves the order through the None, Use and Interval states. Update
 * advances this state machine each frame on the supervision script's time manager: it counts the
 * effect time down during Use and the cooldown up during Interval, and holds still while the game
 * is paused or the match is not in play. Each state change made through SetOrderStatus tells the
 * supervision script when Use starts or ends, resets the timer values and picks the bar sprite.
 * Open, Close, ForceClose and SelectOrder only run scale and position tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Soccer.Common;

namespace Soccer.InGame
{
    /// <summary>
    /// 監督コマンドUI
    /// </summary>
    public class SupervisionOrderUIScript : MonoBehaviour
    {
        /// <summary>
        /// ChangeFrameColor picks one of these bar sprites. Order Type 1 uses AttackFrame, 2 uses
        /// DeffenceFrame and 3 uses SpecialFrame, while IntervalFrame replaces the type sprite
        /// during Interval.
        /// </summary>
        public Sprite AttackFrame;
        public Sprite DeffenceFrame;
        public Sprite SpecialFrame;
        public Sprite IntervalFrame;
        /// <summary>
        /// Awake looks these up by child name, so it needs children named Frame, InfoText, TimeText
        /// and BarOver. The bar RectTransform and its Image both come from the BarOver child.
        /// </summary>
        private Image mObjFrameImage;
        private Text mObjInfoText;
        private Text mObjTimeText;
        private RectTransform mObjBarOver;
        private Image mObjBarOverImage;
        /// <summary>監督スクリプト</summary>
        private supervisionScript mSpvScr;
        /// <summary>監督コマンドのパラメータ</summary>
        private SupervisionOrderModel.Param mOrder;
        /// <summary>現在の監督コマンド効果</summary>
        private OrderStatus mOrderStatus;
        /// <summary>バーのサイズ</summary>
        private float mBarSize;
        /// <summary>バーのX座標</summary>
        private float mBarPosx;
        /// <summary>効果時間</summary>
        private float mTime;
        /// <summary>効果時間MAX</summary>
        private float mTimeMax;
        /// <summary>前フレームの効果時間</summary>
        private float mTimeOld;
        /// <summary>開始座標</summary>
        private Vector3 mDefaultPos;

        /// <summary>
        /// SelectOrder(true) sets this selection pulse sequence, and only ForceClose clears it. Its
        /// timeScale is copied from the time manager every frame.
        /// </summary>
        private Sequence mAnimSeq;

        /// <summary>Transform キャッシュ</summary>
        private Transform _transform;
        /// <summary>RectTransform キャッシュ</summary>
        private RectTransform mRectTrans;

        /// <summary>
        /// None means the order is ready, Use means its effect is running, and Interval means it is
        /// cooling down. No code in this class assigns Num.
        /// </summary>
        public enum OrderStatus
        {
            None = 0,
            Use,
            Interval,
            Num,
        }

        private static readonly Vector3 VECTOR3_ZERO = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Open starts from this local position and tweens to the position Awake recorded.
        /// </summary>
        private static readonly Vector3 RECT_POS = new Vector3(-179f, 104f, 0f);
        private static readonly Vector3 VECTOR3_ONE = new Vector3(1f, 1f, 1f);
        private static readonly Vector3 ANIM_SCALE1 = new Vector3(1.3f, 1.3f, 1.3f);
        private static readonly Vector3 ANIM_SCALE2 = new Vector3(1.2f, 1.2f, 1.2f);
        private static readonly Color FRAME_COLOR_DEFAULT = new Color(1f, 1f, 1f, 1f);
        /// <summary>
        /// The frame gets this grey tint when Use times out. Update and Init set it back to white.
        /// </summary>
        private static readonly Color FRAME_COLOR_INTERVAL = new Color(0.8f, 0.8f, 0.8f, 1f);

        public SupervisionOrderModel.Param Order { get { return mOrder; } }

        void Awake()
        {
            // Awake needs a scene object named SupervisionPrefab that carries a supervisionScript.
            // If Find returns null, the GetComponent call throws.
            GameObject spvSys = GameObject.Find("SupervisionPrefab");
            mSpvScr = spvSys.GetComponent<supervisionScript>();
            mRectTrans = GetComponent<RectTransform>();

            // Saves the layout position so Open can tween back to it from RECT_POS.
            mDefaultPos = mRectTrans.localPosition;

            _transform = transform;

            mObjFrameImage = _transform.FindChild("Frame").GetComponent<Image>();
            mObjInfoText = _transform.FindChild("InfoText").GetComponent<Text>();
            mObjTimeText = _transform.FindChild("TimeText").GetComponent<Text>();
            mObjBarOver = _transform.FindChild("BarOver").GetComponent<RectTransform>();
            mObjBarOverImage = _transform.FindChild("BarOver").GetComponent<Image>();

            // The bar's full width and resting center x are read once here. BarUpdate computes
            // every later width and position from them.
            mBarSize = mObjBarOver.sizeDelta.x;
            mBarPosx = mObjBarOver.anchoredPosition.x;

            mOrderStatus = OrderStatus.None;
        }

        void Update()
        {
            UpdateDoTweenTimeScale();

            // While the game manager's retry-stop flag is set, the order goes back to None with a
            // full duration. This path skips SetOrderStatus, so it sends no notification and
            // leaves the frame, sprite and text unchanged.
            if( Singleton<GameManagerScript>.I.mtcRetryStop )
            {
                mOrderStatus = OrderStatus.None;
                mTime = mOrder.DurationSecond;
                mTimeMax = mTime;
            }

            // The retry reset above runs even while the match is stopped; only the timer advance
            // below is skipped.
            if( IsGameMatchStop() )
            {
                // Stop
                return;
            }

            switch( mOrderStatus )
            {
            default:
            case OrderStatus.None:
                break;

            case OrderStatus.Use:
                {
                    // Use counts down in the time manager's 3D delta time. With DurationSecond 10,
                    // mTime reaches 0 after 10 seconds of that clock, and the order moves to
                    // Interval.
                    mTime -= mSpvScr.TimeMgr.DeltaTime3D;
                    TimerUpdate();
                    if( mTime <= 0f )
                    {
                        // The frame is tinted first. SetOrderStatus then reports that Use has
                        // ended, sets mTime to 0 and sets mTimeMax to IntervalSecond.
                        mObjFrameImage.color = FRAME_COLOR_INTERVAL;
                        SetOrderStatus(OrderStatus.Interval);
                    }
                }
                break;

            case OrderStatus.Interval:
                {
                    // Interval counts up from 0, so the bar grows back as the cooldown passes.
                    mTime += mSpvScr.TimeMgr.DeltaTime3D;
                    TimerUpdate();
                    if( mTime >= mOrder.IntervalSecond )
                    {
                        // The text is cleared because None shows no countdown.
                        OffTimer();
                        mObjFrameImage.color = FRAME_COLOR_DEFAULT;
                        SetOrderStatus(OrderStatus.None);
                    }
                }
                break;
            }
        }

        /// <summary>
        /// DoTween でシーケンスマネージャで動かしていた
        /// アニメーションを、選手交代の時間を伸ばすために
        /// 独自の時計で状態を動かしているために、合わせて
        /// 動くようにの時間調整
        /// </summary>
        private void UpdateDoTweenTimeScale()
        {
            // The selection pulse runs at the same clock scale as the order timers, so it slows
            // down or speeds up along with them.
            float timeScale = mSpvScr.TimeMgr.TimeScale;
            if( mAnimSeq != null )
            {
                mAnimSeq.timeScale = timeScale;
            }
        }

        /// <summary>
        /// 監督コマンドのタイマーと、バーを動かす
        /// </summary>
        private void TimerUpdate()
        {
            // Nothing is redrawn when the time has not changed, for example when delta time is 0.
            // Init seeds mTimeOld.
            if( mTime != mTimeOld )
            {
                mTimeOld = mTime;

                if( mOrderStatus == OrderStatus.Interval )
                {
                    // Interval shows the cooldown that is left. With IntervalSecond 30 and mTime
                    // 12.7 the result is 17.3, which the int cast shows as 17.
                    float time = mOrder.IntervalSecond - mTime;

                    SetTimer( (int)time );
                }
                else
                {
                    // The int cast drops the fraction, so 4.9 seconds is shown as 4.
                    SetTimer( (int)mTime );
                }

                BarUpdate();
            }
        }

        /// <summary>
        /// バーを動かす
        /// </summary>
        private void BarUpdate()
        {
            // The width is the full width times the filled fraction. With mBarSize 200, mTime 5
            // and mTimeMax 20, the width is 50.
            float val = mBarSize * (mTime / mTimeMax);

            var size = mObjBarOver.sizeDelta;
            size.x = val;
            mObjBarOver.sizeDelta = size;

            var pos = mObjBarOver.anchoredPosition;
            // With the numbers above, the center moves left by (200 − 50) × 0.5 = 75. With a
            // centered pivot, this keeps the left edge in place.
            pos.x = mBarPosx - (mBarSize - val) * 0.5f;
            mObjBarOver.anchoredPosition = pos;
        }

        /// <summary>
        /// 監督コマンドで表示しているタイマーを設定する
        /// </summary>
        private void SetTimer( int time )
        {
            // The seconds suffix is appended to the whole-number value.
            mObjTimeText.text = string.Concat( time.ToString(), "秒" );
        }

        /// <summary>
        /// 監督コマンドで表示しているタイマーを消す
        /// </summary>
        private void OffTimer()
        {
            mObjTimeText.text = string.Empty;
        }

        /// <summary>
        /// 表示用タイマーを監督コマンドの効果時間にする
        /// </summary>
        public void OnTimer()
        {
            // UseOrder calls this just before switching to Use, so the full duration shows from
            // the first frame.
            SetTimer( (int)mOrder.DurationSecond );
        }

        /// <summary>
        /// 監督コマンドにパラメータを入れて表示に反映させる
        /// </summary>
        public void Init( SupervisionOrderModel.Param order )
        {
            // A null order hides the whole object and leaves every other field as it was.
            mOrder = order;

            if( mOrder == null )
            {
                gameObject.SetActive( false );
                return;
            }

            // Init shrinks the UI to zero scale first; only Open makes it visible again.
            Close();

            mObjInfoText.text = mOrder.Name;
            // If the previous order was in Use, this sends its end notification, but with the new
            // order's Id, because mOrder has already been replaced.
            SetOrderStatus( OrderStatus.None );

            // Syncing mTimeOld keeps TimerUpdate from redrawing until time moves. BarUpdate draws
            // the bar full, since mTime equals mTimeMax here.
            mTimeOld = mTime;
            OffTimer();
            BarUpdate();

            mObjFrameImage.color = FRAME_COLOR_DEFAULT;
        }

        /// <summary>
        /// 監督コマンドの状態変更を監督側に通知する
        /// </summary>
        /// <param name="oldStatus">古い状態</param>
        ///  <param name="newStatus">新しい状態</param>
        private void SendOrderStatusPlayerManager( OrderStatus oldStatus, OrderStatus newStatus )
        {
            if( mSpvScr == null )
            {
                return;
            }

            // 同じ状態なので通知しない
            if( oldStatus == newStatus )
            {
                return;
            }

            // 使用状態の通知
            if( oldStatus == OrderStatus.Use )
            {
                // Leaving Use sends false and entering Use sends true, both with 0 as the third
                // argument. A change from Use to Use was already filtered out above.
                mSpvScr.SupervisionOrder( mOrder.Id, false, 0 );
            }
            if( newStatus == OrderStatus.Use )
            {
                mSpvScr.SupervisionOrder( mOrder.Id, true, 0 );
            }
        }

        /// <summary>
        /// 監督コマンドの状態を変更する
        /// </summary>
        private void SetOrderStatus( OrderStatus orderStatus )
        {
            // 監督コマンドの状態変更を監督側に通知する
            SendOrderStatusPlayerManager( mOrderStatus, orderStatus );

            mOrderStatus = orderStatus;
            // None and Use both restart at the full duration, while Interval starts at zero and
            // fills up to IntervalSecond.
            switch( mOrderStatus )
            {
            case OrderStatus.None:
                mTime = mOrder.DurationSecond;
                mTimeMax = mTime;
                break;

            case OrderStatus.Use:
                mTime = mOrder.DurationSecond;
                mTimeMax = mTime;
                break;

            case OrderStatus.Interval:
                mTime = 0f;
                mTimeMax = mOrder.IntervalSecond;
                break;
            }

            ChangeFrameColor();
        }

        /// <summary>
        /// 監督コマンドに合わせて色をつける
        /// </summary>
        private void ChangeFrameColor()
        {
            // During Interval the interval sprite replaces the type sprite.
            if( mOrderStatus == OrderStatus.Interval )
            {
                mObjBarOverImage.sprite = IntervalFrame;
                return;
            }

            // Type values other than 1, 2 and 3 keep the current sprite.
            switch( mOrder.Type )
            {
            case 1:
                mObjBarOverImage.sprite = AttackFrame;
                break;

            case 2:
                mObjBarOverImage.sprite = DeffenceFrame;
                break;

            case 3:
                mObjBarOverImage.sprite = SpecialFrame;
                break;

            default:
                break;
            }
        }

        /// <summary>
        /// 監督コマンドUIを閉じるようにアニメーションする
        /// </summary>
        public void Close()
        {
            // DOKill(false) stops running tweens on this transform without completing them, so an
            // unfinished Open tween cannot undo the shrink.
            _transform.DOKill(false);
            _transform.DOScale( VECTOR3_ZERO, 0.1f );
        }

        /// <summary>
        /// Snaps the scale to zero at once. If a selection sequence exists, this attaches a kill
        /// callback that also zeroes the scale and drops the reference. The sequence itself is not
        /// killed here.
        /// </summary>
        public void ForceClose()
        {
            if( mAnimSeq != null )
            {
                mAnimSeq.OnKill(() =>
                {
                    _transform.DOKill(false);
                    _transform.localScale = VECTOR3_ZERO;
                });

                mAnimSeq = null;
            }

            _transform.DOKill(false);
            _transform.localScale = VECTOR3_ZERO;
        }

        /// <summary>
        /// 監督コマンドを開くようにアニメーションする
        /// </summary>
        public void Open()
        {
            // 派生元 オブジェクトをアクティブにする
            gameObject.SetActive(true);

            // 初期位置と初期サイズを直してから
            mRectTrans.localPosition = RECT_POS;
            // Open relies on Awake having stored mDefaultPos. It moves from RECT_POS to that
            // position over 0.2 s while the scale bounces from 0 to 1 over 0.3 s.
            mRectTrans.localScale = VECTOR3_ZERO;

            // アニメーションに移る
            mRectTrans.DOLocalMove( mDefaultPos, 0.2f ).SetEase( Ease.OutCubic );
            mRectTrans.DOScale( VECTOR3_ONE, 0.3f ).SetEase( Ease.OutBounce );
        }

        /// <summary>
        /// 監督コマンドを選択中表示
        /// </summary>
        public void SelectOrder( bool isSelected )
        {
            if( isSelected )
            {
                // The pulse scales up to 1.3 in 0.2 s, then settles at 1.2 in 0.1 s.
                mAnimSeq = DOTween.Sequence();
                mAnimSeq.Append( mRectTrans.DOScale( ANIM_SCALE1, 0.2f ).SetEase( Ease.OutCubic ) );
                mAnimSeq.Append( mRectTrans.DOScale( ANIM_SCALE2, 0.1f ).SetEase( Ease.OutCubic ) );
            }
            else
            {
                if( mAnimSeq != null )
                {
                    // Kill(false) leaves the scale wherever the pulse stopped, and the tween below
                    // brings it back to 1 over 0.3 s.
                    mAnimSeq.Kill(false);
                }
                mRectTrans.DOScale( VECTOR3_ONE, 0.3f ).SetEase( Ease.InCubic );
            }
        }

        /// <summary>
        /// 監督コマンドの状態を取得する
        /// </summary>
        public OrderStatus GetOrderStatus()
        {
            return mOrderStatus;
        }

        /// <summary>
        /// 監督コマンドを使用状態して効果を出す
        /// </summary>
        public void UseOrder()
        {
            // Only a ready order can be used; calls during Use or Interval are ignored.
            if( mOrderStatus == OrderStatus.None )
            {
                OnTimer();
                SetOrderStatus( OrderStatus.Use );
            }
        }

        /// <summary>
        /// 監督コマンドを未使用状態へ変更する
        /// </summary>
        public void CancelOrder()
        {
            // A cancelled order starts its cooldown like an order that timed out, but unlike the
            // timed path in Update, the frame tint is not changed here.
            if( mOrderStatus == OrderStatus.Use )
            {
                SetOrderStatus( OrderStatus.Interval );
            }
        }

        /// <summary>
        /// ゲームの状態を判定する
        /// </summary>
        public bool IsGameMatchStop()
        {
            bool isStop = false;
            GameManagerScript gameMgrInst = Singleton<GameManagerScript>.I;
            // The match counts as stopped when the game is paused or the match is not in play.
            if( gameMgrInst.IsGamePause() || !gameMgrInst.MtcIsInPlay() )
            {
                isStop = true;
            }
            return isStop;
        }
    }
}
